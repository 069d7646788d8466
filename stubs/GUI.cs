// Stand-in for the Unity engine's immediate-mode GUI: it keeps what each frame's OnGUI calls drew, in order.
using System.Collections.Generic;

namespace UnityEngine {

	public class GUISkin : Object {
	}

	public class Texture2D : Object {
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI {
		public static GUISkin skin;
		public static List<string> drawn = new List<string>();
		// The caption of the button that the player clicks in this frame.
		public static string click;
		// What the player types, into the text field with the keyboard: the first, second... drawn in a frame.
		public static string typed = string.Empty;
		public static int focus = -1;

		public static void Label(Rect position, string text) {
			drawn.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			drawn.Add(text);
		}

		public static string TextArea(Rect position, string text) {
			drawn.Add(text);
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength) {
			if (drawn.FindAll(d => d.StartsWith("Field: ")).Count == focus) {
				text += typed;
				typed = string.Empty;
			}
			if (text.Length > maxLength)
				text = text.Substring(0, maxLength);
			drawn.Add("Field: " + text);
			return text;
		}

		/// <summary>
		/// A button is clicked by its caption alone here; its position is ignored, unlike Unity.
		/// </summary>
		public static bool Button(Rect position, string text) {
			drawn.Add("Button: " + text);
			return text == click;
		}
	}
}
