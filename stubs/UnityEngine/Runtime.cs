// Stand-in for the Unity engine's input, screen, time, saved prefs, camera, immediate GUI and the
// components that only hold values (not Unity's code): no rendering and no sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		/// <summary>The switch is made at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pending = name;
	}

	public static class Screen
	{
		public static int width = 768, height = 1024;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => timeScale / 30;
	}

	/// <summary>Set by the host: the touch (button 0), its pixel (origin bottom-left) and the tilt.</summary>
	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		static bool held, down;

		/// <summary>Once a frame, before it: whether the screen is pressed.</summary>
		public static void Press(bool pressed)
		{
			down = pressed && !held;
			held = pressed;
		}

		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
	}

	/// <summary>In memory; Save writes key=value lines to the file at path, which Load reads back.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public static string path;

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('=')))
					values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}

		public static void Save()
		{
			if (path != null)
				File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
		}

		public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>Orthographic, looking along its forward.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		Vector3 OnPlane(Vector3 screen)
		{
			float unit = orthographicSize * 2 / Screen.height;
			return transform.position + transform.right * ((screen.x - Screen.width / 2f) * unit) + transform.up * ((screen.y - Screen.height / 2f) * unit);
		}

		public Ray ScreenPointToRay(Vector3 screen) => new Ray(OnPlane(screen), transform.forward);
		public Vector3 ScreenToWorldPoint(Vector3 screen) => OnPlane(screen) + transform.forward * screen.z;

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			float pixels = Screen.height / (orthographicSize * 2);
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) * pixels, Screen.height / 2f + Vector3.Dot(d, transform.up) * pixels, Vector3.Dot(d, transform.forward));
		}
	}

	/// <summary>Immediate GUI, rects from the top-left: a press belongs to the first button drawn under it.</summary>
	public static class GUI
	{
		public static Color backgroundColor;
		/// <summary>What the last frame drew, for the host.</summary>
		public static readonly List<string> labels = new List<string>();
		public static readonly List<Rect> buttons = new List<Rect>();
		static int next, owner = -1;

		internal static void Begin()
		{
			labels.Clear();
			buttons.Clear();
			next = 0;
			if (!Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
				owner = -1;
		}

		public static void Label(Rect position, string text) => labels.Add(text);
		public static bool Button(Rect position, Texture image, string style) => Press(position, false);
		public static bool RepeatButton(Rect position, Texture image) => Press(position, true);

		static bool Press(Rect position, bool repeat)
		{
			int id = next++;
			buttons.Add(position);
			if (!position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0)))
				return false;
			if (Input.GetMouseButtonDown(0) && owner < 0)
			{
				owner = id;
				return true;
			}
			return repeat && owner == id && Input.GetMouseButton(0);
		}
	}

	/// <summary>Its transform's x and y are viewport coordinates (0 to 1).</summary>
	public class GUIText : Component
	{
		public string text = "";
		public int fontSize;
	}

	public class GUITexture : Component
	{
		public Color color;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
	}

	public class Texture : Object { }

	public class Material : Object { }
}
