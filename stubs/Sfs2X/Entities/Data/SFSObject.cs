// Stand-in for the SmartFox 2X client API: SFSObject, a string-keyed map of typed values.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// The SmartFox 2X ISFSObject also declares getters and putters for short, byte, byte arrays
	/// and other typed arrays. This stub's interface stops at the members listed here.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		bool IsNull(string key);
		int Size();
		SFSDataWrapper GetData(string key);
		void Put(string key, SFSDataWrapper val);
		void RemoveElement(string key);
		bool GetBool(string key);
		int GetInt(string key);
		long GetLong(string key);
		float GetFloat(string key);
		double GetDouble(string key);
		string GetUtfString(string key);
		int[] GetIntArray(string key);
		string[] GetUtfStringArray(string key);
		ISFSObject GetSFSObject(string key);
		ISFSArray GetSFSArray(string key);
		object GetClass(string key);
		void PutNull(string key);
		void PutBool(string key, bool val);
		void PutInt(string key, int val);
		void PutLong(string key, long val);
		void PutFloat(string key, float val);
		void PutDouble(string key, double val);
		void PutUtfString(string key, string val);
		void PutIntArray(string key, int[] val);
		void PutUtfStringArray(string key, string[] val);
		void PutSFSObject(string key, ISFSObject val);
		void PutSFSArray(string key, ISFSArray val);
		void PutClass(string key, object val);
	}

	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

		public static SFSObject NewInstance() { return new SFSObject(); }

		public bool ContainsKey(string key) { return data.ContainsKey(key); }
		public string[] GetKeys() { return data.Keys.ToArray(); }
		public bool IsNull(string key) { return !data.TryGetValue(key, out var w) || w.Data == null; }
		public int Size() { return data.Count; }
		public SFSDataWrapper GetData(string key) { data.TryGetValue(key, out var w); return w; }
		public void Put(string key, SFSDataWrapper val) { data[key] = val ?? SFSDataWrapper.Null; }
		public void RemoveElement(string key) { data.Remove(key); }

		private SFSDataWrapper W(string key) { return data.TryGetValue(key, out var w) ? w : SFSDataWrapper.Null; }

		public bool GetBool(string key) { return W(key).Num<bool>(); }
		public int GetInt(string key) { return W(key).Num<int>(); }
		public long GetLong(string key) { return W(key).Num<long>(); }
		public float GetFloat(string key) { return W(key).Num<float>(); }
		public double GetDouble(string key) { return W(key).Num<double>(); }
		public string GetUtfString(string key) { return W(key).Data as string; }
		public int[] GetIntArray(string key) { return W(key).Data as int[]; }
		public string[] GetUtfStringArray(string key) { return W(key).Data as string[]; }
		public ISFSObject GetSFSObject(string key) { return W(key).Data as ISFSObject; }
		public ISFSArray GetSFSArray(string key) { return W(key).Data as ISFSArray; }
		public object GetClass(string key) { return DefaultSFSDataSerializer.Instance.Unwrap(W(key)); }

		public void PutNull(string key) { data[key] = SFSDataWrapper.Null; }
		public void PutBool(string key, bool val) { data[key] = new SFSDataWrapper(SFSDataType.BOOL, val); }
		public void PutInt(string key, int val) { data[key] = new SFSDataWrapper(SFSDataType.INT, val); }
		public void PutLong(string key, long val) { data[key] = new SFSDataWrapper(SFSDataType.LONG, val); }
		public void PutFloat(string key, float val) { data[key] = new SFSDataWrapper(SFSDataType.FLOAT, val); }
		public void PutDouble(string key, double val) { data[key] = new SFSDataWrapper(SFSDataType.DOUBLE, val); }
		public void PutUtfString(string key, string val) { data[key] = Wrap(SFSDataType.UTF_STRING, val); }
		public void PutIntArray(string key, int[] val) { data[key] = Wrap(SFSDataType.INT_ARRAY, val); }
		public void PutUtfStringArray(string key, string[] val) { data[key] = Wrap(SFSDataType.UTF_STRING_ARRAY, val); }
		public void PutSFSObject(string key, ISFSObject val) { data[key] = Wrap(SFSDataType.SFS_OBJECT, val); }
		public void PutSFSArray(string key, ISFSArray val) { data[key] = Wrap(SFSDataType.SFS_ARRAY, val); }
		public void PutClass(string key, object val) { data[key] = Wrap(SFSDataType.CLASS, val); }

		internal static SFSDataWrapper Wrap(SFSDataType type, object val)
		{
			return val == null ? SFSDataWrapper.Null : new SFSDataWrapper(type, val);
		}

		/// <summary>
		/// Here ToString returns this stub's own wire JSON. The SmartFox 2X SFSObject also has
		/// ToJson and GetDump, which this stub does not have.
		/// </summary>
		public override string ToString() { return Sfs2X.Protocol.WireCodec.Encode(this); }
	}
}
