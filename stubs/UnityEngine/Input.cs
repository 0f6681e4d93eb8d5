// Stand-in for the Unity engine (UnityEngine): Input. The host holds and releases keys by Unity's key
// names ("up", "left shift", "mouse 0", "joystick button 0"); virtual buttons and axes come from the
// project's Input Manager settings, a plain file of lines "Name = positive keys | negative keys".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, F = 102,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), pressOnce = new HashSet<string>();
		static readonly Dictionary<string, (string[] positive, string[] negative)> buttons = new Dictionary<string, (string[], string[])>();
		static readonly List<string> wentDown = new List<string>();

		/// <summary>Reads the Input Manager settings file.</summary>
		public static void LoadSettings(string path)
		{
			buttons.Clear();
			foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
			{
				string[] nameKeys = line.Split('=', 2);
				string[] sides = nameKeys[1].Split('|');
				buttons[nameKeys[0].Trim()] = (Keys(sides[0]), sides.Length > 1 ? Keys(sides[1]) : new string[0]);
			}
		}

		static string[] Keys(string list) => list.Split(',').Select(k => KeyName(k)).Where(k => k.Length > 0).ToArray();

		/// <summary>Unity's key name for a KeyCode or a typed name: "up", "left shift", "return", "f".</summary>
		public static string KeyName(string key)
		{
			key = key.Trim();
			return Enum.TryParse(key, true, out KeyCode code) && !int.TryParse(key, out _) ? KeyName(code) : key.ToLowerInvariant();
		}

		static string KeyName(KeyCode code)
		{
			string n = code.ToString();
			if (n.EndsWith("Arrow"))
				return n.Substring(0, n.Length - 5).ToLowerInvariant();
			return n.Replace("Shift", " shift").Replace("Control", " ctrl").ToLowerInvariant().Trim();
		}

		public static void Hold(string key) => held.Add(KeyName(key));
		public static void Release(string key) => held.Remove(KeyName(key));
		/// <summary>Held for one frame only.</summary>
		public static void Press(string key)
		{
			Hold(key);
			pressOnce.Add(KeyName(key));
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			pressOnce.Clear();
			wentDown.Clear();
		}

		internal static void BeginFrame()
		{
			wentDown.Clear();
			wentDown.AddRange(held.Where(k => !before.Contains(k)));
		}

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
			foreach (string k in pressOnce)
				held.Remove(k);
			pressOnce.Clear();
		}

		/// <summary>The first key that went down this frame, for Event.current.</summary>
		internal static KeyCode FirstKeyDown() =>
			wentDown.Select(k => Enum.GetValues<KeyCode>().FirstOrDefault(c => KeyName(c) == k)).FirstOrDefault(c => c != KeyCode.None);

		static bool Down(string k) => held.Contains(k) && !before.Contains(k);
		static bool Up(string k) => !held.Contains(k) && before.Contains(k);

		public static bool GetKey(KeyCode key) => held.Contains(KeyName(key));
		public static bool GetKey(string name) => held.Contains(KeyName(name));
		public static bool GetKeyDown(KeyCode key) => Down(KeyName(key));
		public static bool GetKeyDown(string name) => Down(KeyName(name));

		static (string[] positive, string[] negative) Button(string name) =>
			buttons.TryGetValue(name, out var b) ? b : throw new ArgumentException("Input Button " + name + " is not setup.");

		static IEnumerable<string> ButtonKeys(string name) => Button(name).positive.Concat(Button(name).negative);

		public static bool GetButton(string name) => ButtonKeys(name).Any(held.Contains);
		public static bool GetButtonDown(string name) => ButtonKeys(name).Any(Down);
		public static bool GetButtonUp(string name) => ButtonKeys(name).Any(Up);

		/// <summary>+1 while a positive key is held, -1 while a negative one is, else 0.</summary>
		public static float GetAxisRaw(string name)
		{
			var b = Button(name);
			return (b.positive.Any(held.Contains) ? 1 : 0) - (b.negative.Any(held.Contains) ? 1 : 0);
		}

		public static float GetAxis(string name) => GetAxisRaw(name);
	}
}
