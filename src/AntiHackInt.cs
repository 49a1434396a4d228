using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under its key; p_value changes only in memory until SaveToPrefs.
/// </summary>
public class AntiHackInt
{
    private string m_key;

    public int p_value { get; set; }

    public AntiHackInt(string key)
    {
        m_key = key;
    }

    public void LoadFromPrefs()
    {
        p_value = PlayerPrefs.GetInt(m_key);
    }

    public void SaveToPrefs()
    {
        PlayerPrefs.SetInt(m_key, p_value);
        PlayerPrefs.Save();
    }
}
