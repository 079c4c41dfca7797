// Stand-in for the SmartFoxServer 2X client API: ISFSObject/SFSObject and ISFSArray/SFSArray key-value containers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        string[] GetKeys();
        object GetClass(string key);
        bool GetBool(string key);
        bool[] GetBoolArray(string key);
        byte GetByte(string key);
        int GetInt(string key);
        int[] GetIntArray(string key);
        float GetFloat(string key);
        double[] GetDoubleArray(string key);
        string GetUtfString(string key);
        string[] GetUtfStringArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        void PutBool(string key, bool value);
        void PutBoolArray(string key, bool[] value);
        void PutByte(string key, byte value);
        void PutInt(string key, int value);
        void PutIntArray(string key, int[] value);
        void PutFloat(string key, float value);
        void PutUtfString(string key, string value);
        void PutUtfStringArray(string key, string[] value);
        void PutSFSObject(string key, ISFSObject value);
        void PutSFSArray(string key, ISFSArray value);
    }

    public interface ISFSArray
    {
        int Size();
        void AddSFSObject(ISFSObject value);
        ISFSObject GetSFSObject(int index);
    }

    /// <summary>
    /// Values keep their own types, so GetClass(key).GetType() tells what was put (int, int[], SFSObject...).
    /// A getter for a missing key answers the type's default; a getter of another type throws InvalidCastException.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public string[] GetKeys() { return data.Keys.ToArray(); }
        public object GetClass(string key) { object v; return data.TryGetValue(key, out v) ? v : null; }

        private T Get<T>(string key)
        {
            object v;
            if (!data.TryGetValue(key, out v) || v == null)
            {
                return default(T);
            }
            return (T)v;
        }

        public bool GetBool(string key) { return Get<bool>(key); }
        public bool[] GetBoolArray(string key) { return Get<bool[]>(key); }
        public byte GetByte(string key) { return Get<byte>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public double[] GetDoubleArray(string key) { return Get<double[]>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

        public void PutBool(string key, bool value) { data[key] = value; }
        public void PutBoolArray(string key, bool[] value) { data[key] = value; }
        public void PutByte(string key, byte value) { data[key] = value; }
        public void PutInt(string key, int value) { data[key] = value; }
        public void PutIntArray(string key, int[] value) { data[key] = value; }
        public void PutFloat(string key, float value) { data[key] = value; }
        public void PutUtfString(string key, string value) { data[key] = value; }
        public void PutUtfStringArray(string key, string[] value) { data[key] = value; }
        public void PutSFSObject(string key, ISFSObject value) { data[key] = value; }
        public void PutSFSArray(string key, ISFSArray value) { data[key] = value; }

        /// <summary>
        /// What the other end receives: the real client serializes on the wire, so nothing is shared.
        /// </summary>
        internal SFSObject Copy()
        {
            SFSObject copy = new SFSObject();
            foreach (KeyValuePair<string, object> pair in data)
            {
                copy.data[pair.Key] = CopyValue(pair.Value);
            }
            return copy;
        }

        /// <summary>
        /// SFSObject and SFSArray values are copied in depth. Any other array is copied through
        /// Clone, which is shallow, but the bool, int, float, double and string arrays these
        /// containers take share nothing that can change. Other values are returned as they are.
        /// </summary>
        internal static object CopyValue(object value)
        {
            if (value is SFSObject)
            {
                return ((SFSObject)value).Copy();
            }
            if (value is SFSArray)
            {
                return ((SFSArray)value).Copy();
            }
            if (value is System.Array)
            {
                return ((System.Array)value).Clone();
            }
            return value;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, object> pair in data)
            {
                if (sb.Length > 1)
                {
                    sb.Append(", ");
                }
                object v = pair.Value;
                string text = v is IEnumerable && !(v is string) ? "[" + string.Join(", ", ((IEnumerable)v).Cast<object>()) + "]" : (v == null ? "null" : v.ToString());
                sb.Append(pair.Key).Append(": ").Append(text);
            }
            return sb.Append("}").ToString();
        }
    }

    public class SFSArray : ISFSArray, IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public int Size() { return items.Count; }
        public void AddSFSObject(ISFSObject value) { items.Add(value); }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)items[index]; }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        internal SFSArray Copy()
        {
            SFSArray copy = new SFSArray();
            foreach (object item in items)
            {
                copy.items.Add(SFSObject.CopyValue(item));
            }
            return copy;
        }

        public override string ToString()
        {
            return "[" + string.Join(", ", items) + "]";
        }
    }
}
