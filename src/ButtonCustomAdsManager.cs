using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cross-promo button: shows the picked game's icon and opens that game's store page on click.
/// </summary>
public class ButtonCustomAdsManager : MonoBehaviour
{
    public const string StoreUrl = "market://details?id=";

    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image adsImage;

    /// <summary>
    /// The button stays hidden until a game is picked and all its images are on disk.
    /// </summary>
    public void LoadButtonAds()
    {
        bool canShowAds = customAdsManager.CanShowAds();
        if (canShowAds)
        {
            adsImage.sprite = LoadAdsSprite(customAdsManager.ButtonAdsGameName);
        }
        gameObject.SetActive(canShowAds);
    }

    public void StartGameOrStore()
    {
        Application.OpenURL(StoreUrl + customAdsManager.GetButtonGameId());
    }

    /// <summary>
    /// Reads an image that PlayFabManager saved in persistent data ("Icon" or "FullScreen" plus
    /// the game name, as a jpg).
    /// </summary>
    public static Sprite LoadAdsSprite(string imageName)
    {
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + imageName + ".jpg"));
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
