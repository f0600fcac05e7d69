// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and CanvasGroup /
// RectTransformUtility: plain state holders for the members the game's scripts use.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0, T1>
	{
		readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (var c in calls.ToArray()) c(arg0, arg1); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : UIBehaviour { }

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType = MovementType.Elastic;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public static class RectTransformUtility
	{
		// Screen-space overlay: the topmost ancestor (the canvas) sits at the screen centre at scale 1.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// The camera argument is ignored, pivot and rotation are not applied, and the result
			// is always true. Unity projects through the camera and returns false when the point
			// misses the rectangle's plane.
			var chain = new List<Transform>();
			for (Transform t = rect; t != null && t.parent != null; t = t.parent) chain.Insert(0, t);
			float x = screenPoint.x - Screen.width / 2f, y = screenPoint.y - Screen.height / 2f;
			foreach (var t in chain)
			{
				x = (x - t.localPosition.x) / t.localScale.x;
				y = (y - t.localPosition.y) / t.localScale.y;
			}
			localPoint = new Vector2(x, y);
			return true;
		}
	}
}
