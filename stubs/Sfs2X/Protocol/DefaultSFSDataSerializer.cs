// Stand-in for the SmartFox 2X client API: class <-> SFSObject serializer behind PutClass/GetClass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol.Serialization
{
	public interface SerializableSFSType { }

	// Class form: an SFSObject with "$C" = full type name plus one entry per instance field (private ones and base
	// classes' included, [NonSerialized] excluded). Field values: null, bool, int (also byte/short/char/enum), long,
	// float, double, string; nested SerializableSFSType -> SFSObject with "$C"; arrays and lists -> SFSArray;
	// dictionaries/Hashtable -> SFSObject {"$K": SFSArray of keys, "$V": SFSArray of values}. Other field types are skipped.
	public class DefaultSFSDataSerializer
	{
		public const string CLASS_KEY = "$C";
		public const string KEYS_KEY = "$K";
		public const string VALUES_KEY = "$V";

		private static readonly DefaultSFSDataSerializer instance = new DefaultSFSDataSerializer();
		private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static DefaultSFSDataSerializer Instance { get { return instance; } }
		public static Assembly RunningAssembly { get; set; }

		/// <summary>
		/// The SmartFox 2X serializer rejects objects that do not implement SerializableSFSType and
		/// nests their fields under "$F" as {"N","V"} entries. This stub accepts any object and
		/// writes each field as a top-level key under its own name.
		/// </summary>
		public ISFSObject ObjectToSFSObject(object obj)
		{
			SFSObject result = new SFSObject();
			result.PutUtfString(CLASS_KEY, obj.GetType().FullName);
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				SFSDataWrapper w = Wrap(f.GetValue(obj));
				if (w != null) result.Put(f.Name, w);
			}
			return result;
		}

		public object SFSObjectToObject(ISFSObject sfsObj)
		{
			return SFSObjectToObject(sfsObj, null);
		}

		// The value a GetClass call returns for a stored CLASS (or class-form SFSObject) entry.
		internal object Unwrap(SFSDataWrapper w)
		{
			if (w == null || w.Data == null) return null;
			ISFSObject repr = w.Data as ISFSObject;
			if (repr == null || !repr.ContainsKey(CLASS_KEY)) return w.Type == SFSDataType.CLASS ? w.Data : null;
			object obj = SFSObjectToObject(repr, null);
			if (w.Type == SFSDataType.CLASS) w.Data = obj;
			return obj;
		}

		private static FieldInfo[] Fields(Type type)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out var cached)) return cached;
				List<FieldInfo> list = new List<FieldInfo>();
				HashSet<string> names = new HashSet<string>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false) && names.Add(f.Name)) list.Add(f);
				return fieldCache[type] = list.ToArray();
			}
		}

		// null return = unsupported value (field skipped).
		private SFSDataWrapper Wrap(object v)
		{
			switch (v)
			{
				case null: return new SFSDataWrapper(SFSDataType.NULL, null);
				case bool b: return new SFSDataWrapper(SFSDataType.BOOL, b);
				case Enum e: return new SFSDataWrapper(SFSDataType.INT, Convert.ToInt32(e));
				case int or short or byte or sbyte or ushort or char: return new SFSDataWrapper(SFSDataType.INT, Convert.ToInt32(v));
				case long or uint or ulong: return new SFSDataWrapper(SFSDataType.LONG, Convert.ToInt64(v));
				case float fl: return new SFSDataWrapper(SFSDataType.FLOAT, fl);
				case double or decimal: return new SFSDataWrapper(SFSDataType.DOUBLE, Convert.ToDouble(v));
				case string s: return new SFSDataWrapper(SFSDataType.UTF_STRING, s);
				case ISFSObject o: return new SFSDataWrapper(SFSDataType.SFS_OBJECT, o);
				case ISFSArray a: return new SFSDataWrapper(SFSDataType.SFS_ARRAY, a);
				case SerializableSFSType: return new SFSDataWrapper(SFSDataType.SFS_OBJECT, ObjectToSFSObject(v));
				case IDictionary d:
				{
					SFSArray keys = new SFSArray(), values = new SFSArray();
					foreach (DictionaryEntry de in d)
					{
						keys.Add(Wrap(de.Key) ?? new SFSDataWrapper(SFSDataType.NULL, null));
						values.Add(Wrap(de.Value) ?? new SFSDataWrapper(SFSDataType.NULL, null));
					}
					SFSObject m = new SFSObject();
					m.PutSFSArray(KEYS_KEY, keys);
					m.PutSFSArray(VALUES_KEY, values);
					return new SFSDataWrapper(SFSDataType.SFS_OBJECT, m);
				}
				case IList l:
				{
					SFSArray arr = new SFSArray();
					foreach (object item in l) arr.Add(Wrap(item) ?? new SFSDataWrapper(SFSDataType.NULL, null));
					return new SFSDataWrapper(SFSDataType.SFS_ARRAY, arr);
				}
			}
			return null;
		}

		private object SFSObjectToObject(ISFSObject repr, Type target)
		{
			Type type = FindType(repr.GetUtfString(CLASS_KEY)) ?? target;
			if (type == null) throw new InvalidOperationException("SFS serializer: unknown class " + repr.GetUtfString(CLASS_KEY));
			object obj = Create(type);
			foreach (FieldInfo f in Fields(type))
				if (repr.ContainsKey(f.Name))
					f.SetValue(obj, Unwrap(repr.GetData(f.Name), f.FieldType));
			return obj;
		}

		private static object Create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				try { return ctor.Invoke(null); }
				catch (TargetInvocationException) { }
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private object Unwrap(SFSDataWrapper w, Type target)
		{
			if (w == null || w.Data == null)
				return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
			object data = w.Data;
			if (w.Type == SFSDataType.CLASS) return Unwrap(w);
			if (target != typeof(object) && target.IsInstanceOfType(data) && !(data is ISFSObject && ((ISFSObject)data).ContainsKey(CLASS_KEY))) return data;
			if (data is ISFSObject o)
			{
				if (o.ContainsKey(CLASS_KEY)) return SFSObjectToObject(o, target);
				if (o.ContainsKey(KEYS_KEY)) return ToDictionary(o, target);
				return o;
			}
			if (data is ISFSArray a) return ToList(a, target);
			if (target == typeof(object)) return data;
			Type t = Nullable.GetUnderlyingType(target) ?? target;
			if (t.IsEnum) return Enum.ToObject(t, data);
			return Convert.ChangeType(data, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		private object ToDictionary(ISFSObject o, Type target)
		{
			IDictionary dict;
			Type kt = typeof(object), vt = typeof(object);
			if (target.IsGenericType && target.GetGenericArguments().Length == 2 && !target.IsInterface)
			{
				dict = (IDictionary)Activator.CreateInstance(target);
				kt = target.GetGenericArguments()[0];
				vt = target.GetGenericArguments()[1];
			}
			else if (target.IsGenericType && target.GetGenericArguments().Length == 2)
			{
				kt = target.GetGenericArguments()[0];
				vt = target.GetGenericArguments()[1];
				dict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(kt, vt));
			}
			else if (!target.IsInterface && !target.IsAbstract && target != typeof(object) && typeof(IDictionary).IsAssignableFrom(target))
				dict = (IDictionary)Activator.CreateInstance(target);
			else
				dict = new Hashtable();
			ISFSArray keys = o.GetSFSArray(KEYS_KEY), values = o.GetSFSArray(VALUES_KEY);
			for (int i = 0; i < keys.Size(); i++)
				dict[Unwrap(keys.GetWrappedElementAt(i), kt)] = Unwrap(values.GetWrappedElementAt(i), vt);
			return dict;
		}

		private object ToList(ISFSArray a, Type target)
		{
			if (target.IsArray)
			{
				Type et = target.GetElementType();
				Array arr = Array.CreateInstance(et, a.Size());
				for (int i = 0; i < a.Size(); i++) arr.SetValue(Unwrap(a.GetWrappedElementAt(i), et), i);
				return arr;
			}
			IList list;
			Type elem = typeof(object);
			if (target.IsGenericType && target.GetGenericArguments().Length == 1)
			{
				elem = target.GetGenericArguments()[0];
				list = (IList)Activator.CreateInstance(target.IsInterface ? typeof(List<>).MakeGenericType(elem) : target);
			}
			else if (!target.IsInterface && !target.IsAbstract && target != typeof(object) && typeof(IList).IsAssignableFrom(target))
				list = (IList)Activator.CreateInstance(target);
			else
				list = new ArrayList();
			for (int i = 0; i < a.Size(); i++) list.Add(Unwrap(a.GetWrappedElementAt(i), elem));
			return list;
		}

		private static Type FindType(string name)
		{
			if (name == null) return null;
			lock (typeCache)
			{
				if (typeCache.TryGetValue(name, out var t)) return t;
				t = RunningAssembly != null ? RunningAssembly.GetType(name) : null;
				if (t == null)
					foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
						if ((t = asm.GetType(name)) != null) break;
				if (t != null) typeCache[name] = t;
				return t;
			}
		}
	}
}
