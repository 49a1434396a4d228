/*
 * Keeps game progress in sync with a cloud save. Loading starts once both the authentication event
 * and the save-init event have arrived. A loaded cloud save is compared with local progress by
 * dominance rules: the cloud save is applied if it is at least as good, local is kept if it is
 * strictly better, and otherwise the cloud save is held as a conflict. While a conflict exists
 * saving is blocked until ExtortLocalSaveData or ExtortCloudSaveData resolves it. A save is
 * written each time the result screen is about to show.
 */
using System;
using UnityEngine;

public class SaveLoadManager : Singleton<SaveLoadManager>
{
	/// <summary>
	/// True from StartLoadingGameSave until LoadGame finishes or the load fails.
	/// </summary>
	private bool isLoading = false;
	private bool authenticationChanged = false;
	private bool saveGameInitized = false;
	
	/// <summary>
	/// Non-null means an unresolved conflict, and PrepareDataAndSave refuses to save while it is
	/// set.
	/// </summary>
	private SaveData cloudConflictedSaveData = null;

	void Awake ()
	{
		base.Awake ();
		
		// Loading starts only after both this event and OnSaveGameInitized have fired, in either
		// order. Each kind sets its own flag. After that, each event of either kind reloads.
		RankingCloudAdapter.OnAuthenticationChanged += (bool isAuthenticated) => {
			authenticationChanged = true;
			if (saveGameInitized) {
				StartLoadingGameSave();
			}
		};
		RankingCloudAdapter.OnSaveGameInitized += (bool success) => {
			saveGameInitized = true;
			if (authenticationChanged) {
				StartLoadingGameSave();
			}
		};

		RankingCloudAdapter.OnSaveSuccessfullyLoaded += LoadGame;
		RankingCloudAdapter.OnSaveLoadFailed += ActionSaveLoadFailed;
		// The subscriptions come first so that events raised during Init reach these handlers.
		Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance.Init ();

		GameManager.OnResultScreenWillShow += () => {
			Debug.Log("skdfjskldjfsdf");
			PrepareDataAndSave();
		};
	}

	private void ActionSaveLoadFailed()
	{
		isLoading = false;
	}

	public void StartLoadingGameSave()
	{
		ISavedGames saveGameInstance = Singleton<RankingCloudAdapter> .Instance.p_saveGameInstance;
		// When not authenticated nothing is requested and isLoading keeps its previous value.
		if (saveGameInstance.p_IsAuthenticated) {
			saveGameInstance.StartLoadingSavedGames (ConflictResolver);
			isLoading = true;
		}
	}

	public void PrepareDataAndSave()
	{
		Debug.Log("UNITYXXX: SAVEING");
		
		// This keeps local progress from overwriting a cloud save the player has not chosen
		// between yet.
		if (IsConflict ()) {
			return;
		}

		SaveData save = GetLocalSaveData ();
		string stringSave = string.Empty;
		stringSave = Serializer.SaveToString (save);

		// The data is serialized even when not authenticated and is then discarded.
		if (Singleton<RankingCloudAdapter> .Instance.p_saveGameInstance.p_IsAuthenticated) {
			Singleton<RankingCloudAdapter> .Instance.p_saveGameInstance.SaveGame (stringSave);
		}
		Debug.Log ("XXX PrepareDataAndSave");
	}

	public void LoadGame()
	{
		ISavedGames saveGameInstance = Singleton<RankingCloudAdapter> .Instance.p_saveGameInstance;

		// With no loaded state it returns early, leaving isLoading as it was.
		if (saveGameInstance.p_loadedGamestate == null) {
			return;
		}
		
		cloudConflictedSaveData = null;

		SaveData cloudSaveData = Serializer.LoadFromString<SaveData> (saveGameInstance.p_loadedGamestate);
		SaveData localSaveData = GetLocalSaveData ();

		// Cloud is passed first, and GetBestSave prefers the first argument on a tie, so identical
		// saves count as cloud and are applied.
		SaveData bestSave = GetBestSave(cloudSaveData, localSaveData);

		if (bestSave == cloudSaveData) {
			ApplySaveData(cloudSaveData);
		}

		// Example: the cloud has more coins but the local data owns a world the cloud lacks, so
		// neither dominates and the cloud data is held for the player to choose.
		if (bestSave == null) {
			cloudConflictedSaveData = cloudSaveData;
		}

		// Clearing the loaded state stops a later call from processing the same data again.
		saveGameInstance.p_loadedGamestate = null;
		isLoading = false;
	}

