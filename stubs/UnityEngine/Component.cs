// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the engine's own components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Components pass their lifecycle to Player: enabling, coroutines and Invoke go into its
	/// static lists and run from its frame loop, while the camera, animator, collider, particle and
	/// renderer classes only keep flags.
	/// </summary>
	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return (object)_go == null ? null : _go._transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string tag) { return _go.CompareTag(tag); }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }

		// Console hooks (see Player): what `show` prints for this component (a kind, or null for nothing),
		// what `type PATH TEXT` and `drag PATH TARGET` do with it (true when handled).
		protected internal virtual string Describe(out string text) { text = null; return null; }
		protected internal virtual bool ConsoleType(string text) { return false; }
		protected internal virtual bool ConsoleDrag(GameObject target) { return false; }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool awoken, onEnabled, started;

		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; Player.RefreshOne(this); }
		}

		public bool isActiveAndEnabled { get { return _enabled && (object)_go != null && _go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || !_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Player.coroutines.Add(co);
			Player.Step(co);
			return co;
		}

		/// <summary>
		/// Unity's string overload stops only coroutines started by name; this one stops any of
		/// this behaviour's coroutines whose iterator method has that name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Player.coroutines)
				if (co.owner == this && co.methodName == methodName) co.done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Player.coroutines)
				if (co.owner == this && co.routine == routine) co.done = true;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Player.coroutines)
				if (co.owner == this) co.done = true;
		}

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Invocation(this, methodName, Time.time + time, 0f)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Player.invokes.Add(new Player.Invocation(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke() { Player.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Player.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int wait;          // Player.WaitNextFrame / WaitSeconds / WaitEndOfFrame / WaitInner
		internal float until;
		internal int frame;
		internal Coroutine inner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			string n = routine.GetType().Name;   // compiler iterator: "<Name>d__3"
			methodName = n.StartsWith("<") && n.IndexOf('>') > 0 ? n.Substring(1, n.IndexOf('>') - 1) : n;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Where Unity returns null when no camera is tagged MainCamera, this creates one.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				Camera cam = go != null ? go.GetComponent<Camera>() : null;
				if (cam == null)
				{
					go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					cam = go.AddComponent<Camera>();
				}
				return cam;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>
		/// There is no projection: both conversions return the point unchanged, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0f, 0f, 1f)); }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public string playing { get; private set; }
		public void Play(string stateName) { playing = stateName; }
		public void Play(int stateNameHash) { playing = stateNameHash.ToString(); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}
}
