/// <summary>
/// Cloud saved games of the signed-in player. Results come back as the SaveGameInitized,
/// SaveSuccessfullyLoaded and SaveLoadFailed messages to RankingCloudAdapter.
/// </summary>
public interface ISavedGames
{
    bool p_IsAuthenticated { get; }

    /// <summary>
    /// The last loaded save, null until one is loaded; the reader clears it.
    /// </summary>
    string p_loadedGamestate { get; set; }

    void Init();
    void StartLoadingSavedGames(ConflictResolver conflictResolveDelegate);
    void SaveGame(string data);
}
