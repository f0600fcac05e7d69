// Stands in for Unity's Camera (a fixed orthographic view of the screen), Collider2D/BoxCollider2D and Physics2D point queries.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5.68f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// An active object named Main Camera is also accepted without the MainCamera tag, whereas
		/// Unity looks only at the tag.
		/// </summary>
		public static Camera main
		{
			get {
				return Engine.all.Where(g => g.activeInHierarchy && (g.tag == "MainCamera" || g.name == "Main Camera"))
					.SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
			}
		}

		float Scale { get { return Screen.height * rect.height / (2f * orthographicSize); } }
		Vector2 Centre { get { return new Vector2(Screen.width * (rect.x + rect.width / 2f), Screen.height * (rect.y + rect.height / 2f)); } }

		/// <summary>
		/// Only an unrotated orthographic view is modelled here, whereas Unity also applies the
		/// camera's rotation and perspective.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Centre.x) / Scale, c.y + (p.y - Centre.y) / Scale, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) * Scale + Centre.x, (w.y - c.y) * Scale + Centre.y, w.z - c.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		internal virtual bool Overlap(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override bool Overlap(Vector2 point)
		{
			Vector3 p = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return System.Math.Abs(p.x - offset.x) <= size.x / 2f && System.Math.Abs(p.y - offset.y) <= size.y / 2f;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).FirstOrDefault(); }

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled && c.Overlap(point)).OrderBy(c => c.transform.position.z).ToArray();
		}
	}
}
