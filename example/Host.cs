/*
 * Drives the game from text commands. Start resets the engine, makes the objects that survive
 * scene loads, and registers the four scenes so that MainMenu is index 0. It then loads that scene
 * and runs one frame. Execute splits a command into words and passes them to Tap, Hold, Release,
 * Key, Press, Pad, Look or Wait. Each of those ends in Frame, which fills Input.touches with the
 * held touch and any extra ones, steps the engine once and clears the touches and keys. Scene
 * builders record canvas buttons with their panel, and a button can be pressed only while that
 * panel is active.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: makes the persistent objects, registers the build's scenes, runs the frames
/// and turns typed commands into input.
/// </summary>
public static class Host
{
	class CanvasButton { public string name; public GameObject panel; public Action click; }

	static readonly List<CanvasButton> canvas = new List<CanvasButton>();
	/// <summary>
	/// Null while no finger is held. holdPhase is Began for a new hold's first frame and Stationary
	/// after that.
	/// </summary>
	static Vector2? holdAt;
	static TouchPhase holdPhase;

	/// <summary>Starts a run: PlayerPrefs in that file (none: not kept), scene 0 loaded.</summary>
	public static void Start(string prefsFile)
	{
		// Reset comes first because it clears the engine's object list. The persistent objects
		// made next would otherwise be lost.
		Engine.Reset();
		canvas.Clear();
		holdAt = null;
		PlayerPrefs.Open(prefsFile);
		Persistent("Ads").AddComponent<Ads>();
		Persistent("PurchaseHandler").AddComponent<PurchaseHandler>();
		AudioSource music = Persistent("bgMusic").AddComponent<AudioSource>();
		music.clip = new AudioClip("bgMusic");
		music.loop = true;
		Engine.RegisterScene("MainMenu", Scenes.MainMenu);
		Engine.RegisterScene("BikeSelect", Scenes.BikeSelect);
		Engine.RegisterScene("GamePlay", Scenes.GamePlay);
		Engine.RegisterScene("GamePlayVR", Scenes.GamePlayVR);
		Application.LoadLevel(0);
		Frame();
	}

	static GameObject Persistent(string name)
	{
		var go = new GameObject(name);
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	/// <summary>For scene builders: a uGUI button on a panel, pressable while the panel is shown.</summary>
	public static void Canvas(string name, GameObject panel, Action click)
	{
		canvas.Add(new CanvasButton { name = name, panel = panel, click = click });
	}

	/// <summary>
	/// A button whose panel is destroyed or hidden in the hierarchy is skipped, both by Press and
	/// by the "press:" line.
	/// </summary>
	static IEnumerable<CanvasButton> Pressable() { return canvas.Where(b => b.panel && b.panel.activeInHierarchy); }

	/// <summary>One frame, with the held touch and any others.</summary>
	public static void Frame(params Touch[] extra)
	{
		Input.touches.Clear();
		if (holdAt.HasValue)
		{
			// The held touch is always finger 0 and goes before the extra touches.
			Input.touches.Add(new Touch(0, holdAt.Value, holdPhase));
			holdPhase = TouchPhase.Stationary;
		}
		Input.touches.AddRange(extra);
		Engine.Step();
		Input.touches.Clear();
		Input.keysDown.Clear();
	}

	public static int Wait(float seconds)
	{
		// Rounds seconds to whole frames of 1/30 s, with at least one: 0.5 gives 15 and 0 gives 1.
		// It stops early on quit but still reports the planned count.
		int frames = Math.Max(1, (int)Math.Round(seconds / Engine.Frame));
		for (int i = 0; i < frames && !Engine.quitRequested; i++) Frame();
		return frames;
	}

	/// <summary>
	/// Flips y so that typed coordinates count from the top of the screen. With a screen 800 high,
	/// Point(100, 50) is (100, 750).
	/// </summary>
	static Vector2 Point(float x, float y) { return new Vector2(x, Screen.height - y); }

	public static void Tap(float x, float y)
	{
		// Uses finger 1 while a hold occupies finger 0, so that the two touches keep different
		// ids.
		int finger = holdAt.HasValue ? 1 : 0;
		Frame(new Touch(finger, Point(x, y), TouchPhase.Began));
		Frame(new Touch(finger, Point(x, y), TouchPhase.Ended));
	}

	public static void Hold(float x, float y)
	{
		holdAt = Point(x, y);
		holdPhase = TouchPhase.Began;
	}

	public static void Release()
	{
		if (!holdAt.HasValue) return;
		// One last frame shows the held touch as Ended before it is forgotten.
		holdPhase = TouchPhase.Ended;
		Frame();
		holdAt = null;
	}

	public static void Key(KeyCode key)
	{
		Input.keysDown.Add(key);
		Frame();
	}

	public static bool Press(string name)
	{
		CanvasButton button = Pressable().FirstOrDefault(b => b.name == name);
		if (button == null) return false;
		button.click();
		Frame();
		return true;
	}

	/// <summary>A gamepad message to the ridden bike: a Vector2 "x,y" for the axis, else true or false.</summary>
	public static bool Pad(string message, string value)
	{
		GameObject bike = GameObject.FindWithTag("Player");
		if (!bike) return false;
		// Any value other than "true" or "1" sends false.
		object argument = value == "true" || value == "1";
		if (message == "axis_GamePad")
		{
			// A 0 is appended so that a lone "0.5" gives (0.5, 0).
			float[] xy = value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).Concat(new[] { 0f }).ToArray();
			argument = new Vector2(xy[0], xy[1]);
		}
		bike.SendMessage(message, argument);
		Frame();
		return true;
	}

	/// <summary>Stands in for the headset's head tracking: turns the ridden bike's head camera from straight ahead.</summary>
	public static bool Look(float yaw, float pitch)
	{
		GameObject bike = GameObject.FindWithTag("Player");
		BikeControl ride = bike ? bike.GetComponent<BikeControl>() : null;
		if (!ride || !ride.cam2) return false;
		// Pitch is negated because a positive rotation about x tips the view down, so a positive
		// pitch looks up.
		ride.cam2.transform.localEulerAngles = new Vector3(-pitch, yaw, 0);
		return true;
	}

	public static IEnumerable<string> ScreenLines()
	{
		yield return "scene: " + Application.loadedLevelName;
		foreach (GUI.Drawn d in GUI.drawn) yield return d.ToString();
		foreach (TextMesh t in Engine.Scene().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TextMesh>()).Where(t => t))
			yield return "TextMesh " + t.name + " \"" + t.text + "\"";
		string names = string.Join(", ", Pressable().Select(b => b.name));
		if (names.Length > 0) yield return "press: " + names;
	}

	static float Num(string[] words, int i, float otherwise = 0)
	{
		// A missing word gives the default. A word that is not a number throws FormatException,
		// which Execute reports.
		return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : otherwise;
	}

	/// <summary>Carries out one typed command and says what happened; null for quit.</summary>
	public static string Execute(string line)
	{
		// Splits on any whitespace. An empty line leaves no words, and w[0] then throws
		// IndexOutOfRangeException, which is caught below.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w[0])
			{
				case "tap": Tap(Num(w, 1), Num(w, 2)); return "tapped " + w[1] + " " + w[2];
				case "hold": Hold(Num(w, 1), Num(w, 2)); return "holding " + w[1] + " " + w[2];
				case "release": Release(); return "released";
				// An unknown key name makes Enum.Parse throw ArgumentException, which the catch
				// below turns into "cannot read".
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); return "pressed key " + w[1];
				case "tilt": Input.acceleration = new Vector3(Num(w, 1), Num(w, 2), Num(w, 3)); return "tilt " + Input.acceleration;
				case "look": return Look(Num(w, 1), Num(w, 2)) ? "looking " + Num(w, 1) + " " + Num(w, 2) : "no head camera to turn";
				case "wait": return "waited " + Wait(Num(w, 1)) + " frames";
				case "press": return Press(w[1]) ? "pressed " + w[1] : "no button " + w[1] + " to press";
				case "pad": return Pad(w[1], w[2]) ? "sent " + w[1] + " " + w[2] : "no bike to send it to";
				case "screen": return string.Join("\n", ScreenLines());
				case "prefs": return string.Join("\n", PlayerPrefs.Lines());
				// Null tells Program to stop reading commands.
				case "quit": return null;
				default: return "unknown command: " + w[0];
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			return "cannot read: " + line;
		}
	}
}
