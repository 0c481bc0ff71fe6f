// Stand-in for Unity's Input and immediate-mode GUI (GUI, GUILayout, GUIStyle). Input is set by the host;
// each OnGUI call records the controls it draws, and a click, text or slider value that the host queued is
// taken by the matching control drawn in the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
		static Vector3 mouse;

		internal static void Reset() { held.Clear(); axes.Clear(); now.Clear(); before.Clear(); mouse = Vector3.zero; }

		public static void Hold(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMouse(float x, float y) => mouse = new Vector3(x, y, 0);

		/// <summary>An axis held at a value other than zero also counts as a held button of that name.</summary>
		internal static void BeginFrame()
		{
			before = now;
			now = new HashSet<string>(held.Concat(axes.Where(a => a.Value != 0).Select(a => a.Key)));
		}

		/// <summary>Input reaches only scripts on objects that this peer owns (objects without a NetworkView are its own).</summary>
		static bool Owned()
		{
			for (var t = Host.current?.transform; t != null; t = t.parent)
				if (t.gameObject.networkView is NetworkView view) return view.isMine;
			return true;
		}

		public static float GetAxis(string name) => Owned() && axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetButton(string name) => Owned() && now.Contains(name);
		public static bool GetButtonDown(string name) => Owned() && now.Contains(name) && !before.Contains(name);
		public static bool GetButtonUp(string name) => Owned() && !now.Contains(name) && before.Contains(name);
		/// <summary>
		/// Keys and buttons share one set of names here, whereas Unity reads keys by key name,
		/// apart from the Input Manager's buttons.
		/// </summary>
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		public static bool GetKeyUp(string name) => GetButtonUp(name);
		public static Vector3 mousePosition => Owned() ? mouse : Vector3.zero;
	}

	public class GUIStyle { }
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public sealed class Control
		{
			public string kind, text;
			public Rect rect;
			public override string ToString() => kind + " \"" + text?.Replace("\n", "\\n") + "\" " + rect;
		}

		internal static List<Control> drawn = new List<Control>();
		/// <summary>The controls drawn in the last frame.</summary>
		public static List<Control> Controls { get; private set; } = new List<Control>();
		static string clickText, typed;
		static int clickIndex, slideIndex, clickSeen, fieldSeen, sliderSeen;
		static float? slideValue;
		static readonly Stack<Rect> areas = new Stack<Rect>();
		static float layoutY;

		internal static void Reset() { drawn.Clear(); Controls = new List<Control>(); clickText = typed = null; slideValue = null; }

		public static void QueueClick(string text, int n) { clickText = text; clickIndex = n; }
		public static void QueueText(string text) => typed = text;
		public static void QueueSlider(int n, float value) { slideIndex = n; slideValue = value; }

		internal static void BeginFrame()
		{
			drawn = new List<Control>();
			clickSeen = fieldSeen = sliderSeen = 0;
			areas.Clear();
			layoutY = 0;
		}

		internal static void EndFrame()
		{
			bool changed = !drawn.Select(c => c.ToString()).SequenceEqual(Controls.Select(c => c.ToString()));
			Controls = drawn;
			clickText = typed = null;
			slideValue = null;
			if (changed) foreach (var c in drawn) Host.Output("gui: " + c);
		}

		static void Record(string kind, string text, Rect rect) => drawn.Add(new Control { kind = kind, text = text, rect = rect });

		internal static bool Clicked(string text)
		{
			if (clickText is null || text != clickText || ++clickSeen != clickIndex) return false;
			clickText = null;
			return true;
		}

		internal static Rect Next(float height = 20)
		{
			Rect area = areas.Count > 0 ? areas.Peek() : new Rect(0, 0, Screen.width, Screen.height);
			var rect = new Rect(area.x, area.y + layoutY, area.width, height);
			layoutY += height + 2;
			return rect;
		}

		internal static void Space(float pixels) => layoutY += pixels;
		internal static void PushArea(Rect rect) { areas.Push(rect); layoutY = 0; }
		internal static void PopArea() { if (areas.Count > 0) areas.Pop(); layoutY = 0; }

		public static void Label(Rect position, string text) => Record("label", text, position);
		public static void Label(Rect position, Texture image) => Record("label", image ? image.name : "", position);
		public static void Box(Rect position, string text, GUIStyle style) => Record("box", text, position);
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", text, position);
			return Clicked(text);
		}

		internal static string TextField(Rect position, string text)
		{
			Record("textfield", text, position);
			if (++fieldSeen != 1 || typed is null) return text;
			string value = typed;
			typed = null;
			return value;
		}

		internal static float Slider(Rect position, float value)
		{
			Record("slider", value.ToString(System.Globalization.CultureInfo.InvariantCulture), position);
			if (++sliderSeen != slideIndex || slideValue is null) return value;
			float result = slideValue.Value;
			slideValue = null;
			return result;
		}

		internal static int Grid(int selected, string[] texts)
		{
			int chosen = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				Record(i == selected ? "cell*" : "cell", texts[i], Next());
				if (Clicked(texts[i])) chosen = i;
			}
			return chosen;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) => GUI.Label(GUI.Next(), text);
		/// <summary>
		/// The style argument is ignored here, so styled and plain controls are recorded alike,
		/// unlike Unity, which draws with the style.
		/// </summary>
		public static void Label(string text, GUIStyle style) => Label(text);
		public static bool Button(string text) => GUI.Button(GUI.Next(), text, null);
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(text);
		public static string TextField(string text) => GUI.TextField(GUI.Next(), text);
		public static float HorizontalSlider(float value, float leftValue, float rightValue) => Mathf.Clamp(GUI.Slider(GUI.Next(), value), leftValue, rightValue);
		/// <summary>
		/// xCount is ignored in this stub: cells are laid one per row, where Unity puts xCount
		/// cells in each row.
		/// </summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount) => GUI.Grid(selected, texts);
		public static void Space(float pixels) => GUI.Space(pixels);
		public static void BeginArea(Rect screenRect) => GUI.PushArea(screenRect);
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Label(screenRect, text); GUI.PushArea(screenRect); }
		public static void EndArea() => GUI.PopArea();
		/// <summary>
		/// Empty here, so controls always stack downward within the current area, as Unity's
		/// vertical group would also do.
		/// </summary>
		public static void BeginVertical() { }
		public static void EndVertical() { }
		/// <summary>
		/// The options carry nothing in this stub, so every layout control is 20 high, spans the
		/// area's width and leaves a 2-pixel gap, whatever width or height Unity would give.
		/// </summary>
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();

		public delegate void WindowFunction(int id);
		public static Rect Window(int id, Rect screenRect, WindowFunction func, string text)
		{
			GUI.Label(screenRect, text);
			GUI.PushArea(screenRect);
			func(id);
			GUI.PopArea();
			return screenRect;
		}
	}
}
