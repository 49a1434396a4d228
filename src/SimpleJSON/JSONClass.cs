using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    /// <summary>
    /// Object node: children by name. A missing name reads as a lazy placeholder.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { m_Dict[aKey] = value; }
        }
        public override int Count
        {
            get { return m_Dict.Count; }
        }

        // Adding under an existing name replaces that child.
        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[aKey] = aItem;
        }

        public override string ToString()
        {
            return "{ " + string.Join(", ", m_Dict.Select(p => "\"" + Escape(p.Key) + "\" : " + p.Value.ToString())) + " }";
        }

        public override string ToString(string aPrefix)
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                if (result.Length > 1)
                    result += ", ";
                result += "\n" + aPrefix + "   \"" + Escape(pair.Key) + "\" : " + pair.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        /// <summary>
        /// Writes the tag, the Int32 count, then each name followed by its child.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                aWriter.Write(pair.Key);
                pair.Value.Serialize(aWriter);
            }
        }
    }
}
