// Stand-in for SimpleJSON: the JSON text reader behind JSON.Parse.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    internal class JSONParser
    {
        readonly string s;
        int pos;

        JSONParser(string s)
        {
            this.s = s;
        }

        // Blank text gives an empty (missing) node; malformed text throws FormatException.
        internal static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return new JSONNode(JSONNode.Kind.Missing);
            }
            JSONParser p = new JSONParser(aJSON);
            p.SkipSpace();
            if (p.pos < p.s.Length && p.s[p.pos] == '\uFEFF')
            {
                p.pos++;
            }
            JSONNode node = p.ReadValue();
            p.SkipSpace();
            if (p.pos < p.s.Length)
            {
                throw p.Error("unexpected text after the value");
            }
            return node;
        }

        FormatException Error(string what)
        {
            return new FormatException("JSON parse error at " + pos + ": " + what);
        }

        void SkipSpace()
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
        }

        char Peek()
        {
            SkipSpace();
            if (pos >= s.Length)
            {
                throw Error("unexpected end of text");
            }
            return s[pos];
        }

        JSONNode ReadValue()
        {
            char c = Peek();
            if (c == '{')
            {
                return ReadObject();
            }
            if (c == '[')
            {
                return ReadArray();
            }
            if (c == '"')
            {
                return new JSONNode(JSONNode.Kind.String, ReadString());
            }
            if (c == '-' || char.IsDigit(c))
            {
                return ReadNumber();
            }
            if (Word("true"))
            {
                return new JSONNode(JSONNode.Kind.Bool, "true");
            }
            if (Word("false"))
            {
                return new JSONNode(JSONNode.Kind.Bool, "false");
            }
            if (Word("null"))
            {
                return new JSONNode(JSONNode.Kind.Null);
            }
            // Any other bare word throws here, unlike SimpleJSON, whose reader keeps an unquoted
            // token that is not true, false, null or a number as a string.
            throw Error("unexpected character '" + c + "'");
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, pos, w, 0, w.Length) == 0)
            {
                pos += w.Length;
                return true;
            }
            return false;
        }

        JSONNode ReadObject()
        {
            JSONNode node = new JSONNode(JSONNode.Kind.Object);
            pos++;
            while (Peek() != '}')
            {
                if (Peek() != '"')
                {
                    throw Error("expected a key");
                }
                string key = ReadString();
                if (Peek() != ':')
                {
                    throw Error("expected ':'");
                }
                pos++;
                JSONNode value = ReadValue();
                int index = node.keys.IndexOf(key);
                if (index >= 0)
                {
                    node.items[index] = value;
                }
                else
                {
                    node.keys.Add(key);
                    node.items.Add(value);
                }
                if (Peek() == ',')
                {
                    pos++;
                }
                else if (Peek() != '}')
                {
                    throw Error("expected ',' or '}'");
                }
            }
            pos++;
            return node;
        }

        JSONNode ReadArray()
        {
            JSONNode node = new JSONNode(JSONNode.Kind.Array);
            pos++;
            while (Peek() != ']')
            {
                node.items.Add(ReadValue());
                if (Peek() == ',')
                {
                    pos++;
                }
                else if (Peek() != ']')
                {
                    throw Error("expected ',' or ']'");
                }
            }
            pos++;
            return node;
        }

        JSONNode ReadNumber()
        {
            int start = pos;
            while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
            {
                pos++;
            }
            string number = s.Substring(start, pos - start);
            double d;
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                // A run of number characters that does not parse throws, where SimpleJSON would
                // keep the token as a string instead.
                throw Error("bad number '" + number + "'");
            }
            return new JSONNode(JSONNode.Kind.Number, number);
        }

        string ReadString()
        {
            StringBuilder sb = new StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= s.Length)
                {
                    throw Error("unterminated string");
                }
                char c = s[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= s.Length)
                {
                    throw Error("unterminated string");
                }
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length)
                        {
                            throw Error("bad \\u escape");
                        }
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
