/*
 * Holds one promoted game's entry from the cross-promotion JSON: its name, its store id, whether
 * it has an icon image, its selection weight and its content version.
 */
using System;

public class GamesInfo
{
    public GamesInfo(string gameName, string gameID, bool haveIcon, float probability, float version)
    {
        GameName = gameName;
        GameID = gameID;
        HaveIcon = haveIcon;
        Probability = probability;
        Version = version;
    }

    public string GameName
    {
        get;
        set;
    }

    public string GameID
    {
        get;
        set;
    }
    
    public bool HaveIcon
    {
        get;
        set;
    }

    public float Probability
    {
        get;
        set;
    }

    public float Version
    {
        get;
        set;
    }
}
