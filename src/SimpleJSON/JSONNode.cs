/*
 * Defines the binary tags, the base node of a small JSON tree, and a recursive-descent parser that
 * builds JSONClass, JSONArray and JSONData nodes from text. The base class acts as a leaf, and
 * subclasses override the indexers, Add, Value, Count and printing. Reading a missing child gives
 * a JSONLazyCreator, which the custom == treats as null, so lookups can be chained and tested
 * against null without exceptions. Parse moves one shared position, passed by ref, through
 * ParseValue, ParseString, SkipWhite, Next and Expect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Serialize writes one of these bytes first for each node, so a reader can tell which kind of
    /// node follows.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }

    /// <summary>
    /// Base of every node. Its defaults describe a leaf: no children, reads by index or key give a
    /// lazy placeholder, and it prints and serializes as its string value.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            // Setting by index appends through Add with a null key, so on a plain leaf it throws.
            set { Add(null, value); }
        }
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }
        public virtual string Value
        {
            get { return string.Empty; }
        }
        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
            // JSONClass and JSONLazyCreator override this. Adding to a leaf, which includes any
            // JSONData, throws.
            throw new InvalidOperationException("A JSON value has no children");
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            // An empty sequence, so a foreach over a leaf's children does nothing.
            get { yield break; }
        }

        public JSONArray AsArray
        {
            // Gives null for objects, leaves and lazy placeholders alike.
            get { return this as JSONArray; }
        }

        // Text that is not a number gives 0.
        public float AsFloat
        {
            get
            {
                float result;
                // Invariant culture makes "1.5" parse the same on every device locale, while "1,5"
                // gives 0.
                float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return result;
            }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                // "true" in any letter case gives true, and any other text gives false.
                return bool.TryParse(Value, out result) && result;
            }
        }

        public override string ToString()
        {
            return ToString(string.Empty);
        }

        public virtual string ToString(string aPrefix)
        {
            // A lazy placeholder's Value is empty, so it prints as "".
            return "\"" + Escape(Value) + "\"";
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            // The string is written with BinaryWriter's length prefix.
            aWriter.Write(Value);
        }

        // A lazy placeholder stands for a missing node, so it equals null.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            bool bIsNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
            // null == placeholder is true, and two separate placeholders also compare equal. Two
            // JSONData nodes holding the same text compare false, because only references are
            // compared.
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Routing Equals through the operator makes placeholder.Equals(null) true as well.
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static string Escape(string aText)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads one JSON value (object, array, string, number, true, false or null) and throws a
        /// FormatException on malformed text. Numbers and literals keep their text as the value.
        /// Empty text holds no value: null, as the library answers it.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int pos = 0;
            SkipWhite(aJSON, ref pos);
            // Whitespace-only text also gives null.
            if (pos >= aJSON.Length)
                return null;
            JSONNode result = ParseValue(aJSON, ref pos);
            SkipWhite(aJSON, ref pos);
            // Text after the value is rejected: "1 2" throws at position 2.
            if (pos < aJSON.Length)
                throw new FormatException("JSON: unexpected '" + aJSON[pos] + "' at " + pos);
            return result;
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipWhite(s, ref pos);
            if (pos >= s.Length)
                throw new FormatException("JSON: unexpected end");
            char c = s[pos];
            if (c == '{' || c == '[')
            {
                JSONNode node = c == '{' ? new JSONClass() : (JSONNode)new JSONArray();
                char close = c == '{' ? '}' : ']';
                pos++;
                // Next consumes the closing bracket of an empty {} or [].
                if (!Next(s, ref pos, close))
                {
                    do
                    {
                        string key = null;
                        if (c == '{')
                        {
                            SkipWhite(s, ref pos);
                            key = ParseString(s, ref pos);
                            Expect(s, ref pos, ':');
                        }
                        // An array's null key makes Add append. In an object a repeated name
                        // replaces the earlier child.
                        node.Add(key, ParseValue(s, ref pos));
                    }
                    while (Next(s, ref pos, ','));
                    // A trailing comma, as in "[1,]", fails earlier: ParseValue sees ']' and reads
                    // an empty token that is not a number.
                    Expect(s, ref pos, close);
                }
                return node;
            }
            if (c == '"')
                return new JSONData(ParseString(s, ref pos));

            int start = pos;
            // Letters, digits, sign and dot are gathered, so "-12.5e3" forms one token.
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
                pos++;
            string token = s.Substring(start, pos - start);
            double number;
            if (token != "true" && token != "false" && token != "null" &&
                !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("JSON: unexpected '" + c + "' at " + start);
            // The token is kept unquoted, so ToString writes it back exactly as it was read.
            return new JSONData(token, false);
        }

        private static string ParseString(string s, ref int pos)
        {
            if (pos >= s.Length || s[pos] != '"')
                throw new FormatException("JSON: string expected at " + pos);
            StringBuilder result = new StringBuilder();
            for (pos++; pos < s.Length; pos++)
            {
                char c = s[pos];
                if (c == '"')
                {
                    pos++;
                    return result.ToString();
                }
                // A backslash as the last character is appended as written, and the loop then ends
                // in the unterminated-string error.
                if (c == '\\' && ++pos < s.Length)
                {
                    switch (s[pos])
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            c = (char)int.Parse(s.Substring(pos + 1, 4), NumberStyles.HexNumber);
                            // pos stops on the last hex digit, and the loop's pos++ moves past it.
                            pos += 4;
                            break;
                        // Escapes such as \" \\ and \/ keep the character after the backslash.
                        default: c = s[pos]; break;
                    }
                }
                result.Append(c);
            }
            throw new FormatException("JSON: unterminated string");
        }

        private static void SkipWhite(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        // Skips white space and consumes the given character when it comes next.
        private static bool Next(string s, ref int pos, char aChar)
        {
            SkipWhite(s, ref pos);
            if (pos < s.Length && s[pos] == aChar)
            {
                pos++;
                return true;
            }
            return false;
        }

        private static void Expect(string s, ref int pos, char aChar)
        {
            if (!Next(s, ref pos, aChar))
                throw new FormatException("JSON: '" + aChar + "' expected at " + pos);
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
