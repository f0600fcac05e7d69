// Stands in for Unity's Transform and RectTransform: hierarchy, local and world placement. Every object gets a RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentT == null ? q : parentT.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null)
				p = parentT.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			Vector3 s = localScale;
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this)
					return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
			}
			if (was != gameObject.activeInHierarchy)
				Engine.SyncTree(gameObject);
		}

		public void SetAsLastSibling()
		{
			if (parentT == null)
				return;
			parentT.children.Remove(this);
			parentT.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// This assumes a centred pivot and anchors that meet, so the size is sizeDelta, whereas
		/// Unity's rect also depends on the pivot and on how far the anchors are spread.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}
}
