/*
 * Shows the full-screen promo image chosen by CustomAdsManager, hides itself when no ad can be
 * shown, and opens the chosen game's store page on tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenCustomAdsManager : MonoBehaviour
{
    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image adsImage;

    private bool canOpenAds;
    private int numberOfUpdate;

    void Start()
    {
    }

    private void Awake()
    {
    }

    void Update()
    {
    }

    public void LoadFullScreenAds()
    {
        canOpenAds = customAdsManager.CanShowAds();
        if (canOpenAds)
        {
            // The sprite loader takes the prefixed name, that is, FullScreen followed by the game
            // name.
            adsImage.sprite = ButtonCustomAdsManager.LoadAdsSprite(customAdsManager.FullScreenAdsGameName);
        }
        gameObject.SetActive(canOpenAds);
    }

    public float RatioFactor()
    {
        float ratioFactor = 0f;
        float screenRatio = 0f;
        // Maps the screen's short-to-long side ratio to 0 at 9:16 and to 1 at 3:4; for example,
        // 2:3 gives (0.667 - 0.5625) / 0.1875 ≈ 0.56. Ratios outside that span give values below 0
        // or above 1.
        float destinationRatio = 9 / 16f;
        float minRatio = 3 / 4f;

        if (IsPortrait())
        {
            screenRatio = (float)Screen.width / (float)Screen.height;
        }
        else
        {
            screenRatio = (float)Screen.height / (float)Screen.width;
        }

        var maxRatioDist = minRatio - destinationRatio;
        var screenRatioDist = screenRatio - destinationRatio;
        ratioFactor = screenRatioDist / maxRatioDist;

        return ratioFactor;
    }

    private bool IsPortrait()
    {
        return Screen.height > Screen.width;
    }

    public void StartGameOrStore()
    {
        Application.OpenURL(ButtonCustomAdsManager.StoreUrl + customAdsManager.GetFullScreenGameId());
    }

    public void OnCloseAdsClick()
    {
        gameObject.SetActive(false);
    }

    private void ReconnectGameCenter()
    {
    }
}
