// Stand-in for NGUI: EventDelegate, BetterList, NGUITools, NGUIMath and Localization.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class BetterList<T>
{
	List<T> mList = new List<T>();

	public int size;

	public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }

	public void Add(T item) { mList.Add(item); size = mList.Count; }
	public void Clear() { mList.Clear(); size = 0; }
	public T[] ToArray() { return mList.ToArray(); }
}

// A target + method name (called by reflection, any visibility, with `parameters` values) or a callback.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;

		object mValue;
		bool mHasValue;

		public Parameter() { }
		public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { value = val; }

		public object value
		{
			get
			{
				if (mHasValue) return mValue;
				if ((object)obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = obj.GetType(); t != null; t = t.BaseType)
				{
					PropertyInfo p = t.GetProperty(this.field, flags | BindingFlags.DeclaredOnly);
					if (p != null) return p.GetValue(obj, null);
					FieldInfo f = t.GetField(this.field, flags | BindingFlags.DeclaredOnly);
					if (f != null) return f.GetValue(obj);
				}
				return null;
			}
			set { mValue = value; mHasValue = true; }
		}
	}

	public bool oneShot;

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	Parameter[] mParameters;
	MethodInfo mMethod;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method();
				int n = m != null ? m.GetParameters().Length : 0;
				mParameters = new Parameter[n];
				for (int i = 0; i < n; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	public bool isValid { get { return mCallback != null || ((object)mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
		mMethod = call != null ? call.Method : null;
		mParameters = null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
		mMethod = null;
		mParameters = null;
	}

	MethodInfo Method()
	{
		if (mMethod == null && (object)mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == mMethodName && !m.ContainsGenericParameters) { mMethod = m; break; }
		}
		return mMethod;
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			if ((object)mTarget != null && !mTarget) return false;   // the target was destroyed
			mCallback();
			return true;
		}
		if (!mTarget) return false;
		MethodInfo m = Method();
		if (m == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		ParameterInfo[] pis = m.GetParameters();
		object[] args = null;
		if (pis.Length > 0)
		{
			Parameter[] ps = parameters;
			args = new object[pis.Length];
			for (int i = 0; i < pis.Length; i++)
			{
				object v = i < ps.Length && ps[i] != null ? ps[i].value : null;
				if (v == null && pis[i].ParameterType.IsValueType) v = Activator.CreateInstance(pis[i].ParameterType);
				else if (v != null && !pis[i].ParameterType.IsInstanceOfType(v) && v is IConvertible)
					v = pis[i].ParameterType.IsEnum ? Enum.ToObject(pis[i].ParameterType, v) : Convert.ChangeType(v, pis[i].ParameterType);
				args[i] = v;
			}
		}
		try { m.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj)) return true;
		if (obj is Callback)
		{
			Callback cb = (Callback)obj;
			return mCallback != null ? cb.Equals(mCallback) : (object)mTarget == cb.Target && mMethodName == cb.Method.Name;
		}
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
		return (object)mTarget == (object)d.mTarget && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	// Runs every delegate of the list; one-shot ones are removed. An exception in one is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception e) { Debug.LogError(e.ToString()); }
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
}

public static class NGUIMath
{
	public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }
}

public static class NGUITools
{
	// As NGUI: activating an object whose children are all inactive activates them too (Unity 3.5 scheme).
	public static void SetActive(GameObject go, bool state)
	{
		if (!go) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
	}

	public static void SetActiveSelf(GameObject go, bool state) { if (go) go.SetActive(state); }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i).gameObject, state);
	}

	public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>
	/// Unlike NGUI's AddChild, the child's layer is not set to the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
		Transform t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void Destroy(Object obj)
	{
		if (!obj) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>
	/// Empty here; NGUI makes the object's widgets and panels look up their parent panel again.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go) { }

	public static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.depth;
		UIWidget[] ws = go.GetComponentsInChildren<UIWidget>();
		if (ws.Length == 0) return 0;
		int depth = int.MaxValue;
		foreach (UIWidget cw in ws)
			if (cw.enabled && cw.depth < depth) depth = cw.depth;
		return depth;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}
}

// Texts by key: dictionary[key] holds one text per language, in the order of dictionary["KEY"] (the language names).
public static class Localization
{
	static Dictionary<string, string[]> mDictionary = Load();
	static string mLanguage = "";

	// NGUI loads its texts from the game's "Localization" CSV asset (KEY,language... then key,text... lines); here the file
	// of that name beside the program, when there is one (one language: a text is the rest of its line).
	static Dictionary<string, string[]> Load()
	{
		Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
		string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Localization.csv");
		if (!System.IO.File.Exists(file)) return texts;
		foreach (string line in System.IO.File.ReadAllLines(file))
		{
			int comma = line.IndexOf(',');
			if (comma > 0) texts[line.Substring(0, comma)] = new[] { line.Substring(comma + 1) };
		}
		return texts;
	}

	public static Dictionary<string, string[]> dictionary { get { return mDictionary; } }

	public static string language
	{
		get { return mLanguage; }
		// Only refreshes active UILocalize components; NGUI also saves the choice in PlayerPrefs
		// and sends OnLocalize to every object.
		set
		{
			mLanguage = value ?? "";
			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>())
				if (loc.enabled && loc.gameObject.activeInHierarchy) loc.OnLocalize();
		}
	}

	public static bool Exists(string key) { return key != null && mDictionary.ContainsKey(key); }

	public static string Get(string key)
	{
		string[] vals;
		if (string.IsNullOrEmpty(key) || !mDictionary.TryGetValue(key, out vals) || vals == null || vals.Length == 0) return key;
		int index = 0;
		string[] languages;
		if (mDictionary.TryGetValue("KEY", out languages) && languages != null)
		{
			int i = Array.IndexOf(languages, mLanguage);
			if (i >= 0) index = i;
		}
		return index < vals.Length && vals[index] != null ? vals[index] : vals[0];
	}
}
