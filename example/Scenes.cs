using System.Reflection;
using UnityEngine;

/// <summary>
/// The builders of the build's four scenes: the objects that the scenes' scripts look up or are
/// handed, wired as their fields say, with plain boxes for colliders and blank named placeholders
/// for art and sound.
/// </summary>
public static partial class Scenes
{
	static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		return new GameObject(name, parent, position);
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody Body(GameObject go, float mass)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.mass = mass;
		return rb;
	}

	/// <summary>Every public texture, style and clip field left empty gets a blank one named after it.</summary>
	static T Placeholders<T>(T script) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture(f.Name, 256, 128));
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle(f.Name));
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
		}
		return script;
	}

	/// <summary>A wheel: a WheelCollider facing along yaw, with wheelspin turning its rim.</summary>
	static WheelCollider Wheel(string name, Transform parent, Vector3 position, float yaw = 0)
	{
		GameObject wheel = Obj(name, parent, position);
		wheel.transform.localEulerAngles = new Vector3(0, yaw, 0);
		WheelCollider collider = wheel.AddComponent<WheelCollider>();
		wheel.AddComponent<wheelspin>().wheelTransform = Obj(name + "_rim", wheel.transform).transform;
		return collider;
	}

}
