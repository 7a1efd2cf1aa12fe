// Stand-in for the SmartFox 2X client API: the stand-ins' own wire format (shared by Sfs2X.SmartFox and the game server stand-in).
//
// TRANSPORT: TCP, UTF-8, one JSON object per line ("\n"-terminated, no newline inside a message).
// Every message is an envelope {"t": TYPE, ...}:
//   client -> server
//     {"t":"login","user":USER,"pass":PASSWORD,"zone":ZONE}   PASSWORD exactly as given to LoginRequest
//     {"t":"logout"}
//     {"t":"ext","cmd":CMD,"params":SFSOBJECT}
//     {"t":"ping"}                                              (only while the lag monitor is on)
//   server -> client
//     {"t":"login","user":USER[,"params":SFSOBJECT]}            -> LOGIN {user: User, data: SFSObject}
//     {"t":"loginError","msg":TEXT[,"code":INT]}                -> LOGIN_ERROR {errorMessage, errorCode (short)}
//     {"t":"logout"}                                            -> LOGOUT {}
//     {"t":"ext","cmd":CMD,"params":SFSOBJECT}                  -> EXTENSION_RESPONSE {cmd, params: SFSObject}
//     {"t":"pong"}                                              -> PING_PONG {lagValue: int ms}
//   Unknown envelope types are ignored by the client. Closing the socket = CONNECTION_LOST.
// SFSOBJECT: {"key":[TAG,VALUE], ...}, each value type-tagged:
//   ["n"] null, ["b",true], ["i",5] int, ["l",5] long, ["f",1.5] float, ["d",1.5] double, ["s","x"] string,
//   ["ia",[1,2]] int[], ["sa",["x"]] string[], ["o",SFSOBJECT], ["a",[[TAG,VALUE],...]] SFSArray,
//   ["c",SFSOBJECT] a PutClass value in its class form: {"$C":["s","Full.Type.Name"], "field":[TAG,VALUE], ...}
//   (nested classes are ["o",{"$C":...}], lists/arrays ["a",...], dictionaries ["o",{"$K":["a",keys],"$V":["a",values]}];
//   see DefaultSFSDataSerializer). Non-finite floats/doubles are written as strings ("NaN", "Infinity", "-Infinity").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Protocol
{
	public class WireMessage
	{
		public string Type;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public ISFSObject Params;

		public string Get(string key) { Fields.TryGetValue(key, out var v); return v; }
		public int GetInt(string key) { int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v); return v; }
	}

	public static class WireCodec
	{
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string EXT = "ext";
		public const string PING = "ping";
		public const string PONG = "pong";

		public static string Encode(ISFSObject obj)
		{
			return Write(w => WriteObject(w, obj));
		}

		public static ISFSObject Decode(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return ReadObject(doc.RootElement);
		}

		// One envelope line (without the trailing "\n"). keyValues: name, value, name, value...; values are
		// strings, numbers or bools. parameters (may be null) goes under "params".
		public static string Envelope(string type, ISFSObject parameters, params object[] keyValues)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("t", type);
				for (int i = 0; i + 1 < keyValues.Length; i += 2)
				{
					string k = (string)keyValues[i];
					switch (keyValues[i + 1])
					{
						case null: w.WriteNull(k); break;
						case bool b: w.WriteBoolean(k, b); break;
						case string s: w.WriteString(k, s); break;
						case int or short or long or byte: w.WriteNumber(k, Convert.ToInt64(keyValues[i + 1])); break;
						default: w.WriteString(k, Convert.ToString(keyValues[i + 1], CultureInfo.InvariantCulture)); break;
					}
				}
				if (parameters != null)
				{
					w.WritePropertyName("params");
					WriteObject(w, parameters);
				}
				w.WriteEndObject();
			});
		}

		public static WireMessage Parse(string line)
		{
			WireMessage m = new WireMessage();
			using (JsonDocument doc = JsonDocument.Parse(line))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					if (p.Name == "t") m.Type = p.Value.GetString();
					else if (p.Name == "params" && p.Value.ValueKind == JsonValueKind.Object) m.Params = ReadObject(p.Value);
					else if (p.Value.ValueKind == JsonValueKind.String) m.Fields[p.Name] = p.Value.GetString();
					else if (p.Value.ValueKind != JsonValueKind.Null) m.Fields[p.Name] = p.Value.GetRawText();
				}
			return m;
		}

		private static string Write(Action<Utf8JsonWriter> body)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) body(w);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		private static void WriteObject(Utf8JsonWriter w, ISFSObject obj)
		{
			w.WriteStartObject();
			foreach (string key in obj.GetKeys())
			{
				w.WritePropertyName(key);
				WriteValue(w, obj.GetData(key));
			}
			w.WriteEndObject();
		}

		private static void WriteArray(Utf8JsonWriter w, ISFSArray arr)
		{
			w.WriteStartArray();
			for (int i = 0; i < arr.Size(); i++) WriteValue(w, arr.GetWrappedElementAt(i));
			w.WriteEndArray();
		}

		private static void WriteValue(Utf8JsonWriter w, SFSDataWrapper v)
		{
			w.WriteStartArray();
			object d = v == null ? null : v.Data;
			if (d == null) { w.WriteStringValue("n"); w.WriteEndArray(); return; }
			switch (v.Type)
			{
				case SFSDataType.BOOL: w.WriteStringValue("b"); w.WriteBooleanValue((bool)d); break;
				case SFSDataType.INT: w.WriteStringValue("i"); w.WriteNumberValue(Convert.ToInt32(d)); break;
				case SFSDataType.LONG: w.WriteStringValue("l"); w.WriteNumberValue(Convert.ToInt64(d)); break;
				case SFSDataType.FLOAT:
				{
					float f = Convert.ToSingle(d);
					w.WriteStringValue("f");
					if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
					break;
				}
				case SFSDataType.DOUBLE:
				{
					double f = Convert.ToDouble(d);
					w.WriteStringValue("d");
					if (double.IsFinite(f)) w.WriteNumberValue(f); else w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
					break;
				}
				case SFSDataType.UTF_STRING: w.WriteStringValue("s"); w.WriteStringValue((string)d); break;
				case SFSDataType.INT_ARRAY:
					w.WriteStringValue("ia"); w.WriteStartArray();
					foreach (int i in (int[])d) w.WriteNumberValue(i);
					w.WriteEndArray(); break;
				case SFSDataType.UTF_STRING_ARRAY:
					w.WriteStringValue("sa"); w.WriteStartArray();
					foreach (string s in (string[])d) w.WriteStringValue(s);
					w.WriteEndArray(); break;
				case SFSDataType.SFS_OBJECT: w.WriteStringValue("o"); WriteObject(w, (ISFSObject)d); break;
				case SFSDataType.SFS_ARRAY: w.WriteStringValue("a"); WriteArray(w, (ISFSArray)d); break;
				case SFSDataType.CLASS:
					w.WriteStringValue("c");
					WriteObject(w, d as ISFSObject ?? DefaultSFSDataSerializer.Instance.ObjectToSFSObject(d));
					break;
				default: w.WriteStringValue("n"); break;
			}
			w.WriteEndArray();
		}

		private static SFSObject ReadObject(JsonElement e)
		{
			SFSObject obj = new SFSObject();
			foreach (JsonProperty p in e.EnumerateObject()) obj.Put(p.Name, ReadValue(p.Value));
			return obj;
		}

		private static SFSDataWrapper ReadValue(JsonElement e)
		{
			string tag = e[0].GetString();
			JsonElement v = e.GetArrayLength() > 1 ? e[1] : default(JsonElement);
			switch (tag)
			{
				case "b": return new SFSDataWrapper(SFSDataType.BOOL, v.GetBoolean());
				case "i": return new SFSDataWrapper(SFSDataType.INT, v.GetInt32());
				case "l": return new SFSDataWrapper(SFSDataType.LONG, v.GetInt64());
				case "f": return new SFSDataWrapper(SFSDataType.FLOAT, v.ValueKind == JsonValueKind.String ? float.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetSingle());
				case "d": return new SFSDataWrapper(SFSDataType.DOUBLE, v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble());
				case "s": return new SFSDataWrapper(SFSDataType.UTF_STRING, v.GetString());
				case "ia":
				{
					int[] a = new int[v.GetArrayLength()];
					for (int i = 0; i < a.Length; i++) a[i] = v[i].GetInt32();
					return new SFSDataWrapper(SFSDataType.INT_ARRAY, a);
				}
				case "sa":
				{
					string[] a = new string[v.GetArrayLength()];
					for (int i = 0; i < a.Length; i++) a[i] = v[i].GetString();
					return new SFSDataWrapper(SFSDataType.UTF_STRING_ARRAY, a);
				}
				case "o": return new SFSDataWrapper(SFSDataType.SFS_OBJECT, ReadObject(v));
				case "a":
				{
					SFSArray arr = new SFSArray();
					foreach (JsonElement item in v.EnumerateArray()) arr.Add(ReadValue(item));
					return new SFSDataWrapper(SFSDataType.SFS_ARRAY, arr);
				}
				case "c": return new SFSDataWrapper(SFSDataType.CLASS, ReadObject(v));
				default: return new SFSDataWrapper(SFSDataType.NULL, null);
			}
		}
	}
}
