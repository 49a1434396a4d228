/*
 * Shows or hides the buy panel for whichever world item the shop scroll has centred. Each frame
 * Update asks the scroll for the closest item. Only when that item's world ID changes does it
 * reload the world info and rewrite the price, distance and previous-world texts. Refresh then
 * decides the panel's visibility and fade, and whether buying with coins is allowed. Awake must
 * run first because it caches the children, images and texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyButtonsVisual : MonoBehaviour {

    public Text coinPriceText;
    public Text dollarPriceText;
    public Text distanceText;
    public Text worldText;

    public Image buyCoinsImage;
    public Button buyCoinsButton;
    public Sprite normalBuyCoins;
    public Sprite disabledBuyCoins;

    public WorldItemInfo actualWorldItemInfo;
    ShopScroll shopScroll;

    /// <summary>
    /// Holds direct children only; SetActiveChildren toggles them together.
    /// </summary>
    List<GameObject> childList;

    public WorldSelectManager worldSelectManager;
    public WorldItemInteraction actualWorldItemInteraction;

    Image[] childImageList;
    Text[] childTextList;

	void Awake () {

        shopScroll = FindObjectOfType<ShopScroll>();
        childList = new List<GameObject>();

        worldSelectManager = FindObjectOfType<WorldSelectManager>();
        // These lists are captured once in Awake, with the same-object component included and
        // inactive children left out, so later children are not faded.
        childImageList = GetComponentsInChildren<Image>();
        childTextList = GetComponentsInChildren<Text>();

        for (int i = 0; i < transform.childCount; i++){
            childList.Add(transform.GetChild(i).gameObject);
        }
	}
		
	void Update () {
       WorldItemInteraction closestWorld = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>();

       // The null check covers the first frame; after that the texts are rewritten only when the
       // centred world changes.
       if(actualWorldItemInfo == null || closestWorld.worldID != actualWorldItemInfo.worldID){
            actualWorldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(closestWorld.worldID);

            var tempWorldItemInteraction = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID);

            coinPriceText.text = tempWorldItemInteraction.priceCoins.ToString();
            distanceText.text = tempWorldItemInteraction.distanceToWin.ToString() + " M";

            // World 1 has no previous world, so worldText keeps whatever it last showed.
            if(tempWorldItemInteraction.worldID > 1){
                worldText.text = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID - 1).name;
            }
       }

        Refresh();
	}

	void Refresh() {
        actualWorldItemInteraction = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID);

        // The panel is shown only for worlds that are neither bought nor locked; otherwise the
        // children are hidden and the rest is skipped.
        SetActiveChildren(!actualWorldItemInfo.isBought && !actualWorldItemInteraction.locked);

        if (!actualWorldItemInfo.isBought && !actualWorldItemInteraction.locked)
        {
            // Mathf.Lerp clamps t to 0..1. A distance factor of 0 gives t 1.5 and alpha 1, a
            // factor of 0.5 gives 0.75, and factors from about 0.67 up give 0.
            float newAlpha = Mathf.Lerp(0, 1, (1 - shopScroll.GetDistanceFactorOfClosestItem()) * 1.5f);
            SetAlphaToChildren(newAlpha);

            // With PadCount at zero the coin button is enabled whatever the credits are. Otherwise
            // it needs priceCoins <= TotalCredits: a price of 500 with 499 credits disables it and
            // shows the disabled sprite.
            if (GameManager.PadC.PadCount() == 0)
            {
                buyCoinsButton.enabled = true;
                buyCoinsImage.sprite = normalBuyCoins;
            }
            else
            {
                bool enableCoinsBuy = (actualWorldItemInteraction.priceCoins <= GameManager.TotalCredits);
                buyCoinsButton.enabled = enableCoinsBuy;

                if (enableCoinsBuy){
                    buyCoinsImage.sprite = normalBuyCoins;
				}else {
					buyCoinsImage.sprite = disabledBuyCoins;
				}
            }	
        }
	}

    void SetActiveChildren(bool value)
    {
        for (int i = 0; i < childList.Count; i++){
            childList[i].SetActive(value);
        }
    }

    void SetAlphaToChildren(float alpha)
    {
        for (int i = 0; i < childImageList.Length; i++)
        {
            Color color = childImageList[i].color;
            color.a = alpha;
            childImageList[i].color = color;
        }

        for (int i = 0; i < childTextList.Length; i++)
        {
            Color color = childTextList[i].color;
            color.a = alpha;
            childTextList[i].color = color;
        }
    }
}
