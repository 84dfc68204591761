// Stands in for the rest of the SimpleJSON library beside src/SimpleJSON/JSONArray.cs: the base node, its parser,
// the lazy node a missing key reads as, and the binary tags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } set { } }
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem) { Add("", aItem); }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        // "true"/"false", or a number other than zero; anything else (a missing key too) is false.
        public virtual bool AsBool {
            get {
                bool b;
                double d;
                if (bool.TryParse(Value, out b))
                    return b;
                // SimpleJSON counts any other non-empty text as true, so "0" or "abc" read as true
                // there but as false here.
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
            }
        }

        // A missing key (a lazy creator) equals null.
        private static bool IsNull(object o) { return o is null || o is JSONLazyCreator; }
        public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b) || IsNull(a) && IsNull(b); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s) {
                switch (c) {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                    break;
                }
            }
            return sb.Append('"').ToString();
        }

        // Objects, arrays, strings, numbers, true/false and null; empty text gives null.
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = ParseValue(aJSON ?? "", ref i, true);
            SkipSpace(aJSON ?? "", ref i);
            if (i < (aJSON ?? "").Length)
                throw Fail(aJSON, i);
            return node;
        }

        private static Exception Fail(string s, int i)
        {
            return new FormatException("JSON Parse: unexpected " + (i < s.Length ? "'" + s[i] + "'" : "end") + " at " + i);
        }

        private static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        private static void Expect(string s, ref int i, char c)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length || s[i] != c)
                throw Fail(s, i);
            i++;
        }

        private static JSONNode ParseValue(string s, ref int i, bool top = false)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) {
                if (top)
                    return null;
                throw Fail(s, i);
            }
            char c = s[i];
            if (c == '{' || c == '[') {
                JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
                char end = c == '{' ? '}' : ']';
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == end) {
                    i++;
                    return node;
                }
                while (true) {
                    string key = "";
                    if (end == '}') {
                        SkipSpace(s, ref i);
                        if (i >= s.Length || s[i] != '"')
                            throw Fail(s, i);
                        key = ParseString(s, ref i);
                        Expect(s, ref i, ':');
                    }
                    node.Add(key, ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') {
                        i++;
                        continue;
                    }
                    Expect(s, ref i, end);
                    return node;
                }
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref i));
            int start = i;
            while (i < s.Length && ",:[]{}\"".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i]))
                i++;
            string token = s.Substring(start, i - start);
            double d;
            if (token == "null")
                return new JSONLazyCreator(null);
            if (token == "true" || token == "false" || token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return new JSONData(token, true);
            // An unquoted word that is not null, true, false or a number throws here. SimpleJSON's
            // lenient parser keeps such a token as a string value.
            throw Fail(s, start);
        }

        private static string ParseString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            for (i++; i < s.Length; i++) {
                char c = s[i];
                if (c == '"') {
                    i++;
                    return sb.ToString();
                }
                if (c != '\\') {
                    sb.Append(c);
                    continue;
                }
                if (++i >= s.Length)
                    break;
                switch (s[i]) {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'u':
                    if (i + 4 >= s.Length)
                        throw Fail(s, i);
                    sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
                    i += 4;
                    break;
                default: sb.Append(s[i]); break;
                }
            }
            throw Fail(s, i);
        }
    }

    // What a missing key or index (and a JSON null) reads as: equals null, its Value is "", AsBool is false.
    // Writing a key into it adds an object holding that key to the node it was read from.
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Node is null)
                return;
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        /// <summary>
        /// Only key writes are overridden here. An index write into a lazy node falls to JSONNode's
        /// empty setter and is dropped, and Add(item) builds an object with a generated key.
        /// SimpleJSON builds an array in both cases.
        /// </summary>
        public override JSONNode this[string aKey] {
            set { JSONClass c = new JSONClass(); c.Add(aKey, value); Set(c); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONClass c = new JSONClass();
            c.Add(aKey, aItem);
            Set(c);
        }

        public override string ToString()
        {
            // SimpleJSON's lazy node prints as an empty string, not as "null".
            return "null";
        }
    }
}
