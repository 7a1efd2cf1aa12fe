// Stand-in for the SmartFox 2X client API: typed value holder used by SFSObject and SFSArray.
using System;

namespace Sfs2X.Entities.Data
{
	public enum SFSDataType
	{
		NULL, BOOL, INT, LONG, FLOAT, DOUBLE, UTF_STRING, INT_ARRAY, UTF_STRING_ARRAY, SFS_ARRAY, SFS_OBJECT, CLASS
	}

	// CLASS data is either the object itself (after PutClass) or its SFSObject form (after decoding); see DefaultSFSDataSerializer.
	public class SFSDataWrapper
	{
		public SFSDataWrapper(SFSDataType type, object data) { Type = type; Data = data; }
		public SFSDataType Type { get; private set; }
		public object Data { get; internal set; }

		internal static SFSDataWrapper Null = new SFSDataWrapper(SFSDataType.NULL, null);

		internal T Num<T>() where T : struct
		{
			if (Data == null) return default(T);
			if (Data is T t) return t;
			return (T)Convert.ChangeType(Data, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
