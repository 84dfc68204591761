// Stands in for SimpleJSON's object node (JSONClass) and value node (JSONData).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey] {
            get {
                JSONNode node;
                return aKey != null && m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { Add(aKey, value); }
        }

        // An empty key gets a fresh unique one.
        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem;
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", m_Dict.Select(kv => Escape(kv.Key) + ":" + kv.Value.ToString())) + "}";
        }

        public override string ToString(string aPrefix)
        {
            string inner = aPrefix + "   ";
            return "{" + string.Join(",", m_Dict.Select(kv => "\n" + inner + Escape(kv.Key) + " : " + kv.Value.ToString(inner))) + "\n" + aPrefix + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict) {
                aWriter.Write(kv.Key);
                kv.Value.Serialize(aWriter);
            }
        }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Raw;   // a number or true/false: written without quotes

        public JSONData(string aData)
        {
            m_Data = aData ?? "";
        }

        internal JSONData(string aData, bool aRaw)
        {
            m_Data = aData;
            m_Raw = aRaw;
        }

        public override string Value {
            get { return m_Data; }
        }

        public override string ToString()
        {
            // Parsed numbers and true/false print without quotes here. SimpleJSON's JSONData
            // quotes every value.
            return m_Raw ? m_Data : Escape(m_Data);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Every value is written under the Value tag as a string. SimpleJSON can write numeric
            // values under their own tags.
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }
}
