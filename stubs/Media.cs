// Stand-in for the Unity engine's sound, animation and immediate-mode GUI (AudioClip, AudioSource,
// Animator, Texture, TextMesh, GUIStyle, GUI), written for this project's scripts. Nothing is heard
// or drawn: GUI records each element with its screen rect for the host to print, and the
// animator's states are driven by a controller that the host supplies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		/// <summary>
		/// Pause and Stop both just clear isPlaying here; in Unity, Stop also rewinds the clip
		/// while Pause keeps its place.
		/// </summary>
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

	public struct AnimatorStateInfo
	{
		readonly string state, stateTag;
		internal AnimatorStateInfo(string state, string tag) { this.state = state; stateTag = tag; }
		/// <summary>
		/// Only the full path matches, for example "Base Layer.Run" for state "Run"; Unity also
		/// accepts the bare state name, which gives false here.
		/// </summary>
		public bool IsName(string name) { return name == "Base Layer." + state; }
		public bool IsTag(string tag) { return tag == stateTag; }
	}

	public class Animator : Component
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public Dictionary<string, int> ints = new Dictionary<string, int>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		/// <summary>The current state of layer 0, its tag and how long it has run (scaled time).</summary>
		public string state = "";
		public string stateTag = "";
		public float stateTime;
		/// <summary>Host-side: stands in for the missing controller asset; called once a frame.</summary>
		public Action<Animator> controller;
		public float lookAtWeight;
		public Vector3 lookAtPosition;
		public float[] ikPositionWeight = new float[4], ikRotationWeight = new float[4];
		public Vector3[] ikPosition = new Vector3[4];
		public Quaternion[] ikRotation = new Quaternion[4];

		/// <summary>
		/// A parameter that was never set reads false here (0 for ints and floats), and any name is
		/// accepted; Unity warns when the name is not a parameter of the controller.
		/// </summary>
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, stateTag); }

		public void Play(string stateName, string tag = "")
		{
			state = stateName;
			stateTag = tag;
			stateTime = 0;
		}

		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeight[(int)goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeight[(int)goal] = value; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPosition[(int)goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotation[(int)goal] = goalRotation; }
	}

	public class Texture : Object
	{
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
		public int width { get; }
		public int height { get; }
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyle(string name) { this.name = name; }
	}

	public static class GUI
	{
		/// <summary>One element drawn in the last frame: its kind, its rect on the screen and its text.</summary>
		public struct Drawn
		{
			public string kind, text;
			public Rect rect;
			public override string ToString() { return kind + " " + text + " " + rect; }
		}

		public static readonly List<Drawn> drawn = new List<Drawn>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void Clear()
		{
			drawn.Clear();
			groups.Clear();
			matrix = Matrix4x4.identity;
		}

		static Rect ToScreen(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
			Vector3 a = matrix.MultiplyPoint(new Vector3(o.x + r.x, o.y + r.y, 0));
			return new Rect(a.x, a.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
		}

		static Rect Record(string kind, Rect position, string text)
		{
			Rect screen = ToScreen(position);
			drawn.Add(new Drawn { kind = kind, rect = screen, text = text });
			return screen;
		}

		/// <summary>The first touch is the pointer; its position turned to the GUI's top-left origin.</summary>
		static bool Pointer(Rect screen, bool held)
		{
			if (Input.touchCount == 0) return false;
			Touch t = Input.GetTouch(0);
			bool phase = t.phase == TouchPhase.Began || (held && (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary));
			return phase && screen.Contains(new Vector2(t.position.x, Screen.height - t.position.y));
		}

		static string Name(GUIStyle style) { return style == null ? "none" : style.name; }
		static string Name(Texture image) { return image ? image.name : "none"; }
		static string Quote(string text) { return string.IsNullOrEmpty(text) ? "" : " \"" + text + "\""; }

		/// <summary>
		/// True on the frame a touch begins inside the rect, unlike Unity, whose Button returns
		/// true when the press is released over it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return Pointer(Record("Button", position, Name(style) + Quote(text)), false); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Pointer(Record("Button", position, Name(style) + Quote(text)), true); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, "\"" + text + "\""); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Texture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image)); }

		public static void BeginGroup(Rect position)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
			groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}

		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}
}
