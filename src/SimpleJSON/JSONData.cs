namespace SimpleJSON
{
    /// <summary>
    /// Leaf node holding its text. Strings print quoted; numbers, true, false and null keep their
    /// literal text unquoted.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Quoted;

        public JSONData(string aData) : this(aData, true)
        {
        }

        public JSONData(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value
        {
            get { return m_Data; }
        }

        public override string ToString(string aPrefix)
        {
            return m_Quoted ? base.ToString(aPrefix) : m_Data;
        }
    }
}
