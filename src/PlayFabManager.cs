/*
 * Downloads the cross-promotion game list and its images into local storage for CustomAdsManager
 * to use later. Start waits half a second, adds an HttpRequest component and fetches the list file
 * named by Key from a folder URL built from the link, the game code and the platform. The list is
 * saved as the new JSON, parsed and compared entry by entry with the previously stored list, and
 * each image whose version changed is queued. Update then sends one queued image at a time. Each
 * reply is saved to the persistent data folder, the next image follows, and once the queue is
 * empty the button ad is reloaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class PlayFabManager : MonoBehaviour
{
    private const string GAME_NAME = "GR";
    private const bool LOCAL_IP = false;

    private string platformID;
    private string contentVersionKey = "Version";

    private List<string> requestKeys = new List<string>();
    private bool isImageDownloaded;

    private int howManyLoad;
    private int imageQuantity;
    
    [SerializeField]
    private string Key;

    [SerializeField]
    private CustomAdsManager customAdsManager;

    private List<GamesInfo> gamesInfo = new List<GamesInfo>();
    private List<string> imagesFileNameToDownload = new List<string>();

    private HttpRequest fileRequest;

    private bool canDownloadContent;

    [SerializeField]
    private PadController padController;

    private bool startDownload;

    private string FolderUrl
    {
        get
        {
            return Parameters.CrossPromoLink + GAME_NAME + platformID + "/";
        }
    }

    private string ImagesUrl
    {
        get
        {
            return FolderUrl + "images/";
        }
    }
    
    private void Awake()
    {
        canDownloadContent = false;
        startDownload = false;
    }

    void Start()
    {
            Invoke("LoadContent", 0.5f);
    }

    void LoadContent()
    {
        // The one HttpRequest serves the list fetch and every image fetch, so only one request
        // runs at a time and its callback is swapped before each.
        fileRequest = gameObject.AddComponent<HttpRequest>();
        howManyLoad = 0;
        StartDownload();
    }

    void Update()
    {
        // canDownloadContent works as a lock: it is cleared when an image request goes out and set
        // again when that request finishes, so the queue drains strictly one file at a time.
        if (canDownloadContent && imagesFileNameToDownload.Count > 0)
        {
            canDownloadContent = false;
            Debug.Log("url " + ImagesUrl + imagesFileNameToDownload[0]);
            GetFile(ImagesUrl + imagesFileNameToDownload[0]);
        }
    }

    public void StartDownload()
    {
        platformID = "Android";
        GetTitleFiles();
    }

    public void GetFile(string URL)
    {
        // Assigning the callback after the send still works, because HttpRequest reports only in a
        // later Update.
        fileRequest.SendRequest(URL, 60f, null);
        fileRequest.OnRequestFinished = SaveImageOnDisc;
    }

    public void LoadButtonAfterDownload()
    {
        if (imagesFileNameToDownload.Count == 0)
        {
            FindObjectOfType<CustomAdsManager>().LoadButtonAdsAfterDownload();
        }
    }

    /// <summary>
    /// Compares successful saves against imageQuantity, the number of images the list queued.
    /// </summary>
    public bool IsAllDownload()
    {
        if (howManyLoad == imageQuantity)
        {
            return true;
        }

        return false;
    }
    
    private void OnGetTitleFinished()
    {
        // This reads the list saved by OnGetTitleDataSuccess; if that fetch failed, the JSON
        // stored on an earlier run is used instead.
        string jsonString = PlayerPrefs.GetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
        if (!string.IsNullOrEmpty(jsonString))
        {
            try
            {
                JSONArray jsonArray = (JSONArray) JSONNode.Parse(jsonString);
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    if (jsonArray.AsArray[i]["GameName"] != null && jsonArray.AsArray[i]["GameID"] != null &&
                        jsonArray.AsArray[i]["Probability"] != null && jsonArray.AsArray[i]["Version"] != null)
                    {
                        gamesInfo.Add(new GamesInfo(jsonArray.AsArray[i]["GameName"].Value,
                            jsonArray.AsArray[i]["GameID"].Value,
                            jsonArray.AsArray[i]["HaveIcon"] != null ? jsonArray.AsArray[i]["HaveIcon"].AsBool : false,
                            jsonArray.AsArray[i]["Probability"].AsFloat, jsonArray.AsArray[i]["Version"].AsFloat));
                    }
                    else
                    {
                        Debug.LogError("CrossPromo: JSON Error : " + (jsonArray.AsArray[i]["GameName"] != null) + ":" +
                                       (jsonArray.AsArray[i]["GameID"] != null) + ":" +
                                       (jsonArray.AsArray[i]["Probability"] != null) + ":" +
                                       (jsonArray.AsArray[i]["Version"] != null));
                    }

                    // Entries are matched by position, not by name. An image is queued when there
                    // is no stored list, no old entry at the same index, or a different version.
                    // Example: old Version 1.0 and new 1.1 at index 2 queue the FullScreen image
                    // for that game, and the Icon image too when HaveIcon is true.
                    JSONArray oldJsonArray = (JSONArray) JSONNode.Parse(
                        PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING", "[]"));
                    if (string.IsNullOrEmpty(PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING")) ||
                        oldJsonArray.AsArray[i] == null ||
                        !Mathf.Approximately(jsonArray.AsArray[i]["Version"].AsFloat,
                            oldJsonArray.AsArray[i]["Version"].AsFloat))
                    {
                        imagesFileNameToDownload.Add("FullScreen" + jsonArray.AsArray[i]["GameName"].Value + ".jpg");
                        if (jsonArray.AsArray[i]["HaveIcon"] != null && jsonArray.AsArray[i]["HaveIcon"].AsBool)
                        {
                            imagesFileNameToDownload.Add("Icon" + jsonArray.AsArray[i]["GameName"].Value + ".jpg");
                        }
                    }
                }

                // The new list becomes the stored one before any image has arrived;
                // SaveImageOnDisc clears it again if an image for a listed game fails.
                PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", jsonString);
                imageQuantity = imagesFileNameToDownload.Count;
            }
            catch (System.Exception exc)
            {
                Debug.LogError("CrossPromo: on json parsing " + exc.Message + " ::: " + exc.StackTrace);
                // On a parse failure both stored lists are cleared, so the next run has nothing to
                // show and queues every image again.
                PlayerPrefs.SetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
                PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
            }

            // This is set even after a parse failure, so any images queued before the error still
            // download.
            canDownloadContent = true;
        }
        else
        {
            Debug.LogError("CrossPromo: empty or null json" + string.IsNullOrEmpty(jsonString));
        }
    }

    private void SaveImageOnDisc()
    {
        var error = fileRequest.p_errorMessage;
        var isOK = fileRequest.p_error == HttpRequest.RequestError.NONE;
        // The reply always belongs to the head of the queue, because only one image request is in
        // flight; the head is removed whether or not the save succeeds.
        var downloadedImageName = imagesFileNameToDownload[0];
        imagesFileNameToDownload.RemoveAt(0);
        try
        {
            if (isOK)
            {
                string filePath = Application.persistentDataPath + "/" + downloadedImageName;
                // Names that resolve outside the persistent data folder, such as ones with ..
                // segments, are rejected before anything is written.
                if (!IsInsidePersistentDataPath(filePath))
                {
                    throw new IOException("CrossPromo: invalid image file name " + downloadedImageName);
                }
                File.WriteAllBytes(filePath, fileRequest.p_fileData);
                Debug.Log("CrossPromo saving file : " + downloadedImageName);
                howManyLoad++;
            }
        }
        catch (System.Exception exc)
        {
            isOK = false;
            Debug.LogWarning(exc.Message);
        }

        if (!isOK)
        {
            Debug.LogWarning(error + " : " + downloadedImageName);
            // For an image of a listed game the stored list is dropped, so the next run compares
            // against nothing and queues the failed image again.
            if (gamesInfo.Exists(game => downloadedImageName == "FullScreen" + game.GameName + ".jpg" ||
                                         downloadedImageName == "Icon" + game.GameName + ".jpg"))
            {
                PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", string.Empty);
            }
        }

        // This reopens the lock for the next queued image and reloads the button ad once the queue
        // is empty.
        canDownloadContent = true;
        LoadButtonAfterDownload();
    }

    private static bool IsInsidePersistentDataPath(string filePath)
    {
        string basePath = Path.GetFullPath(Application.persistentDataPath + "/");
        string fullPath = Path.GetFullPath(filePath);
        // The length check also rejects a path equal to the folder itself. Example: with base
        // folder /data/, the name ../x.jpg resolves to /x.jpg, which fails the prefix test.
        return fullPath.StartsWith(basePath, System.StringComparison.Ordinal) && fullPath.Length > basePath.Length;
    }

    private void GetTitleFiles()
    {
        // Keys are fetched in order; OnGetTitleDataSuccess handles each reply and calls
        // OnGetTitleFinished after the last one.
        requestKeys = new List<string>();
        requestKeys.Add(Key);
        fileRequest.OnRequestFinished = OnGetTitleDataSuccess;
        Debug.Log("bbb " + FolderUrl + requestKeys[0]);
        fileRequest.SendRequest(FolderUrl + requestKeys[0], 60f);
    }

    private void OnGetTitleDataSuccess()
    {
        // The key is read and removed before another request can start, so the list shrinks to
        // empty.
        var key = requestKeys[0];
        var isOK = fileRequest.p_error == HttpRequest.RequestError.NONE;
        requestKeys.RemoveAt(0);
        
        Debug.Log("Title " + key);
        if (isOK)
        {
            if (key.Equals(Key))
            {
                // Only the reply for Key is stored, decoded as UTF-8 text under the new-list
                // preference.
                string jsonString = Encoding.UTF8.GetString(fileRequest.p_fileData);
                PlayerPrefs.SetString("NEW_CROSSPROMO_GAMES_INFO_JSON_STRING", jsonString);
            }
            else
            {
                Debug.LogError("CrossPromo: Title Data wrong; key: " + key + " left: " +
                               string.Join(",", requestKeys.ToArray()));
            }
        }
        else
        {
            Debug.LogWarning(fileRequest.p_errorMessage);
        }

        // Any remaining keys are fetched one after another on the same HttpRequest; when none are
        // left, parsing starts.
        if (requestKeys.Count > 0)
        {
            fileRequest.OnRequestFinished = OnGetTitleDataSuccess;
            fileRequest.SendRequest(FolderUrl + requestKeys[0], 60f);
        }
        else
        {
            OnGetTitleFinished();
        }
    }
}
