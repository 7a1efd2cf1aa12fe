// Stand-in for the SmartFox 2X client API: SFSArray, an ordered list of typed values.
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// The SmartFox 2X ISFSArray also declares getters and adders for short, byte, byte arrays and
	/// other typed arrays. This stub's interface has only the members listed here.
	/// </summary>
	public interface ISFSArray
	{
		int Size();
		SFSDataWrapper GetWrappedElementAt(int index);
		void Add(SFSDataWrapper val);
		object GetElementAt(int index);
		bool IsNull(int index);
		bool GetBool(int index);
		int GetInt(int index);
		long GetLong(int index);
		float GetFloat(int index);
		double GetDouble(int index);
		string GetUtfString(int index);
		ISFSObject GetSFSObject(int index);
		ISFSArray GetSFSArray(int index);
		object GetClass(int index);
		void AddNull();
		void AddBool(bool val);
		void AddInt(int val);
		void AddLong(long val);
		void AddFloat(float val);
		void AddDouble(double val);
		void AddUtfString(string val);
		void AddSFSObject(ISFSObject val);
		void AddSFSArray(ISFSArray val);
		void AddClass(object val);
	}

	public class SFSArray : ISFSArray
	{
		private readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

		public static SFSArray NewInstance() { return new SFSArray(); }

		public int Size() { return data.Count; }
		public SFSDataWrapper GetWrappedElementAt(int index) { return data[index]; }
		public void Add(SFSDataWrapper val) { data.Add(val ?? SFSDataWrapper.Null); }
		public object GetElementAt(int index) { return data[index].Data; }
		public bool IsNull(int index) { return data[index].Data == null; }
		public bool GetBool(int index) { return data[index].Num<bool>(); }
		public int GetInt(int index) { return data[index].Num<int>(); }
		public long GetLong(int index) { return data[index].Num<long>(); }
		public float GetFloat(int index) { return data[index].Num<float>(); }
		public double GetDouble(int index) { return data[index].Num<double>(); }
		public string GetUtfString(int index) { return data[index].Data as string; }
		public ISFSObject GetSFSObject(int index) { return data[index].Data as ISFSObject; }
		public ISFSArray GetSFSArray(int index) { return data[index].Data as ISFSArray; }
		public object GetClass(int index) { return DefaultSFSDataSerializer.Instance.Unwrap(data[index]); }

		public void AddNull() { data.Add(SFSDataWrapper.Null); }
		public void AddBool(bool val) { data.Add(new SFSDataWrapper(SFSDataType.BOOL, val)); }
		public void AddInt(int val) { data.Add(new SFSDataWrapper(SFSDataType.INT, val)); }
		public void AddLong(long val) { data.Add(new SFSDataWrapper(SFSDataType.LONG, val)); }
		public void AddFloat(float val) { data.Add(new SFSDataWrapper(SFSDataType.FLOAT, val)); }
		public void AddDouble(double val) { data.Add(new SFSDataWrapper(SFSDataType.DOUBLE, val)); }
		public void AddUtfString(string val) { data.Add(SFSObject.Wrap(SFSDataType.UTF_STRING, val)); }
		public void AddSFSObject(ISFSObject val) { data.Add(SFSObject.Wrap(SFSDataType.SFS_OBJECT, val)); }
		public void AddSFSArray(ISFSArray val) { data.Add(SFSObject.Wrap(SFSDataType.SFS_ARRAY, val)); }
		public void AddClass(object val) { data.Add(SFSObject.Wrap(SFSDataType.CLASS, val)); }
	}
}
