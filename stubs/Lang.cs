// Stand-ins for the UnityScript and Boo runtime helpers (UnityScript.Lang.UnityBuiltins,
// Boo.Lang.Runtime.RuntimeServices) and for the iTween tweening plug-in, written for this
// project's scripts: only the members that they call.
using System;
using UnityEngine;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat(int value) { return value; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
		public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }
		public static bool UnboxBoolean(object value) { return Convert.ToBoolean(value); }
	}
}

/// <summary>Moves an object in a straight line over scaled time; a new move replaces the old.</summary>
public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.duration = time;
		tween.elapsed = 0;
	}

	void Update()
	{
		if (elapsed >= duration) return;
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, duration <= 0 ? 1 : elapsed / duration);
	}
}
