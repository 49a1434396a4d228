/*
 * Lets the player resolve a cloud save conflict. On enable it fills two summary panels, one from
 * the local save and one from the conflicting cloud save. Each choice hands the pick to the save
 * manager, then closes the screen by firing the back button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CloudSaveConflictManager : MonoBehaviour {

	public Button backButton;

	[Serializable]
	public class SaveConflictInfo
	{
		public Text shipCountText;
		public Text upgradeCountText;
		public Text worldCountText;
		public Text coinCountText;
		public Text dateText;
		public Text timeText;
	}

	public SaveConflictInfo localInfo;
	public SaveConflictInfo cloudInfo;

	public void ChooseCloudSave(){
		Singleton<SaveLoadManager>.Instance.ExtortCloudSaveData();
		backButton.onClick.Invoke();
	}

	public void ChooseLocalSave(){
		Singleton<SaveLoadManager>.Instance.ExtortLocalSaveData();
		backButton.onClick.Invoke();
	}

	void OnEnable(){
		FillSaveInfo(localInfo, Singleton<SaveLoadManager>.Instance.GetLocalSaveData(), true);
		FillSaveInfo(cloudInfo, Singleton<SaveLoadManager>.Instance.GetCloudConflictedSaveData());
	}

	private void FillSaveInfo(SaveConflictInfo saveInfo, SaveLoadManager.SaveData saveData, bool isLocal = false){
		int bought = 0;
		int upgradeCount = 0;
		int worldCount = 0;

		// A missing save leaves that panel's texts as they already were.
		if (saveData == null)
			return;

		foreach(ShipItemInfo info in saveData.shipsInfo.shipItemInfoList){
			if(info.isBought){
				bought++;
				// Upgrade levels are summed only over bought ships; for example, two bought ships
				// with upgrades at levels 1+2 and 3 give 6.
				foreach(UpgradeInfo upgradeInfo in info.upgradeInfoList)
					upgradeCount += upgradeInfo.GetCurrentLevel();
			}
		}

		foreach(WorldItemInfo info in saveData.worldsInfo.worldItemInfoList){
			if(info.isBought){
				worldCount++;
			}
		}

		saveInfo.shipCountText.text		= bought.ToString();
		saveInfo.upgradeCountText.text	= upgradeCount.ToString();
		saveInfo.worldCountText.text	= worldCount.ToString();
		saveInfo.coinCountText.text		= saveData.coins.ToString();
		// The local panel shows a fixed label in place of a date and leaves the time blank.
		if (!isLocal) {
			saveInfo.dateText.text		= saveData.date;
			saveInfo.timeText.text		= saveData.time;
		} else {
			saveInfo.dateText.text		= "ACTUAL";
			saveInfo.timeText.text		= string.Empty;
		}
	}
}
