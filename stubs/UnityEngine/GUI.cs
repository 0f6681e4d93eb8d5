// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. Nothing is rendered: each
// control becomes one line of a text screen (kind, text or texture, style, rect, alpha below 1, colour
// when not white), and the host clicks a button by its text or types into the text field that follows a label.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name;
		/// <summary>
		/// Makes a new style that carries only the name, whereas Unity looks the name up among the
		/// current skin's styles. Here the name only shows as text on the screen line.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public class GUISkin : Object { }

	public sealed class GUILayoutOption { }

	public enum EventType { KeyDown = 4, Repaint = 7 }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		/// <summary>Carries a key that went down in this frame.</summary>
		public static Event current { get; internal set; } = new Event();
	}

	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>
		/// Only stored and reset: lines keep call order, whereas Unity draws lower depth on top.
		/// </summary>
		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static bool changed;
		static List<string> lines = new List<string>();
		internal static string screen = string.Empty, click;
		internal static (string label, string text)? typing;
		static bool typeNext;

		internal static void Reset()
		{
			screen = string.Empty;
			click = null;
			typing = null;
		}

		internal static void BeginFrame()
		{
			lines = new List<string>();
			KeyCode key = Input.FirstKeyDown();
			Event.current = new Event { keyCode = key, type = key == KeyCode.None ? EventType.Repaint : EventType.KeyDown };
		}

		/// <summary>Each script's OnGUI starts from the default state.</summary>
		internal static void BeginCall()
		{
			color = Color.white;
			enabled = true;
			changed = false;
			skin = null;
			depth = 0;
			typeNext = false;
		}

		internal static void EndFrame(IEnumerable<GameObject> active)
		{
			foreach (GameObject go in active)
			{
				if (go.guiTexture && go.guiTexture.enabled)
					lines.Add("GUITexture " + go.name + " " + go.guiTexture.texture?.name);
			}
			screen = string.Join("\n", lines);
			click = null;
			typing = null;
		}

		internal static void Line(string kind, string text, GUIStyle style, Rect? rect)
		{
			string line = kind + " \"" + text.Replace("\n", "\\n") + "\"";
			if (style != null)
				line += " " + style.name;
			if (rect.HasValue)
				line += " " + rect.Value;
			lines.Add(line + Tint());
		}

		internal static void TextureLine(Texture image, Rect? rect)
		{
			lines.Add(("Texture " + image?.name + " " + rect).TrimEnd() + Tint());
		}

		/// <summary>GUI.color where it is not plain white: its alpha below 1, its colour when not white.</summary>
		static string Tint() => (color.a < 1 ? " a=" + Mathf.G(color.a) : string.Empty)
			+ (color.r < 1 || color.g < 1 || color.b < 1 ? " rgb=" + Mathf.G(color.r) + "," + Mathf.G(color.g) + "," + Mathf.G(color.b) : string.Empty);

		/// <summary>True once, for the first button whose text holds the host's click.</summary>
		internal static bool Clicked(string text)
		{
			if (click == null || !enabled || !text.Contains(click))
				return false;
			click = null;
			return true;
		}

		internal static void Labelled(string text)
		{
			typeNext = typing.HasValue && typing.Value.label == text;
		}

		internal static string Field(string text, int maxLength)
		{
			if (typeNext)
			{
				string typed = typing.Value.text;
				typing = null;
				typeNext = false;
				if (maxLength >= 0 && typed.Length > maxLength)
					typed = typed.Substring(0, maxLength);
				changed |= typed != text;
				text = typed;
			}
			Line("TextField", text, null, null);
			return text;
		}

		public static void Label(Rect position, string text) => Label(position, text, null);

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Line("Label", text, style, position);
			Labelled(text);
		}

		public static bool Button(Rect position, string text) => Button(position, text, null);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Line("Button", text, style, position);
			return Clicked(text);
		}

		public static void Box(Rect position, string text, GUIStyle style) => Line("Box", text, style, position);
		public static void DrawTexture(Rect position, Texture image) => TextureLine(image, position);
		/// <summary>
		/// Groups do nothing here, so rects inside a group are printed as given, whereas Unity
		/// makes them relative to the group's origin and clips to it.
		/// </summary>
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// The size is ignored and the option is empty. Layout controls here print no rect at all,
		/// while Unity sizes and places them.
		/// </summary>
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();

		public static void BeginArea(Rect screenRect, string text, GUIStyle style) => GUI.Line("Area", text, style, screenRect);
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) => Label(text, null, options);

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Line("Label", text, style, null);
			GUI.Labelled(text);
		}

		public static void Label(Texture image, params GUILayoutOption[] options) => GUI.TextureLine(image, null);

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Line("Button", text, null, null);
			return GUI.Clicked(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options) => GUI.Field(text, -1);
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.Field(text, maxLength);
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public class GUIText : GUIElement { }
}
