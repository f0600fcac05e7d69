// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle) and the legacy GUITexture/GUIText:
// nothing is drawn; every label or box text shown is appended to Engine.GuiLabels for the player's display.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		public static void Box(Rect position, string text) { Show(text); }

		internal static void Show(string text)
		{
			if (!string.IsNullOrEmpty(text)) Engine.GuiLabels.Add(text);
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { GUI.Show(text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue) { return value; }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		// Screen rect: position in viewport units, localScale as a fraction of the screen, pixelInset added in pixels.
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			var r = new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
			return enabled && r.Contains(screenPosition);
		}
	}

	public class GUIText : GUIElement
	{
		public int fontSize;
	}
}
