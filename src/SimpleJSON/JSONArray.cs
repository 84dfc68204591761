/*
 * Ordered JSON array node for SimpleJSON. Its children live in one list, can be read by index or
 * enumeration, and are written as compact text, indented text or binary. String keys are ignored,
 * so keyed reads and writes act on the array as a whole.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
		
        private List<JSONNode> m_List = new List<JSONNode>();
		
        public JSONArray()
        {
        }
		
        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range reads return a JSONLazyCreator tied to this array instead of
                // throwing; the read itself does not change the array.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Out-of-range writes append: on a 2-element array, setting index 5 adds the value
                // at index 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }
		
        public override JSONNode this[string aKey]
        {
            get
            {
                return new JSONLazyCreator(this);
            }
            set
            {
                m_List.Add(value);
            }
        }
		
        public override int Count
        {
            get { return m_List.Count; }
        }
		
        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }
		
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }
		
        /// <summary>
        /// Returns the argument whether or not it was in the list.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }
		
        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public new IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }
		
        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // "[ " is 2 characters long, so a separator goes only before the second and later
                // items: items 1 and 2 give "[ 1, 2 ]".
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }
		
        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }
		
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Layout is one tag byte, then the item count as a 4-byte int, then each child's own
            // serialization in order.
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
}
