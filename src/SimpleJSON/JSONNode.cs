/*
 * The base of the JSON tree. Its members are the ones JSONArray, JSONClass and JSONData override;
 * a node that does not hold children answers with no children. Every scalar is kept as text and
 * read back through the As* accessors. Parse builds a tree from JSON text: numbers, true, false
 * and null are kept as their text, like strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// The base indexers answer every read with null and drop every write, so indexing works
		/// only on the container subclasses that override them.
		/// </summary>
		public virtual JSONNode this [int aIndex] { get { return null; } set { } }

		public virtual JSONNode this [string aKey] { get { return null; } set { } }

		public virtual string Value { get { return string.Empty; } set { } }

		public virtual int Count { get { return 0; } }

		public virtual void Add (string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove (string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove (int aIndex)
		{
			return null;
		}

		/// <summary>
		/// Unlike the key and index overloads, which give null, this one hands back the node it was
		/// passed, even though nothing was removed.
		/// </summary>
		public virtual JSONNode Remove (JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs {
			get {
				yield break;
			}
		}

		public override string ToString ()
		{
			return "JSONNode";
		}

		public virtual string ToString (string aPrefix)
		{
			return "JSONNode";
		}

		public virtual void Serialize (BinaryWriter aWriter)
		{
		}

		public int AsInt {
			get {
				int v;
				// Anything that is not a plain integer in the invariant culture reads as 0. For
				// example, "42" gives 42, but "4.2" and "1e3" give 0, because NumberStyles.Integer
				// accepts neither a decimal point nor an exponent.
				return int.TryParse (Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
			// Writing uses the invariant culture so the text reads back the same on any device
			// locale. For example, 1.5f is stored as "1.5" and never as "1,5".
			set { Value = value.ToString (CultureInfo.InvariantCulture); }
		}

		public float AsFloat {
			get {
				float v;
				return float.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
			set { Value = value.ToString (CultureInfo.InvariantCulture); }
		}

		public double AsDouble {
			get {
				double v;
				return double.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
			set { Value = value.ToString (CultureInfo.InvariantCulture); }
		}

		public bool AsBool {
			get {
				bool v;
				// bool.TryParse ignores case and surrounding whitespace, so "True" and " false "
				// are read. Any other text, including "1" or "yes", gives false.
				return bool.TryParse (Value, out v) && v;
			}
			set { Value = value ? "true" : "false"; }
		}

		public JSONArray AsArray {
			// Only a real JSONArray passes the cast. Objects, scalars and lazy nodes give null, so
			// check the result before indexing it.
			get { return this as JSONArray; }
		}

		public static implicit operator JSONNode (string s)
		{
			// This lets a plain string be assigned wherever a node is expected: node["k"] = "text"
			// stores a JSONData scalar.
			return new JSONData (s);
		}

		public static implicit operator string (JSONNode d)
		{
			// A null node becomes a null string, not an empty one. A lazy node becomes its Value,
			// which is empty.
			return (d == null) ? null : d.Value;
		}

		/// <summary>
		/// A lazy node stands for a missing member, so it compares equal to null.
		/// </summary>
		public static bool operator == (JSONNode a, object b)
		{
			// Both sides count as null when they are null or lazy, so two separate lazy nodes are
			// equal to each other and to null. Every other pair compares by reference, so two
			// JSONData nodes holding the same text "1" are not equal.
			bool aNull = ReferenceEquals (a, null) || a is JSONLazyCreator;
			bool bNull = ReferenceEquals (b, null) || b is JSONLazyCreator;
			if (aNull && bNull)
				return true;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			// Equals goes through the same operator, so x.Equals(null) is true for a lazy node.
			return this == obj;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static string Escape (string aText)
		{
			// Only the seven listed characters are escaped. Other control characters, non-ASCII
			// text and '/' are copied through unchanged.
			StringBuilder result = new StringBuilder ();
			foreach (char c in aText) {
				switch (c) {
				case '\\': result.Append ("\\\\"); break;
				case '"': result.Append ("\\\""); break;
				case '\n': result.Append ("\\n"); break;
				case '\r': result.Append ("\\r"); break;
				case '\t': result.Append ("\\t"); break;
				case '\b': result.Append ("\\b"); break;
				case '\f': result.Append ("\\f"); break;
				default: result.Append (c); break;
				}
			}
			return result.ToString ();
		}

		/// <summary>
		/// The input must hold exactly one element. Anything other than whitespace after it throws.
		/// For example, "[1] x" fails at position 4.
		/// </summary>
		public static JSONNode Parse (string aJSON)
		{
			int pos = 0;
			JSONNode node = ParseElement (aJSON, ref pos);
			SkipSpace (aJSON, ref pos);
			if (pos < aJSON.Length)
				throw new FormatException ("JSON Parse: unexpected '" + aJSON [pos] + "' at " + pos);
			return node;
		}

		static JSONNode ParseElement (string aJSON, ref int pos)
		{
			SkipSpace (aJSON, ref pos);
			if (pos >= aJSON.Length)
				throw new FormatException ("JSON Parse: unexpected end");
			// The first non-space character chooses the kind: '{' for an object, '[' for an array,
			// '"' for a string, and anything else for a bare token.
			char c = aJSON [pos];
			if (c == '{') {
				JSONClass obj = new JSONClass ();
				pos++;
				SkipSpace (aJSON, ref pos);
				if (pos < aJSON.Length && aJSON [pos] == '}') {
					pos++;
					return obj;
				}
				do {
					SkipSpace (aJSON, ref pos);
					// Keys must be quoted. An unquoted key fails in ParseString's opening Expect.
					string key = ParseString (aJSON, ref pos);
					SkipSpace (aJSON, ref pos);
					Expect (aJSON, ref pos, ':');
					obj.Add (key, ParseElement (aJSON, ref pos));
				} while (Next (aJSON, ref pos, '}'));
				return obj;
			}
			if (c == '[') {
				JSONArray arr = new JSONArray ();
				pos++;
				SkipSpace (aJSON, ref pos);
				if (pos < aJSON.Length && aJSON [pos] == ']') {
					pos++;
					return arr;
				}
				do {
					// Array elements are added with a null key.
					arr.Add (null, ParseElement (aJSON, ref pos));
				} while (Next (aJSON, ref pos, ']'));
				return arr;
			}
			if (c == '"')
				return new JSONData (ParseString (aJSON, ref pos));
			// A bare token runs up to the next delimiter and is stored unchecked. So "[1, abc,
			// true]" yields three JSONData nodes, "1", "abc" and "true", with no check that each
			// is a valid number or literal.
			int start = pos;
			while (pos < aJSON.Length && ",:]}[{\" \t\r\n".IndexOf (aJSON [pos]) < 0)
				pos++;
			// This is reached when a value is expected but a delimiter stands there. For example,
			// "[1,]": after the comma, Next returns true, ParseElement finds ']' with no token,
			// and this throws.
			if (pos == start)
				throw new FormatException ("JSON Parse: unexpected '" + c + "' at " + pos);
			return new JSONData (aJSON.Substring (start, pos - start));
		}

		/// <summary>
		/// After a member: true after a comma, so another member follows; false past the closing
		/// bracket.
		/// </summary>
		static bool Next (string aJSON, ref int pos, char closing)
		{
			SkipSpace (aJSON, ref pos);
			if (pos < aJSON.Length && aJSON [pos] == ',') {
				pos++;
				return true;
			}
			// With no comma, the closing bracket must come next. So "[1 2]" throws "expected ']'"
			// at the 2.
			Expect (aJSON, ref pos, closing);
			return false;
		}

		static void Expect (string aJSON, ref int pos, char c)
		{
			if (pos >= aJSON.Length || aJSON [pos] != c)
				throw new FormatException ("JSON Parse: expected '" + c + "' at " + pos);
			pos++;
		}

		static void SkipSpace (string aJSON, ref int pos)
		{
			while (pos < aJSON.Length && char.IsWhiteSpace (aJSON [pos]))
				pos++;
		}

		static string ParseString (string aJSON, ref int pos)
		{
			Expect (aJSON, ref pos, '"');
			StringBuilder result = new StringBuilder ();
			while (true) {
				if (pos >= aJSON.Length)
					throw new FormatException ("JSON Parse: unterminated string");
				char c = aJSON [pos++];
				if (c == '"')
					return result.ToString ();
				if (c != '\\') {
					result.Append (c);
					continue;
				}
				if (pos >= aJSON.Length)
					throw new FormatException ("JSON Parse: unterminated string");
				char e = aJSON [pos++];
				switch (e) {
				case 'n': result.Append ('\n'); break;
				case 'r': result.Append ('\r'); break;
				case 't': result.Append ('\t'); break;
				case 'b': result.Append ('\b'); break;
				case 'f': result.Append ('\f'); break;
				case 'u':
					if (pos + 4 > aJSON.Length)
						throw new FormatException ("JSON Parse: bad \\u escape at " + pos);
					result.Append ((char)int.Parse (aJSON.Substring (pos, 4), NumberStyles.AllowHexSpecifier));
					pos += 4;
					break;
				// Any other escaped character is kept as written. This covers \" \\ and \/, and
				// also turns an unknown escape such as \q into q.
				default: result.Append (e); break;
				}
			}
		}
	}

	/// <summary>
	/// Stands for a member that is not there yet. Reading it gives empty values; assigning to it, or
	/// to a member of it, adds it to its parent under its key.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		/// <summary>
		/// The node that receives this one once it is assigned. It may itself be lazy.
		/// </summary>
		private JSONNode m_Node;
		/// <summary>
		/// The key is null when this lazy node came from an integer index; Add then builds an array
		/// rather than an object.
		/// </summary>
		private string m_Key;

		public JSONLazyCreator (JSONNode aNode)
		{
			m_Node = aNode;
		}

		public JSONLazyCreator (JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		private void Set (JSONNode aVal)
		{
			// Set may climb a chain. Take L1 = lazy(P, "a") and L2 = L1["b"] (lazy(L1, "b")).
			// Setting L2.Value = "x" calls L1.Add("b", x), which wraps it as a JSONClass {b:x},
			// and Set then calls P.Add("a", {b:x}).
			m_Node.Add (m_Key, aVal);
		}

		public override JSONNode this [int aIndex] {
			get { return new JSONLazyCreator (this); }
			set { Add (null, value); }
		}

		public override JSONNode this [string aKey] {
			get { return new JSONLazyCreator (this, aKey); }
			set { Add (aKey, value); }
		}

		public override void Add (string aKey, JSONNode aItem)
		{
			// A null key means the member was reached by index, so it is wrapped in an array; a
			// named member is wrapped in an object.
			JSONNode tmp = aKey == null ? (JSONNode)new JSONArray () : new JSONClass ();
			tmp.Add (aKey, aItem);
			Set (tmp);
		}

		public override string Value {
			get { return string.Empty; }
			set { Set (new JSONData (value)); }
		}

		public override string ToString ()
		{
			return string.Empty;
		}

		public override string ToString (string aPrefix)
		{
			return string.Empty;
		}
	}
}
