/*
 * Implements the object and string-value nodes of a small JSON tree, plus a static entry point
 * that passes parsing on to JSONNode. JSONClass keeps named children in a dictionary and walks
 * them in that dictionary's order when it serializes to compact text, indented text or a binary
 * stream. JSONData holds every scalar as a string. When written in binary form, that string is
 * tagged as int, float, double or bool only if one of those types reproduces the same text.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using System.IO;
namespace SimpleJSON {
public class JSONClass : JSONNode, IEnumerable {
			private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		public JSONClass()
		{
		}

		/// <summary>
		/// A missing key returns a JSONLazyCreator tied to this object and key, not null. Reading
		/// an absent member therefore always yields a node.
		/// </summary>
		public override JSONNode this[string aKey] {
			get {
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			// Assigning to an existing key replaces its value, so keys stay unique.
			set {
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}
		/// <summary>
		/// Integer access goes by position in the dictionary's enumeration. An out-of-range index
		/// returns null on get and is ignored on set.
		/// </summary>
		public override JSONNode this[int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
                return m_Dict.ElementAt(aIndex).Value;
			}
			set {
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
                string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}

		public override int Count {
			get { return m_Dict.Count; }
		}

		public override void Add(string aKey, JSONNode aItem) {
			// A null or empty key still stores the item, under a fresh GUID string, so it never
			// overwrites an existing entry.
			if (!string.IsNullOrEmpty(aKey)) {
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			} else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove(string aKey) {
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}
		public override JSONNode Remove(int aIndex) {
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
		    var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}
		public override JSONNode Remove(JSONNode aNode) {
			// First throws when no entry holds the node. The catch turns that into a null result,
			// and the dictionary is left as it was.
			try {
			    var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			} catch {
				return null;
			}
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}
		public IEnumerator GetEnumerator() {
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}
		
		public override string ToString() {
			string tmp = "{";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
				// The text starts as "{" with length 1, and the first entry pushes it past 2. So a
				// separator is only written before the second and later entries.
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
			}
			return tmp + "}";
		}
		public override string ToString(string aPrefix)
		{
			string tmp = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
				// The prefixed form starts as "{ " with length 2, so the check is one higher than
				// in the compact form.
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
			}
			return tmp + "\n" + aPrefix + "}";
		}

		/// <summary>
		/// Layout is a tag byte, an int entry count, then for each key the key string followed by
		/// that child's own recursive serialization.
		/// </summary>
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			foreach(string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}
	}

	public class JSONData : JSONNode {
			private string m_Data;

		public JSONData(string aData)
		{
			m_Data = aData;
		}

		public JSONData(float aData)
		{
			AsFloat = aData;
		}

		public JSONData(double aData)
		{
			AsDouble = aData;
		}

		public JSONData(bool aData)
		{
			AsBool = aData;
		}

		public JSONData(int aData)
		{
			AsInt = aData;
		}

		public override string Value {
			get {
				return m_Data;
			}
			set {
				m_Data = value;
			}
		}

		public override string ToString()
		{
			return "\"" + JSONNode.Escape (m_Data) + "\"";
		}
		public override string ToString(string aPrefix)
		{
			return "\"" + JSONNode.Escape (m_Data) + "\"";
		}

		/// <summary>
		/// Each candidate type is tried by writing this node's value back through that accessor and
		/// comparing the text. The first type that reproduces the stored string exactly sets the
		/// tag. If none does, the raw string is written under the Value tag.
		/// </summary>
		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			var tmp = new JSONData("");
			
			tmp.AsInt = AsInt;
			if (tmp.m_Data == this.m_Data)
			{
				aWriter.Write((byte)JSONBinaryTag.IntValue);
				aWriter.Write(AsInt);
				return;
			}
			tmp.AsFloat = AsFloat;
			if (tmp.m_Data == this.m_Data)
			{
				aWriter.Write((byte)JSONBinaryTag.FloatValue);
				aWriter.Write(AsFloat);
				return;
			}
			tmp.AsDouble = AsDouble;
			if (tmp.m_Data == this.m_Data)
			{
				aWriter.Write((byte)JSONBinaryTag.DoubleValue);
				aWriter.Write(AsDouble);
				return;
			}

			tmp.AsBool = AsBool;
			if (tmp.m_Data == this.m_Data)
			{
				aWriter.Write((byte)JSONBinaryTag.BoolValue);
				aWriter.Write(AsBool);
				return;
			}
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data);
		}
	}
	public static class JSON {

	    public static JSONNode Parse(string aJSON) {
				return JSONNode.Parse(aJSON);
			}

		
	}
}
