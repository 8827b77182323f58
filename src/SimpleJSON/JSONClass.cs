/*
 * Holds a JSON object as a string-keyed dictionary of child nodes behind JSONNode's shared
 * interface. Entries can be read and written by key or by position, added, removed in three ways
 * and enumerated. The object can be written out as compact text, indented text or binary.
 * Positional access follows the dictionary's enumeration order, so an index only stays meaningful
 * while entries are not added or removed. Each child writes itself through its own ToString or
 * Serialize, so output recurses down the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SimpleJSON
{
	public class JSONClass : JSONNode, System.Collections.IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		
		#region Properties

		/// <summary>
		/// A missing key reads as null rather than throwing. Assigning replaces an existing entry
		/// or adds a new one.
		/// </summary>
		public override JSONNode this[string aKey]
		{
			get {
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return null;
			}
			set {
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		public override JSONNode this[int aIndex] 
		{
			get {
				if (aIndex<0 || aIndex >= m_Dict.Count)
					return null;
				// ElementAt walks the entries from the start, so each positional read, write or
				// removal costs time linear in the index.
				return m_Dict.ElementAt(aIndex).Value;
			}
			set {
				if (aIndex<0 || aIndex >= m_Dict.Count)
					return;
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}
		public override int Count{ get {return m_Dict.Count;}}
		#endregion
		public override void Add (string aKey, JSONNode aItem)
		{
			// A null or empty key still stores the item, under a fresh GUID string, so it is kept
			// but cannot be looked up by a chosen name.
			if (!String.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(System.Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove (string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}

		public override JSONNode Remove (int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		public override JSONNode Remove (JSONNode aNode)
		{
			try
			{
				// First throws when no entry holds this exact reference, and the catch turns that
				// into a null result.
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}
	
		public override IEnumerable<JSONNode> Childs {
			get {
				foreach(KeyValuePair<string,JSONNode> N in m_Dict)
					yield return N.Value;}
		}

		public System.Collections.IEnumerator GetEnumerator ()
		{
			foreach(KeyValuePair<string,JSONNode> N in m_Dict)
				yield return N;
		}

		#region overrides

		public override string ToString ()
		{
			string tmp = "{";
			foreach(KeyValuePair<string,JSONNode> N in m_Dict)
			{
				// Length stays 1 until the first pair is appended, so separators go only between
				// pairs, e.g. {"a":1, "b":2}.
				if (tmp.Length > 2) 
					tmp += ", ";
				tmp += "\"" + JSONNode.Escape (N.Key) +"\":" + N.Value.ToString();
			}
			tmp += "}";
			return tmp;
		}

		public override string ToString (string aPrefix)
		{
			string tmp = "{ ";
			foreach(KeyValuePair<string,JSONNode> N in m_Dict)
			{
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += "\"" + JSONNode.Escape (N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ") ;
			}
			tmp += "\n" + aPrefix + "}";
			return tmp;
		}

		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			// Layout is the Class tag byte, the entry count as an int, then each key as a
			// length-prefixed string followed by that child's own serialized form.
			foreach(string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}

		#endregion
	}
}
