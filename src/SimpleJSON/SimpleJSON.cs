/*
 * A small JSON tree model and parser. JSON.Parse hands text to JSONNode.Parse, a recursive-descent
 * reader that builds JSONClass objects, JSONArray lists and JSONData leaves. Numbers, true, false
 * and null are not checked or converted when parsed; they are kept as text and read later through
 * AsInt, AsFloat and AsBool. The base JSONNode answers every read with null, 0 or "" and ignores
 * writes, so subclasses override only what they support. JSONLazyCreator stands in for missing
 * array entries and compares equal to null.
 */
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
				// Reading past either end gives a JSONLazyCreator rather than throwing, and that
				// node tests equal to null.
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set
			{
				// Writing to an out-of-range index appends: setting [5] on a two-item array stores
				// the value at index 2.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey]
		{
			get	{
				// Arrays have no keys: reads give null and writes append, ignoring the key.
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
			// List.Remove uses the overridden Equals, so this removes the first entry that is the
			// same object; aNode is returned whether or not it was found.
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
				// tmp is "[ " (length 2) until the first element is added, so the separator only
				// comes before later elements, e.g. [ "a", "b" ].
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
				// After the first pass tmp already holds a newline and prefix, so the length test
				// exceeds 3 and later elements get a comma.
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
			// The tag is written as a 4-byte int, then the count, then each child in order.
			aWriter.Write ((int)JSONBinaryTag.Array);
			aWriter.Write (m_List.Count);
			for (int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	}
	#endregion JSONArray

	#region JSONNode

	/// <summary>
	/// Base of every node. The base versions do nothing: reads give null or "", writes are ignored.
	/// </summary>
	public class JSONNode
	{
		#region Properties

		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		// The As* getters parse Value; numbers use the invariant culture and give 0 when they don't parse.
		public int AsInt
		{
			get
			{
				int v;
				// Integer style rejects decimals, so "12.5" reads as 0.
				if (int.TryParse(Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v))
					return v;
				return 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float v;
				// Example: "1e3" reads as 1000, while a decimal comma such as "1,5" gives 0.
				if (float.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
					return v;
				return 0f;
			}
		}

		public bool AsBool
		{
			get
			{
				// "true"/"false" in any case; any other non-empty text counts as true.
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				return !string.IsNullOrEmpty(Value);
			}
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}
		#endregion

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public void Add(JSONNode aItem)
		{
			// Adds under an empty key; JSONArray ignores the key anyway.
			Add("", aItem);
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public override string ToString()
		{
			return "JSONNode";
		}

		public virtual string ToString(string aPrefix)
		{
			return "JSONNode";
		}

		public virtual void Serialize(System.IO.BinaryWriter aWriter)
		{
		}

		#region operators

		public static implicit operator JSONNode(string s)
		{
			// Lets a plain string be used wherever a node is expected, wrapped as a JSONData.
			return new JSONData(s);
		}

		// Reference equality, except that a lazy placeholder counts as equal to null.
		public static bool operator ==(JSONNode a, JSONNode b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(b, null))
				return a is JSONLazyCreator;
			if (ReferenceEquals(a, null))
				return b is JSONLazyCreator;
			return false;
		}

		public static bool operator !=(JSONNode a, JSONNode b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			// Matches the == operator, so List lookups treat nodes the same way.
			if (ReferenceEquals(obj, null))
				return this is JSONLazyCreator;
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			// Hashes by object identity to agree with the reference-based Equals.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		// Escapes backslash, quote and the \n \r \t \b \f control characters.
		public static string Escape(string aText)
		{
			// Characters outside the listed ones, including '/' and other control characters, are
			// copied unchanged.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(aText.Length + 8);
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		#region Parse

		/// <summary>
		/// Reads JSON text. Objects become JSONClass, arrays JSONArray, and strings and bare
		/// tokens (numbers, true, false, null) JSONData holding their text. Empty input gives null;
		/// malformed input throws.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			int pos = 0;
			SkipWhiteSpace(aJSON, ref pos);
			// Empty or whitespace-only text returns null instead of throwing.
			if (pos >= aJSON.Length)
				return null;
			JSONNode result = ParseValue(aJSON, ref pos);
			SkipWhiteSpace(aJSON, ref pos);
			// Anything left after the first value throws, e.g. "1 2" fails at position 2.
			if (pos < aJSON.Length)
				throw new Exception("JSON Parse: unexpected '" + aJSON[pos] + "' at " + pos);
			return result;
		}

		private static void SkipWhiteSpace(string aJSON, ref int pos)
		{
			while (pos < aJSON.Length && char.IsWhiteSpace(aJSON[pos]))
				pos++;
		}

		private static JSONNode ParseValue(string aJSON, ref int pos)
		{
			SkipWhiteSpace(aJSON, ref pos);
			if (pos >= aJSON.Length)
				throw new Exception("JSON Parse: unexpected end of text");
			switch (aJSON[pos])
			{
				case '{': return ParseObject(aJSON, ref pos);
				case '[': return ParseArray(aJSON, ref pos);
				case '"': return new JSONData(ParseString(aJSON, ref pos));
				// Any other first character is read as a bare token, so "tru" or "12abc" is
				// accepted as JSONData text.
				default: return new JSONData(ParseToken(aJSON, ref pos));
			}
		}

		private static JSONClass ParseObject(string aJSON, ref int pos)
		{
			JSONClass obj = new JSONClass();
			pos++; // '{'
			SkipWhiteSpace(aJSON, ref pos);
			// An empty object {} returns at once; otherwise keys must be quoted and each pair
			// followed by ',' or '}'.
			if (pos < aJSON.Length && aJSON[pos] == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipWhiteSpace(aJSON, ref pos);
				if (pos >= aJSON.Length)
					throw new Exception("JSON Parse: unclosed object");
				if (aJSON[pos] != '"')
					throw new Exception("JSON Parse: expected a quoted key at " + pos);
				string key = ParseString(aJSON, ref pos);
				SkipWhiteSpace(aJSON, ref pos);
				if (pos >= aJSON.Length || aJSON[pos] != ':')
					throw new Exception("JSON Parse: expected ':' after key \"" + key + "\"");
				pos++;
				// ParseValue skips leading whitespace itself, so space after ':' is allowed.
				obj.Add(key, ParseValue(aJSON, ref pos));
				SkipWhiteSpace(aJSON, ref pos);
				if (pos >= aJSON.Length)
					throw new Exception("JSON Parse: unclosed object");
				char c = aJSON[pos++];
				if (c == '}')
					return obj;
				if (c != ',')
					throw new Exception("JSON Parse: expected ',' or '}' at " + (pos - 1));
			}
		}

		private static JSONArray ParseArray(string aJSON, ref int pos)
		{
			JSONArray arr = new JSONArray();
			pos++; // '['
			SkipWhiteSpace(aJSON, ref pos);
			if (pos < aJSON.Length && aJSON[pos] == ']')
			{
				pos++;
				return arr;
			}
			while (true)
			{
				// A trailing comma such as [1,] fails here: ParseValue sees ']', and ParseToken
				// finds an empty token and throws.
				arr.Add(ParseValue(aJSON, ref pos));
				SkipWhiteSpace(aJSON, ref pos);
				if (pos >= aJSON.Length)
					throw new Exception("JSON Parse: unclosed array");
				char c = aJSON[pos++];
				if (c == ']')
					return arr;
				if (c != ',')
					throw new Exception("JSON Parse: expected ',' or ']' at " + (pos - 1));
			}
		}

		// Reads a quoted string starting at the opening quote and leaves pos after the closing one.
		private static string ParseString(string aJSON, ref int pos)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			pos++; // opening '"'
			while (pos < aJSON.Length)
			{
				char c = aJSON[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				// A backslash as the last character breaks out to the unclosed-string error.
				if (pos >= aJSON.Length)
					break;
				char e = aJSON[pos++];
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > aJSON.Length
							|| !int.TryParse(aJSON.Substring(pos, 4), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out code))
							throw new Exception("JSON Parse: bad \\u escape at " + (pos - 2));
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						throw new Exception("JSON Parse: bad escape '\\" + e + "' at " + (pos - 2));
				}
			}
			throw new Exception("JSON Parse: unclosed string");
		}

		// A bare token runs up to the next whitespace or structural character.
		private static string ParseToken(string aJSON, ref int pos)
		{
			int start = pos;
			while (pos < aJSON.Length)
			{
				char c = aJSON[pos];
				if (char.IsWhiteSpace(c) || c == ',' || c == ':' || c == '{' || c == '}'
					|| c == '[' || c == ']' || c == '"')
					break;
				pos++;
			}
			// Reached when the value position holds a structural character such as '}' or ','; pos
			// is still in range because ParseValue checked it.
			if (pos == start)
				throw new Exception("JSON Parse: unexpected '" + aJSON[pos] + "' at " + pos);
			// The token text is kept as is: null becomes JSONData("null"), not a C# null.
			return aJSON.Substring(start, pos - start);
		}
		#endregion
	}
	#endregion JSONNode

	#region JSONData

	/// <summary>
	/// A leaf node holding its value as text.
	/// </summary>
	public class JSONData : JSONNode
	{
		private string m_Data;

		public JSONData(string aData)
		{
			m_Data = aData;
		}

		public override string Value
		{
			get { return m_Data; }
			set { m_Data = value; }
		}

		public override string ToString()
		{
			// Every leaf is written quoted, so a parsed number 5 prints as "5".
			return "\"" + Escape(m_Data) + "\"";
		}

		public override string ToString(string aPrefix)
		{
			return "\"" + Escape(m_Data) + "\"";
		}

		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			// The tag here is a single byte, and BinaryWriter prefixes the string with its length.
			aWriter.Write(m_Data);
		}
	}
	#endregion JSONData

	#region JSONLazyCreator

	/// <summary>
	/// Placeholder that JSONArray hands out for an index past its end. It compares equal to null.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;

		public JSONLazyCreator(JSONNode aNode)
		{
			// Keeps the node it came from; no members are overridden, so all reads give the base
			// results.
			m_Node = aNode;
		}
	}
	#endregion JSONLazyCreator
}
