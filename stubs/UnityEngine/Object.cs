// Stand-in for the Unity engine: the base Object (names, null once destroyed, Destroy, FindObjectsOfType, Instantiate).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool destroyPending;
		string _name = "";

		/// <summary>
		/// Reading or setting the name of a destroyed object still works in this stub, whereas
		/// Unity throws.
		/// </summary>
		public string name
		{
			get { Component c = this as Component; return c != null && (object)c._go != null ? c._go.name : _name; }
			set { Component c = this as Component; if (c != null && (object)c._go != null) c._go.name = value; else _name = value ?? ""; }
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x)) return IsNull(y);
			return !IsNull(y) && ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other) && !destroyed;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Deferred to the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			// Unity's Destroy also has an overload that takes a delay in seconds, and this stub
			// has none.
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			Player.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Player.DestroyNow(obj);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Player.SceneObjects(false))
			{
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}

		public static Object Instantiate(Object original) { return Player.Clone(original, null); }

		public static Object Instantiate(Object original, Transform parent) { return Player.Clone(original, parent); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Player.Clone(original, parent); }
	}
}
