/*
 * Fills the existing world selection screen. A WorldSelectManager sits on the screen. A ShopScroll
 * holds one WorldItemInteraction per world, with its price and distance to win. A buy panel is
 * wired to the manager, a ranking panel has its own button, and a ranking updater names the
 * selected world. The world arrays are parallel and indexed in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// World select: the worlds on a scroll, buying them with coins, their places in the rankings.
public static partial class Scenes
{
    /// <summary>
    /// These three arrays share an index, so their lengths must match. The first world is free and
    /// needs no distance.
    /// </summary>
    public static readonly string[] WorldNames = { "CUBUS", "DESERTUM", "SPHAERA" };
    private static readonly int[] WorldPrices = { 0, 5000, 10000 };
    private static readonly int[] WorldDistancesToWin = { 0, 1000, 2000 };
    // Screen pixels between two worlds on the scroll; the scroll's centre is the screen's centre.
    private const float WorldSpacing = 700f;

    /// <summary>
    /// The screen itself comes from BuildMain. This method only adds components and children to it.
    /// </summary>
    static partial void BuildWorlds(MainScene s)
    {
        GameObject screen = s.worldSelectionScreen;
        WorldSelectManager manager = screen.AddComponent<WorldSelectManager>();

        GameObject scrollObject = UIObj("ShopScroll", screen);
        // The scroll is centred at (960, 540) and sized 1920 by 600.
        scrollObject.transform.localPosition = new Vector3(960, 540, 0);
        scrollObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 600);
        ShopScroll scroll = scrollObject.AddComponent<ShopScroll>();
        scroll.content = UIObj("WorldsContent", scrollObject).GetComponent<RectTransform>();
        scrollObject.AddComponent<ButtonScrollableAxisX>().tolerateDistance = 20;
        for (int i = 0; i < WorldNames.Length; i++)
        {
            GameObject world = UIObj(WorldNames[i], scroll.content.gameObject);
            // Worlds are spaced along the content, so SPHAERA, at index 2, sits at x = 1400.
            world.transform.localPosition = new Vector3(i * WorldSpacing, 0, 0);
            world.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 500);
            WorldItemInteraction item = world.AddComponent<WorldItemInteraction>();
            // World ids start at 1, the same ids LevelInfo uses for CUBUS, DESERTUM and SPHAERA.
            item.worldID = i + 1;
            item.priceCoins = WorldPrices[i];
            item.distanceToWin = WorldDistancesToWin[i];
        }

        GameObject buyButtons = UIObj("BuyButtons", screen);
        BuyButtonsVisual visual = buyButtons.AddComponent<BuyButtonsVisual>();
        visual.coinPriceText = Label("CoinPriceText", buyButtons);
        visual.distanceText = Label("DistanceText", buyButtons);
        visual.worldText = Label("PreviousWorldText", buyButtons);
        // Pressing buy calls the manager. The visual holds the button's Image and both named
        // sprites for it.
        visual.buyCoinsButton = Button("BuyCoinsButton", buyButtons, manager.OnBuyCoinsPressed);
        visual.buyCoinsImage = visual.buyCoinsButton.gameObject.AddComponent<Image>();
        visual.normalBuyCoins = NamedSprite("buyCoins_normal");
        visual.disabledBuyCoins = NamedSprite("buyCoins_disabled");

        GameObject ranking = UIObj("RankingVisual", screen);
        ranking.AddComponent<CanvasGroup>();
        RankingVisual rankingVisual = ranking.AddComponent<RankingVisual>();
        rankingVisual.holder = UIObj("RankingHolder", ranking);
        rankingVisual.rankingText = Label("RankingText", rankingVisual.holder);
        // The ranking button calls the RankingVisual it belongs to.
        rankingVisual.rankingButton = Button("RankingButton", rankingVisual.holder, rankingVisual.OnRankingPressed);

        GameObject updater = UIObj("RankingUpdater", screen);
        RankingUpdater rankingUpdater = updater.AddComponent<RankingUpdater>();
        rankingUpdater.holder = UIObj("SelectedWorldRanking", updater);
        rankingUpdater.text = Label("SelectedWorldRankingText", rankingUpdater.holder);
        // The selected world's name label also carries a WorldNamer.
        rankingUpdater.worldNamer = Label("SelectedWorldName", updater).gameObject.AddComponent<WorldNamer>();
    }

    /// <summary>Blank art with a name: code tells sprites apart by name.</summary>
    public static Sprite NamedSprite(string name)
    {
        // The sprite covers a whole new 4 by 4 texture, with its pivot at the centre.
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
