// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, MonoBehaviour,
// GameObject, Transform), written for this project's scripts: a plain in-process version that the
// host program (example/) drives frame by frame through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives only the name here, while Unity's ToString appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, so passing a component throws
			// InvalidCastException; Unity also clones a component together with its object and
			// returns the copied component.
			GameObject clone = Engine.Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activate(clone);
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		/// <summary>
		/// A component argument throws InvalidCastException here, unlike Unity, which accepts one;
		/// the root of the hierarchy is marked even when target is a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).transform.root.gameObject.persistent = true; }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		[NonSerialized] internal bool awoken, enabledState, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StartCoroutine_Auto(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true, prefab, persistent;
		readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
		}

		/// <summary>Host-side: a new object placed under parent at a local position.</summary>
		public GameObject(string name, Transform parent, Vector3 localPosition) : this(name)
		{
			ownTransform.SetParent(parent, false);
			ownTransform.localPosition = localPosition;
		}

		public Transform transform { get { return ownTransform; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Activate(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Engine.Activate(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		static IEnumerable<GameObject> Live() { return Engine.Scene().Where(g => g.activeInHierarchy); }
		/// <summary>
		/// Matches the exact name of an active object, so a path such as "Parent/Child" finds
		/// nothing here, whereas Unity's Find follows such paths.
		/// </summary>
		public static GameObject Find(string name) { return Live().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Vector3 localPos;
		[NonSerialized] internal Quaternion localRot = Quaternion.identity;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
			set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Quaternion q = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			localRot = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
