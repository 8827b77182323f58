using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
	#region JSONArray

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
				// Reading past the end returns a lazy placeholder node instead of throwing.
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set
			{
				// Writing out of range appends rather than throwing, so a negative index adds to
				// the end.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey]
		{
			// Arrays have no keys, so a string read gives null and a string write appends.
			get	{
				return null;
			}
			set	{
				m_List.Add(value);
			}
		}

		public override int Count
		{
			get {
				return m_List.Count;
			}
		}

        #region ステート操作
        public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		public override JSONNode Remove(int aIndex)
		{
            if (aIndex < 0 || aIndex >= m_List.Count)
            {
                return null;
            }
            JSONNode tmp = m_List [aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

		public override JSONNode Remove(JSONNode aNode)
		{
			// The given node is returned even when it wasn't in the list.
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}
		public IEnumerator GetEnumerator() {
			foreach(JSONNode N in m_List)
				yield return N;
		}
        #endregion

        public override string ToString()
        {
			string tmp = "[ ";
			foreach (JSONNode N in m_List)
			{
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
				// The opening "[ " is 2 characters long, so the comma test uses 3 to skip the
				// first element and separate the later ones.
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += N.ToString(aPrefix+"   ");
			}
			tmp += "\n" + aPrefix + "]";
            return tmp;
        }

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write ((int)JSONBinaryTag.Array);
			aWriter.Write (m_List.Count);
			for (int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	}
	#endregion JSONArray
}
