// Stand-in for SimpleJSON: a JSON node read by key or index, and written back as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal enum Kind { Missing, Null, String, Number, Bool, Array, Object }

        internal Kind kind;
        internal string text;
        internal List<JSONNode> items;
        internal List<string> keys;

        internal JSONNode(Kind kind, string text = null)
        {
            this.kind = kind;
            this.text = text;
            if (kind == Kind.Array || kind == Kind.Object)
            {
                items = new List<JSONNode>();
            }
            if (kind == Kind.Object)
            {
                keys = new List<string>();
            }
        }

        public static JSONNode Parse(string aJSON)
        {
            return JSONParser.Parse(aJSON);
        }

        // A missing key or index gives a node that reads as empty and equals null.
        public JSONNode this[int aIndex]
        {
            // Only a getter, unlike SimpleJSON, whose indexers can also be assigned to add or
            // replace items and keys.
            get
            {
                if (items == null || aIndex < 0 || aIndex >= items.Count)
                {
                    return new JSONNode(Kind.Missing);
                }
                return items[aIndex];
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                int index = keys == null ? -1 : keys.IndexOf(aKey);
                return index < 0 ? new JSONNode(Kind.Missing) : items[index];
            }
        }

        public int Count
        {
            get { return items == null ? 0 : items.Count; }
        }

        public ICollection<string> Keys
        {
            get { return keys == null ? new List<string>() : new List<string>(keys); }
        }

        public bool IsKeyExists(string aKey)
        {
            return keys != null && keys.Contains(aKey);
        }

        public string Value
        {
            get
            {
                switch (kind)
                {
                    case Kind.String:
                    case Kind.Number:
                    case Kind.Bool:
                        return text;
                    case Kind.Null:
                        return "null";
                    default:
                        return string.Empty;
                }
            }
        }

        public int AsInt
        {
            get
            {
                int i;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    return i;
                }
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return (int)d;
                }
                return 0;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if (d is null || d.kind == Kind.Missing || d.kind == Kind.Null)
            {
                return null;
            }
            return d.Value;
        }

        /// <summary>
        /// Only a missing node compares equal to null here, while a parsed JSON null (Kind.Null)
        /// does not, unlike SimpleJSON, where a null node also equals null. The string conversion
        /// still gives null for both.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null)
            {
                return a is null || a.kind == Kind.Missing;
            }
            if (a is null)
            {
                return b is JSONNode n && n.kind == Kind.Missing;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        void Write(StringBuilder sb)
        {
            switch (kind)
            {
                case Kind.Missing:
                    break;
                case Kind.Null:
                    sb.Append("null");
                    break;
                case Kind.String:
                    WriteString(sb, text);
                    break;
                case Kind.Number:
                case Kind.Bool:
                    sb.Append(text);
                    break;
                case Kind.Array:
                    sb.Append('[');
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        items[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case Kind.Object:
                    sb.Append('{');
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        WriteString(sb, keys[i]);
                        sb.Append(':');
                        items[i].Write(sb);
                    }
                    sb.Append('}');
                    break;
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONParser.Parse(aJSON);
        }
    }
}
