namespace SimpleJSON
{
    /// <summary>
    /// Placeholder for a child that does not exist. It compares equal to null and reads as empty;
    /// adding to it creates the missing node (an object for a named child, an array otherwise) in
    /// its parent, under the name it was read with.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Parent;
        private string m_Key;
        private JSONNode m_Created;

        public JSONLazyCreator(JSONNode aParent, string aKey = null)
        {
            m_Parent = aParent;
            m_Key = aKey;
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (ReferenceEquals(m_Created, null))
            {
                m_Created = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
                m_Parent.Add(m_Key, m_Created);
            }
            m_Created.Add(aKey, aItem);
        }
    }
}
