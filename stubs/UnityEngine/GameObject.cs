// Stand-in for the Unity engine: GameObject and Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Objects and transforms form a tree whose roots are kept in Player.roots. Activation,
	/// parenting and AddComponent call back into Player so that lifecycle messages follow, and the
	/// lookups skip destroyed objects and components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal Transform _transform;
		internal List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool prefab;     // part of a prefab asset (Player.MakePrefab): not in the scene
		internal bool suspended;  // being built by Instantiate: no messages yet
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._go = this;
			components.Add(_transform);
			Player.roots.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return _tag == tag; }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._go._activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Player.Refresh(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(_transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			foreach (Component c in t._go.components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in t.children)
				if (!child._go.destroyed && (includeInactive || child._go._activeSelf)) Collect(child, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T c = t._go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null && !r.m_Type0.IsAbstract) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._go = this;
			components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null) Player.RefreshOne(b);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, false, null); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, true, value); }

		void SendMessage(string methodName, bool hasValue, object value)
		{
			if (activeInHierarchy && !Player.Send(this, methodName, hasValue, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; "a/b/c" is a path from a root.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Player.SceneRoots())
				{
					if (root.name != parts[0] || !root._activeSelf) continue;
					Transform t = root._transform;
					for (int i = 1; i < parts.Length && t != null; i++)
					{
						Transform next = null;
						foreach (Transform child in t.children)
							if (child._go.name == parts[i] && child._go._activeSelf && !child._go.destroyed) { next = child; break; }
						t = next;
					}
					if (t != null) return t._go;
				}
				return null;
			}
			foreach (GameObject go in Player.SceneObjects(false))
				if (go.name == name) return go;
			return null;
		}

		/// <summary>
		/// Any tag string is accepted. Unity throws for a tag that is not defined, while here an
		/// unknown tag simply finds nothing.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Player.SceneObjects(false))
				if (go._tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Player.SceneObjects(false))
				if (go._tag == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Vector3 _localScale = Vector3.one;
		Quaternion _localRotation = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		/// <summary>
		/// World position is only the sum of the parents' local positions; unlike Unity, parent
		/// rotation and scale are ignored.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			// Setting rotation stores the value as the local rotation, without undoing the
			// parent's rotation as Unity does.
			set { _localRotation = value; }
		}
		public Vector3 eulerAngles { set { _localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 right
		{
			set { _localRotation = Quaternion.Euler(0f, 0f, (float)(Math.Atan2(value.y, value.x) * 180.0 / Math.PI)); }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			if (p == this || p == _parent) return;
			if (_parent != null) _parent.children.Remove(this);
			else Player.roots.Remove(_go);
			_parent = p;
			if (p != null) p.children.Add(this);
			else Player.roots.Add(_go);
			Player.Refresh(_go);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Relative path, inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child._go.name == part && !child._go.destroyed) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// This only subtracts the world position; Unity also undoes rotation and scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
