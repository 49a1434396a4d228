/*
 * Loads and saves one game-state string as a Google Play saved-games snapshot through the
 * GooglePlaySavedGamesManager singleton, and reports outcomes to other components with
 * SendMessage. OnEnable subscribes to the manager's four static actions, and OnDisable removes
 * them. StartLoadingSavedGames keeps the conflict resolver and requests the snapshot list.
 * ActionAvailableGameSavesLoaded then loads one snapshot by title, and ActionGameSaveLoaded stores
 * its string in p_loadedGamestate before sending SaveSuccessfullyLoaded. SaveGame writes the data
 * under one fixed snapshot name, and conflicts pass through the stored resolver.
 */
using System;
using UnityEngine;

public class GoogleSaveGame : MonoBehaviour, ISavedGames
{

    private ConflictResolver m_conflictResolver;
    /// <summary>
    /// Static and never changed, so every save from any instance writes the same snapshot name.
    /// </summary>
    private static string m_currentSaveName = "SaveGame";


    public bool p_IsAuthenticated
    {
        get
        {
            // Follows the ranking backend's authentication, so saved games share its sign-in
            // state.
            return RankingCloudAdapter.Instance.p_rankingInstance.p_IsAuthenticated;
        }
    }

    public string p_loadedGamestate
    {
        get;
        set;
    }

    void OnEnable()
    {
        p_loadedGamestate = null;
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
    }

    void OnDisable()
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;

    }

    public void Init()
    {
        // SaveGameInitized(true) is sent 0.2 seconds later without any check, so listeners always
        // receive true.
        Invoke("InitHelper", 0.2f);
    }

    private void InitHelper()
    {
        // SendMessage calls methods of that name on every MonoBehaviour of this GameObject;
        // DontRequireReceiver avoids an error when none exists.
        this.SendMessage("SaveGameInitized", true, SendMessageOptions.DontRequireReceiver);
    }

    public void StartLoadingSavedGames(ConflictResolver conflictResolveDelegate)
    {
        // ActionConflict reads this resolver, so it should be set before loading; a null resolver
        // lets conflicts favour the device snapshot.
        m_conflictResolver = conflictResolveDelegate;
        p_loadedGamestate = null;
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }

    public void SaveGame(string data)
    {

        //Using predefined value
        long progressValue = 20000;

        //Predefined value as description
        string desription = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // Progress and description are fixed apart from the local timestamp. The outcome reaches
        // only ActionGameSaveResult, which just logs it.
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(m_currentSaveName,
                                                                                            desription,
                                                                                            Texture2D.blackTexture,
                                                                                            data,
                                                                                            progressValue);

    }

    /// <summary>
    /// Only the first listed snapshot is loaded. When none exist the listeners receive
    /// SaveLoadFailed.
    /// </summary>
    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        // Lets try to load first available savegame
        if (SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > 0)
        {
            GP_SnapshotMeta meta = SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];
            // The loaded result arrives in ActionGameSaveLoaded.
            SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(meta.Title);
        }
        else
        {
            this.SendMessage("SaveLoadFailed", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// A failed load sends SaveLoadFailed and leaves p_loadedGamestate null, as
    /// StartLoadingSavedGames reset it.
    /// </summary>
    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (result.isSuccess)
        {
            p_loadedGamestate = result.Snapshot.stringData;
            this.SendMessage("SaveSuccessfullyLoaded", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            this.SendMessage("SaveLoadFailed", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("UNITYXXX: Games Saved Succesfully ");
        }
        else
        {
            Debug.Log("UNITYXXX: Games Save Failed");
        }
    }

    private void ActionConflict(GP_SnapshotConflict result)
    {
        // Snapshot on the device
        GP_Snapshot mSnapshot = result.Snapshot;

        // Snapshot in the cloud
        GP_Snapshot serverSnapshot = result.ConflictingSnapshot;

        // Resolving conflict in favor of the device
        GP_Snapshot resolved = mSnapshot;
        if (m_conflictResolver != null)
        {
            // The resolver receives the cloud snapshot first and the device snapshot second, and
            // whichever one it returns is passed to Resolve.
            resolved = m_conflictResolver(serverSnapshot, mSnapshot);
        }

        // Resolving the conflict
        result.Resolve(resolved);
    }
}
