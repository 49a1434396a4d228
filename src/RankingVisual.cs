/*
 * Shows the player's rank for the world nearest the center of the shop scroll. Each frame it finds
 * the closest item and caches that world's info when the world changes. The holder shows only when
 * the ranking service is authenticated, the world is bought and a rank of 1 or more is stored. The
 * panel fades with the item's distance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankingVisual : MonoBehaviour {

	public GameObject	holder;
	public Text			rankingText;
	public Button		rankingButton;

	public WorldItemInfo actualWorldItemInfo;

	private ShopScroll shopScroll;
	private List<GameObject> childList;
	public WorldSelectManager worldSelectManager;
	private WorldItemInteraction actualWorldItemInteraction;
	private CanvasGroup canvasGroup;

	private int choosedWorldID = 1;

	private GameManager gameManager;

	void Awake(){
		gameManager				= FindObjectOfType<GameManager>();
		canvasGroup				= GetComponent<CanvasGroup>();
		shopScroll				= FindObjectOfType<ShopScroll>();
		childList				= new List<GameObject>();
		worldSelectManager		= FindObjectOfType<WorldSelectManager>();

		for(int i = 0; i < transform.childCount; i++){
			childList.Add(transform.GetChild(i).gameObject);
		}
	}

	void Update(){
		int place;
		WorldItemInteraction closestItem = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>();
		
		// Lookups rerun only when the closest world differs from the cached one.
		if(actualWorldItemInfo == null || closestItem.worldID != actualWorldItemInfo.worldID){
			actualWorldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(closestItem.worldID);

			choosedWorldID = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID).worldID;
		}

		holder.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated && actualWorldItemInfo.isBought);

		place	= PlayerPrefsAdapter.GetWorldDistanceRank(choosedWorldID);
		if (place<1)
		{
				//no se muestra la thingy
				holder.SetActive(false);
		}

		rankingText.text = RankingUpdater.PlaceInRanking(place);

		Refresh();
	}

	private void Refresh(){
		if(actualWorldItemInfo.isBought){
			// Mathf.Lerp clamps its factor, so distance factors up to about 0.33 give full opacity
			// and 0.5 gives 0.75; unbought worlds keep the last alpha.
			float alpha = Mathf.Lerp(0, 1, (1 - shopScroll.GetDistanceFactorOfClosestItem()) * 1.5f);
			SetAlphaToChildren(alpha);
		}
	}

	private void SetAlphaToChildren(float alpha){
		canvasGroup.alpha = alpha;
	}

	public void OnRankingPressed(){
		gameManager.OnShowSpecificRankingPressed(actualWorldItemInfo.worldID);
	}
}
