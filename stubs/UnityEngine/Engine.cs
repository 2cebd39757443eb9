// Stand-in for the Unity engine: scene objects, components, messages and coroutines (no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps scene objects, their component lists, parent and child links and active flags in
	/// memory, and hands creation, destruction, activation, messages, invokes and coroutines to
	/// Host, which owns roots, lifetimes and scheduling.
	/// </summary>
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && _destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return _name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Host.MarkDestroy(obj); }
		public static void Destroy(Object obj, float t) { Host.MarkDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Host.MarkDestroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go._root._dont_destroy = true;
		}
		public static Object Instantiate(Object original) { return Host.Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Host.Clone(original);
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Host.AllActiveObjects())
				foreach (var c in go._comps) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _comps = new List<Component>();
		internal GameObject _parent;
		internal readonly List<GameObject> _children = new List<GameObject>();
		internal bool _active = true;
		internal bool _auto;          // 場面や prefab として代役が作ったもの
		internal int _depth;          // 自動で作った深さ
		internal bool _template;      // prefab の型 (非活性のまま、複製は活性)
		internal bool _dont_destroy;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			var t = new Transform();
			t._go = this;
			_comps.Add(t);
			Host.AddRoot(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)_comps[0]; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !_destroyed && (_parent == null || _parent.activeInHierarchy); } }
		internal GameObject _root { get { var g = this; while (g._parent != null) g = g._parent; return g; } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Host.AddComponent(this, type, true); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in _comps) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			// When no live match exists, an object flagged _auto gets the component created
			// through Host.AutoAdd, whereas Unity's GetComponent returns null.
			return _auto ? Host.AutoAdd(this, type) : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			var found = FindInChildren(type);
			if (found == null && _auto) found = Host.AutoAdd(this, type);
			return found;
		}
		internal Component FindInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (var c in _comps) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			foreach (var ch in _children.ToArray()) { var f = ch.FindInChildren(type); if (f != null) return f; }
			return null;
		}

		public T[] GetComponents<T>() { return _comps.Where(c => !c._destroyed && c is T).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)(object)c); }
		public Component[] GetComponentsInChildren(Type type)
		{
			var list = new List<Component>();
			Collect(type, list);
			return list.ToArray();
		}
		void Collect(Type type, List<Component> list)
		{
			if (!activeInHierarchy) return;
			foreach (var c in _comps) if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (var ch in _children.ToArray()) ch.Collect(type, list);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var r in Host.Roots())
					if (r.name == parts[0] && r.activeInHierarchy) { var t = r.transform.Find(parts[1]); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
				return null;
			}
			foreach (var go in Host.AllActiveObjects()) if (go.name == name) return go;
			return null;
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName)
		{
			for (var g = this; g != null; g = g._parent) Host.Send(g, methodName, null, false, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go?.transform; } }
		public override string name { get { return _go?.name; } set { if (_go != null) _go.name = value; } }
		public Animation animation { get { return _go.animation; } }
		public Camera camera { get { return _go.camera; } }
		public Renderer renderer { get { return _go.renderer; } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _go._parent?.transform; }
			set { Host.SetParent(_go, value?._go); }
		}
		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring parent rotation
			// and scale, which Unity applies.
			get { var p = parent; return p == null ? localPosition : p.position + localPosition; }
			set { var p = parent; localPosition = p == null ? value : value - p.position; }
		}
		public Quaternion rotation
		{
			// Rotations combine by adding Euler angles rather than multiplying quaternions as
			// Unity does, so results differ once more than one axis turns.
			get { var p = parent; return p == null ? localRotation : new Quaternion(p.rotation._euler + localRotation._euler); }
			set { var p = parent; localRotation = p == null ? value : new Quaternion(value._euler - p.rotation._euler); }
		}
		public Vector3 localEulerAngles { get { return localRotation._euler; } set { localRotation = new Quaternion(value); } }
		public Vector3 eulerAngles { get { return rotation._euler; } set { rotation = new Quaternion(value); } }

		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			const float deg = 57.29578f;
			eulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * deg, Mathf.Atan2(d.x, d.z) * deg, 0f);
		}

		public Transform Find(string path)
		{
			var cur = _go;
			foreach (var part in path.Split('/'))
			{
				GameObject next = null;
				foreach (var ch in cur._children) if (ch.name == part && !ch._destroyed) { next = ch; break; }
				// Under an _auto object a missing path part is created as a child instead of
				// giving null, unlike Unity, which returns null.
				if (next == null)
				{
					if (!cur._auto) return null;
					next = Host.MakeChild(cur, part, null, false);
				}
				cur = next;
			}
			return cur.transform;
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool _awoken, _on, _started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_go != null && _go.activeInHierarchy && _awoken)
				{
					if (value) Host.Enable(this); else Host.Disable(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, routine); }
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal IEnumerator _root;
		internal object _wait;
		internal bool _done;
		internal int _frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
