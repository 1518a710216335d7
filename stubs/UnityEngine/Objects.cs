// Stand-in for Unity's object model (not the real engine): objects, game objects, components, transforms and
// behaviours, following the engine rules the game relies on. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type1) { m_Type0 = type; m_Type1 = type1; }
	}
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string nameValue = string.Empty;
		public virtual string name { get { return nameValue; } set { nameValue = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return !Alive(a);
			if (ReferenceEquals(a, null)) return !Alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal virtual Object Clone() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Instantiate of a component here copies only that component, and the copy is not put on
		/// its game object's list. Unity copies the whole game object and returns the matching
		/// component of the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			Object copy = original.Clone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Destroy here takes effect at once. Unity waits until after the current frame's update
		/// loop, so there the object still counts as alive until then.
		/// </summary>
		public static void Destroy(Object obj) { if (Alive(obj)) obj.DestroyNow(); }
		public static void DestroyImmediate(Object obj) { Destroy(obj); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (inScene) Host.scene.Add(this);
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		/// <summary>
		/// Here, activating calls no OnEnable and deactivating calls no OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelfValue = value;
			if (value) Host.Awaken(this);
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelfValue = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
			if (state) Host.Awaken(this);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.scene)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
					if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(c, 0);
			Attach(c);
			Host.Awaken(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Host.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override Object Clone()
		{
			GameObject copy = new GameObject(name, true);
			copy.activeSelfValue = activeSelfValue;
			copy.layer = layer;
			copy.tag = tag;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)c.Clone();
				cc.awoken = false;
				cc.started = false;
				copy.Attach(cc);
			}
			foreach (Transform child in transform)
			{
				GameObject childCopy = (GameObject)child.gameObject.Clone();
				childCopy.transform.SetParent(copy.transform, false);
			}
			Host.Awaken(copy);
			return copy;
		}

		internal override void DestroyNow()
		{
			base.DestroyNow();
			foreach (Component c in components.ToArray()) { if (c.awoken && !c.destroyed) Host.Call(c, "OnDestroy"); c.destroyed = true; }
			foreach (Transform child in transform) child.gameObject.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Host.scene.Remove(this);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		/// <summary>
		/// Destroying a single component here calls no OnDestroy on it. Unity calls OnDestroy on a
		/// destroyed MonoBehaviour that has been awoken.
		/// </summary>
		internal override void DestroyNow() { base.DestroyNow(); if (gameObject != null) gameObject.components.Remove(this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		/// <summary>
		/// With worldPositionStays set, only the world position and rotation are kept here. Unity
		/// also changes localScale to keep the world scale.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentValue == null ? local : parentValue.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return localToWorldMatrix.inverse.MultiplyPoint3x4(p); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		/// <summary>
		/// Setting enabled here calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}

	public class Coroutine { internal IEnumerator routine; internal MonoBehaviour owner; }

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			if (routine.MoveNext()) Host.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, 0);
			object result = m.Invoke(this, null);
			return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
		}

	}

	/// <summary>
	/// What Unity's serializer does to a new component: public (and [SerializeField]) strings, arrays, lists and
	/// serializable plain classes are never null.
	/// </summary>
	static class Serializer
	{
		internal static void FillDefaults(object target, int depth)
		{
			if (depth > 4) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetValue(target) != null || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = string.Empty;
					else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
						&& ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						FillDefaults(value, depth + 1);
					}
					if (value != null) f.SetValue(target, value);
				}
		}
	}
}
