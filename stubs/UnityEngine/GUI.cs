// Stand-in for Unity 4's immediate-mode GUI (UnityEngine): GUI, GUISkin, and the GUIElement components GUIText and
// GUITexture. Nothing is drawn: what OnGUI draws is recorded for the host, and a button is pressed by the host's click.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;

		/// Host-only: a click in GUI coordinates (origin top-left) for the next OnGUI pass; cleared after it.
		public static Vector2? ClickPosition;
		/// Host-only: what the last OnGUI pass drew, e.g. "Button [x,y,w,h] Reset" or "Label [x,y,w,h] Your Points 0".
		public static List<string> Drawn = new List<string>();

		internal static void BeginFrame() { Drawn.Clear(); }
		internal static void EndFrame() { ClickPosition = null; }

		static string Describe(Texture image) { return image == null ? "(no image)" : "image " + image.name; }
		static bool Draw(string kind, Rect r, string what)
		{
			Drawn.Add(kind + " [" + r.x + "," + r.y + "," + r.width + "," + r.height + "] " + what);
			if (ClickPosition == null) return false;
			Vector2 p = ClickPosition.Value;
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		public static bool Button(Rect position, string text) { return Draw("Button", position, text); }
		public static bool Button(Rect position, Texture image) { return Draw("Button", position, Describe(image)); }
		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, Describe(image)); }
	}

	public sealed class GUISkin : Object { }

	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text = "";
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		/// Screen pixels (origin bottom-left), as Unity: the object's viewport position and scale, plus the pixel inset.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w * 0.5f + pixelInset.x, p.y * Screen.height - h * 0.5f + pixelInset.y,
				w + pixelInset.width, h + pixelInset.height);
		}
	}
}
