// Stand-in for the SmartFox 2X client API (Sfs2X.Entities.Data): SFSObject and SFSArray, the typed
// key/value and list containers of every message. Values keep the type they were put with; a Get
// converts numbers, and a missing key gives the type's default (null for strings, objects, arrays).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    public enum SFSDataType
    {
        NULL, BOOL, BYTE, SHORT, INT, LONG, FLOAT, DOUBLE, UTF_STRING, BOOL_ARRAY, BYTE_ARRAY, SHORT_ARRAY,
        INT_ARRAY, LONG_ARRAY, FLOAT_ARRAY, DOUBLE_ARRAY, UTF_STRING_ARRAY, SFS_ARRAY, SFS_OBJECT, CLASS, TEXT
    }

    public class SFSDataWrapper
    {
        public SFSDataWrapper(int type, object data) { Type = type; Data = data; }
        public SFSDataWrapper(SFSDataType type, object data) : this((int)type, data) { }
        public int Type { get; }
        public object Data { get; }
    }

    internal static class SFSData
    {
        public static T As<T>(object v)
        {
            if (v == null) return (T)v; // a missing value type throws, as the real client's unboxing does
            if (v is T t) return t;
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        public static object Plain(object v)
        {
            if (v is SFSObject o) return o.Keys.ToDictionary(k => k, k => Plain(o.GetData(k).Data));
            if (v is SFSArray a) return Enumerable.Range(0, a.Size()).Select(i => Plain(a.GetElementAt(i))).ToList();
            return v;
        }

        public static string Json(object v) =>
            JsonSerializer.Serialize(Plain(v), new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
    }

    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool IsNull(string key);
        int Size();
        void RemoveElement(string key);
        SFSDataWrapper GetData(string key);
        string ToJson();
        void PutBool(string key, bool val);
        void PutShort(string key, short val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutDouble(string key, double val);
        void PutUtfString(string key, string val);
        void PutLongArray(string key, long[] val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);
        bool GetBool(string key);
        short GetShort(string key);
        int GetInt(string key);
        long GetLong(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        long[] GetLongArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
    }

    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        internal IEnumerable<string> Keys => data.Keys;
        private void Put(string key, SFSDataType type, object val) { data[key] = new SFSDataWrapper(type, val); }
        private object Get(string key) { return data.TryGetValue(key, out SFSDataWrapper w) ? w.Data : null; }

        public bool ContainsKey(string key) => data.ContainsKey(key);
        public bool IsNull(string key) => Get(key) == null;
        public int Size() => data.Count;
        public void RemoveElement(string key) { data.Remove(key); }
        public SFSDataWrapper GetData(string key) => data.TryGetValue(key, out SFSDataWrapper w) ? w : null;
        public string ToJson() => SFSData.Json(this);
        public override string ToString() => ToJson();

        public void PutBool(string key, bool val) => Put(key, SFSDataType.BOOL, val);
        public void PutShort(string key, short val) => Put(key, SFSDataType.SHORT, val);
        public void PutInt(string key, int val) => Put(key, SFSDataType.INT, val);
        public void PutLong(string key, long val) => Put(key, SFSDataType.LONG, val);
        public void PutDouble(string key, double val) => Put(key, SFSDataType.DOUBLE, val);
        public void PutUtfString(string key, string val) => Put(key, SFSDataType.UTF_STRING, val);
        public void PutLongArray(string key, long[] val) => Put(key, SFSDataType.LONG_ARRAY, val);
        public void PutSFSArray(string key, ISFSArray val) => Put(key, SFSDataType.SFS_ARRAY, val);
        public void PutSFSObject(string key, ISFSObject val) => Put(key, SFSDataType.SFS_OBJECT, val);

        public bool GetBool(string key) => SFSData.As<bool>(Get(key));
        public short GetShort(string key) => SFSData.As<short>(Get(key));
        public int GetInt(string key) => SFSData.As<int>(Get(key));
        public long GetLong(string key) => SFSData.As<long>(Get(key));
        public double GetDouble(string key) => SFSData.As<double>(Get(key));
        public string GetUtfString(string key) => (string)Get(key);
        public long[] GetLongArray(string key) => (long[])Get(key);
        public ISFSArray GetSFSArray(string key) => (ISFSArray)Get(key);
        public ISFSObject GetSFSObject(string key) => (ISFSObject)Get(key);
    }

    /// <summary>foreach goes over the plain values (as GetElementAt gives them).</summary>
    public interface ISFSArray : IEnumerable
    {
        int Size();
        bool Contains(object obj);
        object GetElementAt(int index);
        SFSDataWrapper GetWrappedElementAt(int index);
        string ToJson();
        void AddInt(int val);
        void AddLong(long val);
        void AddUtfString(string val);
        void AddSFSObject(ISFSObject val);
        bool GetBool(int index);
        short GetShort(int index);
        int GetInt(int index);
        long GetLong(int index);
        double GetDouble(int index);
        string GetUtfString(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);
    }

    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        private void Add(SFSDataType type, object val) { data.Add(new SFSDataWrapper(type, val)); }

        public IEnumerator GetEnumerator() => data.Select(w => w.Data).GetEnumerator();
        public int Size() => data.Count;
        public bool Contains(object obj) => data.Any(w => Equals(w.Data, obj));
        public object GetElementAt(int index) => data[index].Data;
        public SFSDataWrapper GetWrappedElementAt(int index) => data[index];
        public string ToJson() => SFSData.Json(this);
        public override string ToString() => ToJson();

        public void AddInt(int val) => Add(SFSDataType.INT, val);
        public void AddLong(long val) => Add(SFSDataType.LONG, val);
        public void AddUtfString(string val) => Add(SFSDataType.UTF_STRING, val);
        public void AddSFSObject(ISFSObject val) => Add(SFSDataType.SFS_OBJECT, val);

        public bool GetBool(int index) => SFSData.As<bool>(data[index].Data);
        public short GetShort(int index) => SFSData.As<short>(data[index].Data);
        public int GetInt(int index) => SFSData.As<int>(data[index].Data);
        public long GetLong(int index) => SFSData.As<long>(data[index].Data);
        public double GetDouble(int index) => SFSData.As<double>(data[index].Data);
        public string GetUtfString(int index) => (string)data[index].Data;
        public ISFSArray GetSFSArray(int index) => (ISFSArray)data[index].Data;
        public ISFSObject GetSFSObject(int index) => (ISFSObject)data[index].Data;
    }
}
