// The start: registers the scenes, loads homePage and plays typed touches, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>What the Unity player does on start: the saved prefs, the phone, the first scene.</summary>
	public static void Start(string prefsFile)
	{
		PlayerPrefs.Load(prefsFile);
		(Screen.width, Screen.height, Application.platform, Time.timeScale) = (768, 1024, RuntimePlatform.Android, 1);
		Input.acceleration = new Vector3();
		Scenes.Register();
		Engine.Load("homePage");
		// One released frame lets Engine.Frame run Start on every new script before the first
		// screen is printed.
		Frames(1, false);
	}

	public static void Frames(int count, bool pressed)
	{
		for (int i = 0; i < count; i++)
		{
			// Input.Press reports a fresh press only when the previous frame was not pressed, so
			// within a Hold only the first frame sees GetMouseButtonDown.
			Input.Press(pressed);
			Engine.Frame();
		}
	}

	public static void Hold(float x, float y, int frames)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Frames(frames, true);
		// The release frame ends the touch, so the next tap or hold counts as a new press rather
		// than a continuation.
		Frames(1, false);
	}

	/// <summary>Presses over the named button object in view; false when there is none.</summary>
	public static bool Tap(string name)
	{
		// Only names listed in Scenes.buttons qualify, and the first such object in scene order is
		// used.
		GameObject button = Engine.sceneObjects.FirstOrDefault(g => g.name == name && Scenes.buttons.Contains(name));
		if (button == null || !InView(button.transform.position, out Vector3 point))
			return false;
		Hold(point.x, point.y, 1);
		return true;
	}

	static bool InView(Vector3 world, out Vector3 point)
	{
		point = Camera.main.WorldToScreenPoint(world);
		// The point must lie in front of the camera (positive z) and inside the screen's pixels;
		// on homePage (camera z -10, size 5, 102.4 pixels a unit) arcadeBtn at (0, 2, 0) maps to x
		// 384, y 716.8, z 10, so it is in view.
		return point.z > 0 && point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
	}

	public static IEnumerable<string> Show()
	{
		yield return "scene: " + Engine.scene;
		foreach (GameObject g in Engine.sceneObjects)
		{
			GUIText text = g.GetComponent<GUIText>();
			Vector3 p = g.transform.position;
			// GUIText positions are viewport fractions, so text parked outside 0 to 1, like
			// myCloseCallText at y 2, is left out.
			if (text != null && text.text != "" && p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1)
				yield return "text: " + text.text;
			TextMesh mesh = g.GetComponent<TextMesh>();
			if (mesh != null && mesh.text != "" && InView(p, out _))
				yield return "text: " + mesh.text;
		}
		foreach (string label in GUI.labels)
			yield return "text: " + label;
		foreach (GameObject g in Engine.sceneObjects)
			if (Scenes.buttons.Contains(g.name) && InView(g.transform.position, out Vector3 point))
				yield return FormattableString.Invariant($"button: {g.name} {point.x:0} {point.y:0}");
		foreach (Rect r in GUI.buttons)
			yield return FormattableString.Invariant($"gui: {r.x:0} {r.y:0} {r.width:0} {r.height:0}");
	}

	public static void Main()
	{
		Start("PlayerPrefs.txt");
		Console.WriteLine(string.Join("\n", Show()));
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A bad number throws FormatException, which is caught below; counts given to hold and
			// wait are truncated, so 2.9 frames becomes 2.
			float N(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
			try
			{
				if (w.Length == 2 && w[0] == "tap")
				{
					if (!Tap(w[1]))
						Console.WriteLine("no button " + w[1] + " in view");
				}
				else if (w.Length == 3 && w[0] == "tap")
					Hold(N(1), N(2), 1);
				else if (w.Length == 4 && w[0] == "hold")
					Hold(N(1), N(2), (int)N(3));
				else if (w.Length == 2 && w[0] == "tilt")
					Input.acceleration = new Vector3(N(1), 0, 0);
				else if (w.Length == 2 && w[0] == "wait")
					Frames((int)N(1), false);
				else if (w.Length > 0)
					Console.WriteLine("commands: tap NAME | tap X Y | hold X Y N | tilt A | wait N | quit");
			}
			catch (FormatException)
			{
				Console.WriteLine("not a number in: " + line);
			}
			// The screen is printed after every line, including unknown commands and number
			// errors.
			Console.WriteLine(string.Join("\n", Show()));
		}
		// The Unity player saves the prefs when it quits.
		PlayerPrefs.Save();
	}
}
