// A stand-in for the game's server: reads and writes the game's data classes by field name, and builds them from the data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using com.gardedex.mma.shared.data;
using Sfs2X.Protocol.Serialization;

namespace GameServer
{
	// Fields are used instead of properties: some setters of the data classes call into the running game (Gina).
	public static class Obj
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Assembly Game = typeof(FighterData).Assembly;

		public static Type Type(string name)
		{
			Type t = Game.GetType("com.gardedex.mma.shared.data." + name);
			if (t == null) throw new ArgumentException("unknown data class " + name);
			return t;
		}

		public static object New(string name)
		{
			return Activator.CreateInstance(Type(name), true);
		}

		private static FieldInfo Field(Type t, string name)
		{
			for (Type c = t; c != null; c = c.BaseType)
			{
				FieldInfo f = c.GetField(name, Flags | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			throw new ArgumentException(t.Name + " has no field " + name);
		}

		public static object Get(object o, string field) { return Field(o.GetType(), field).GetValue(o); }
		public static int I(object o, string field) { return Convert.ToInt32(Get(o, field)); }
		public static float F(object o, string field) { return Convert.ToSingle(Get(o, field)); }
		public static IList L(object o, string field) { return (IList)Get(o, field); }

		public static void Set(object o, string field, object value)
		{
			FieldInfo f = Field(o.GetType(), field);
			f.SetValue(o, To(value, f.FieldType));
		}

		public static void Add(object o, string field, double amount)
		{
			Set(o, field, Convert.ToDouble(Get(o, field)) + amount);
		}

		private static object To(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return Enum.ToObject(t, v);
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		// A deep copy of a data object (lists, arrays and dictionaries copied too).
		public static object Clone(object o)
		{
			if (o == null || o is string || o.GetType().IsValueType) return o;
			if (o is Array a)
			{
				Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(Clone(a.GetValue(i)), i);
				return c;
			}
			if (o is IDictionary d)
			{
				IDictionary c = (IDictionary)Activator.CreateInstance(o.GetType());
				foreach (DictionaryEntry e in d) c[e.Key] = Clone(e.Value);
				return c;
			}
			if (o is IList l)
			{
				IList c = (IList)Activator.CreateInstance(o.GetType());
				foreach (object e in l) c.Add(Clone(e));
				return c;
			}
			if (o is SerializableSFSType)
			{
				object c = Activator.CreateInstance(o.GetType(), true);
				for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
						f.SetValue(c, Clone(f.GetValue(o)));
				return c;
			}
			return o;
		}

		// Hooks of the data file loader: every object built, and the object a reference by id names.
		public static Action<object> Created;
		public static Func<Type, int, object> Ref;

		// JSON -> value of type t. Objects are named by field name; inside untyped lists an object names its class with "$type".
		// A number where a data class is expected, or {"$ref": CLASS, "id": N}, refers to an object built earlier.
		public static object FromJson(JsonElement e, Type t)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.String: return t == typeof(object) || t == typeof(string) ? e.GetString() : To(e.GetString(), t);
				case JsonValueKind.Number:
					if (t == typeof(object)) return e.TryGetInt32(out int n) ? (object)n : e.GetDouble();
					if (typeof(SerializableSFSType).IsAssignableFrom(t)) return Ref(t, e.GetInt32());
					return To(e.GetDouble(), t);
				case JsonValueKind.Array:
					if (t.IsArray)
					{
						Array arr = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
						int i = 0;
						foreach (JsonElement x in e.EnumerateArray()) arr.SetValue(FromJson(x, t.GetElementType()), i++);
						return arr;
					}
					Type elem = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
					IList list = (IList)Activator.CreateInstance(t == typeof(object) ? typeof(ArrayList) : t);
					foreach (JsonElement x in e.EnumerateArray()) list.Add(FromJson(x, elem));
					return list;
				default:
					if (e.TryGetProperty("$ref", out JsonElement rn)) return Ref(Type(rn.GetString()), e.GetProperty("id").GetInt32());
					if (typeof(IDictionary).IsAssignableFrom(t) || t == typeof(object) && !e.TryGetProperty("$type", out _))
					{
						IDictionary dict = t == typeof(object) ? new Hashtable() : (IDictionary)Activator.CreateInstance(t);
						Type vt = t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object);
						foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = FromJson(p.Value, vt);
						return dict;
					}
					Type ct = e.TryGetProperty("$type", out JsonElement tn) ? Type(tn.GetString()) : t;
					object o = Activator.CreateInstance(ct, true);
					foreach (JsonProperty p in e.EnumerateObject())
					{
						if (p.Name == "$type") continue;
						FieldInfo f = Field(ct, p.Name);
						f.SetValue(o, FromJson(p.Value, f.FieldType));
					}
					if (Created != null) Created(o);
					return o;
			}
		}
	}
}
