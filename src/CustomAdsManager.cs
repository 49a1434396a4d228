/*
 * Chooses which promoted game to advertise from a game list cached in player preferences, and
 * hands that choice to the button and full-screen ad views. On Awake the cached JSON is parsed
 * into gamesInfo, every listed image is checked on disk, one game is drawn by weight, and both
 * views load. If an expected image is missing, the cache and the list are emptied so nothing is
 * shown. LoadButtonAdsAfterDownload repeats the parse and draw for the button view once downloads
 * end. The ad views call CanShowAds and the game id getters, which read the names picked here.
 */
using System.Collections.Generic;
using SimpleJSON;
using System;
using System.Linq;
using UnityEngine;
using System.IO;

public class CustomAdsManager : MonoBehaviour
{
    [SerializeField]
    private ButtonCustomAdsManager buttonCustomAdsManager;

    [SerializeField]
    private FullScreenCustomAdsManager fullScreenCustomAdsManager;

    public List<GamesInfo> gamesInfo;

    [HideInInspector]
    public string FullScreenAdsGameName;

    [HideInInspector]
    public string ButtonAdsGameName;

    private bool gameIsSelected;

    [SerializeField]
    private PadController padController;

    private bool startDownload;

    void Awake()
    {        
		FindObjectOfType<LevelManager>().SetQuality();
        gamesInfo = new List<GamesInfo>();
        LoadAds();
    }

    void Update()
    {
    }

    private void StartLoadAds()
    {
        
    }

    void LoadAds()
    {
        LoadGamesInfo();
        IsDownloadAllContent();

        if (gamesInfo != null)
        {
            SelectGamesToAds();
            buttonCustomAdsManager.LoadButtonAds();
            fullScreenCustomAdsManager.LoadFullScreenAds();
        }
        else
        {
            gameIsSelected = false;
            if (!Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated)
            {
                Invoke("ReconnectGameCenter",0.2f);
            }
        }
    }

    public void LoadButtonAdsAfterDownload()
    {
        LoadGamesInfo();
        SelectGamesToAds();
        buttonCustomAdsManager.LoadButtonAds();
    }

    private void LoadGamesInfo()
    {
        string jsonString = PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING");
        // Entries missing GameName, GameID, Probability or Version are skipped with a logged
        // error, and HaveIcon defaults to false when it is absent.
        if (jsonString != string.Empty)
        {
            JSONArray jsonArray = (JSONArray)JSONNode.Parse(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING"));
            for (int i = 0; i < jsonArray.Count; i++)
            {
                if (jsonArray.AsArray[i]["GameName"] != null && jsonArray.AsArray[i]["GameID"] != null &&
                    jsonArray.AsArray[i]["Probability"] != null && jsonArray.AsArray[i]["Version"] != null)
                {
                    gamesInfo.Add(new GamesInfo(jsonArray.AsArray[i]["GameName"].Value, jsonArray.AsArray[i]["GameID"].Value,
                        jsonArray.AsArray[i]["HaveIcon"] != null ? jsonArray.AsArray[i]["HaveIcon"].AsBool : false,
                        jsonArray.AsArray[i]["Probability"].AsFloat, jsonArray.AsArray[i]["Version"].AsFloat));
                }
                else
                {
                    Debug.LogError("CrossPromo : parsing problem " + (jsonArray.AsArray[i]["GameName"] != null) + " :: " +
                                   (jsonArray.AsArray[i]["GameID"] != null) + "::" +
                                   (jsonArray.AsArray[i]["Probability"] != null) + "::" +
                                   (jsonArray.AsArray[i]["Version"] != null));
                }
            }
        }
    }

    public bool CanShowAds()
    {
        // This also re-checks the files on disk, so an image missing at this point clears the
        // cache and returns false.
        return gamesInfo != null && gameIsSelected && IsDownloadAllContent();
    }

    private bool IsDownloadAllContent()
    {
        if (gamesInfo == null || gamesInfo.Count == 0)
        {
            return false;
        }

        // Each game needs its full-screen image, plus its icon when HaveIcon is set; both sit in
        // the persistent data folder, named as a prefix, then the game name, then .jpg.
        foreach (GamesInfo ads in gamesInfo)
        {
            string path = Application.persistentDataPath + "/" + "FullScreen" + ads.GameName + ".jpg";
            var isfileExist = File.Exists(path);
            if (ads.HaveIcon)
            {
                isfileExist &= File.Exists(Application.persistentDataPath + "/" + "Icon" + ads.GameName + ".jpg");
            }

            if (!isfileExist)
            {
                Debug.LogWarning("CrossPromo: clearing bc path doesnt exists " + Application.persistentDataPath + "/" +
                                 "FullScreen" + ads.GameName + ".jpg");
                // The first missing file empties both the stored JSON and the list, and the method
                // returns false.
                ClearAll();
                return isfileExist;
            }
        }

        return true;
    }

    private void ClearAll()
    {
        PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING",string.Empty);
        gamesInfo.Clear();
    }

    private void SelectGamesToAds()
    {
        if (gamesInfo.Count == 0)
        {
            return;
        }

        var selectedGameName = RandomGame();
        if (gamesInfo.First(v => v.GameName.Equals(selectedGameName)).HaveIcon)
        {
            // ButtonAdsGameName is set only for games with an icon; otherwise it keeps any earlier
            // value.
            ButtonAdsGameName = "Icon" + selectedGameName;
        }

        FullScreenAdsGameName = "FullScreen" + selectedGameName;
        gameIsSelected = ButtonAdsGameName != null && FullScreenAdsGameName != null ? true : false;
    }

    private string RandomGame()
    {
        // This is a weighted draw: games are walked from lowest to highest Probability, and their
        // weights are summed until the sum reaches a random value in [0,1]. Example: weights 0.2
        // and 0.8 with a roll of 0.5 sum to 0.2 and then 1.0, so the second game wins. If all the
        // weights sum below the roll, the first list entry is returned.
        var rnd = UnityEngine.Random.value;
        var sum = 0f;
        foreach (var game in gamesInfo.OrderBy(x => x.Probability))
        {
            sum += game.Probability;

            if (sum >= rnd)
            {
                return game.GameName;
            }
        }

        return gamesInfo.ElementAt(0).GameName;
    }

    public string GetButtonGameId()
    {
        // The prefix added in SelectGamesToAds is stripped to recover the game name, and that name
        // is used to look up the game's store id.
        return gamesInfo.Find(x => x.GameName == ButtonAdsGameName.Replace("Icon",string.Empty)).GameID;
    }

    public string GetFullScreenGameId()
    {
        return gamesInfo.Find(x => x.GameName == FullScreenAdsGameName.Replace("FullScreen"
                                                  , string.Empty)).GameID;
    }

    private void ReconnectGameCenter()
    {
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login();
    }
}