	public GP_Snapshot ConflictResolver (GP_Snapshot snapCloudData, GP_Snapshot snapLocalData)
	{
		SaveData cloudSaveData = Serializer.LoadFromString<SaveData> (snapCloudData.stringData);
		SaveData localSaveData = Serializer.LoadFromString<SaveData> (snapLocalData.stringData);

		// Applies the same dominance rule at snapshot level; with no winner, the cloud snapshot is
		// kept.
		SaveData bestSave = GetBestSave (cloudSaveData, localSaveData);
		if (bestSave == null) {
			return snapCloudData;
		}
		else if (bestSave == cloudSaveData) {
			return snapCloudData;
		}
		else {
			return snapLocalData;
		}
	}

	/// <summary>
	/// For worlds, only isBought is copied and only for ids present locally. Ships and coins are
	/// replaced outright, and both are then persisted through GameManager.
	/// </summary>
	private void ApplySaveData (SaveData save)
	{
		foreach(WorldItemInfo world in save.worldsInfo.worldItemInfoList)
		{
			WorldItemInfo worldToUpdate = GameManager.WorldsInfo.worldItemInfoList.Find(x => x.worldID == world.worldID);
			if (worldToUpdate != null) {
				worldToUpdate.isBought = world.isBought;
			}
		}
		GameManager.ShipsInfo = save.shipsInfo;
		GameManager.TotalCredits = save.coins;
		GameManager.SaveWorldsInfo ();
		GameManager.SaveShipsInfo ();
	}

	/// <summary>
	/// Returns null only when neither save is at least as good as the other. When both are equal,
	/// the first is returned.
	/// </summary>
	private SaveData GetBestSave (SaveData firstSave, SaveData secondSave)
	{
		bool firstIsBetter = IsBetterSave(firstSave, secondSave);
		bool secondIsBetter = IsBetterSave(secondSave, firstSave);

		if (firstIsBetter) {
			return firstSave;
		}
		else if (secondIsBetter) {
			return secondSave;
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Returns true when analyzed is at least as good as reference: coins are not lower, and it
	/// owns every matching world and ship that reference owns. Upgrade levels must also not be
	/// lower for ships both own. Items found in only one save are ignored, so two equal saves each
	/// count as better.
	/// </summary>
	private bool IsBetterSave (SaveData analyzed, SaveData reference)
	{
		if (analyzed.coins < reference.coins) {
			return false;
		}

		foreach(WorldItemInfo world in analyzed.worldsInfo.worldItemInfoList)
		{
			WorldItemInfo referenceWorld = reference.worldsInfo.worldItemInfoList.Find(x => x.worldID == world.worldID);
			if (referenceWorld != null) {
				if (!world.isBought && referenceWorld.isBought) {
					return false;
				}
			}
		}

		foreach(ShipItemInfo ship in analyzed.shipsInfo.shipItemInfoList)
		{
			ShipItemInfo referenceShip = reference.shipsInfo.shipItemInfoList.Find(x => x.type == ship.type);
			if (referenceShip != null) {
				if (!ship.isBought && referenceShip.isBought) {
					return false;
				}

				else if (ship.isBought && referenceShip.isBought) {
					foreach(UpgradeInfo upgrade in ship.upgradeInfoList)
					{
						UpgradeInfo referenceUpgrade = referenceShip.upgradeInfoList.Find(x => x.type == upgrade.type);
						if (referenceUpgrade != null) {
							if (upgrade.GetCurrentLevel() < referenceUpgrade.GetCurrentLevel()) {
								return false;
							}
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The date and time come from the local clock and play no part in the comparison.
	/// </summary>
	public SaveData GetLocalSaveData()
	{
		return new SaveData()
		{
			worldsInfo = GameManager.WorldsInfo,
			shipsInfo = GameManager.ShipsInfo,
			coins = GameManager.TotalCredits,
			date = DateTime.Now.ToShortDateString(),
			time = DateTime.Now.ToLongTimeString()
		};
	}

	public SaveData GetCloudConflictedSaveData()
	{
		return cloudConflictedSaveData;
	}

	/// <summary>
	/// Drops the held cloud data, so the save that follows overwrites the cloud with local
	/// progress.
	/// </summary>
	public void ExtortLocalSaveData()
	{
		cloudConflictedSaveData = null;
		PrepareDataAndSave ();
	}

	public void ExtortCloudSaveData()
	{
		// Meant for use while IsConflict() is true; otherwise ApplySaveData receives null.
		ApplySaveData (cloudConflictedSaveData);
		cloudConflictedSaveData = null;
		PrepareDataAndSave ();
	}

	public bool IsLoading()
	{
		return isLoading;
	}

	public bool IsConflict()
	{
		return cloudConflictedSaveData != null;
	}

	[Serializable]
	public class SaveData
	{
		public WorldsInfo worldsInfo;
		public ShipsInfo shipsInfo;
		public int coins;
		public string date;
		public string time;
	}
}
