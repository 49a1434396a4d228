/*
 * Builds the ship store screen and everything the pad needs to move through it. ShipStoreManager
 * owns the screen and the rounded scroll. PadMenuShipStore sits on the screen and uses a hint
 * sub-screen. Each ship sits on the scroll content with its model, buy button, price label and
 * upgrade rows. A frame, back and play buttons, and a scroll area that ignores those two buttons
 * finish the screen. Every selectable element gets a PadButtonShipStore with a fixed id: 1 for the
 * frame, 2 for back, 3 for play, 4 for a ship's buy button, and 5 to 10 for upgrade buy and info
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The ship store: ships on a rounded scroll, bought with coins with their upgrade levels, and
// the pad's highlight moving between the store's buttons.
public static partial class Scenes
{
    /// <summary>
    /// The length of ShipPrices sets the ship count, and each index is cast to ShipEnum.
    /// ShipUpgrades, ShipMinLevels, ShipMaxLevels and ShipColors must therefore follow the same
    /// ship order.
    /// </summary>
    private static readonly int[] ShipPrices = { 0, 2000, 5000, 10000 };
    // Upgrade rows per ship (PadMenuShipStore has three row slots; the first ship has none).
    private static readonly UpgradeEnum[][] ShipUpgrades =
    {
        new UpgradeEnum[0],
        new[] { UpgradeEnum.Battery, UpgradeEnum.Magnet, UpgradeEnum.Coins },
        new[] { UpgradeEnum.Battery, UpgradeEnum.Coins, UpgradeEnum.Multiplier },
        new[] { UpgradeEnum.Magnet, UpgradeEnum.Coins, UpgradeEnum.Multiplier },
    };
    /// <summary>
    /// A ship's minimum and maximum level apply to every one of its upgrade rows. The maximum also
    /// sets the number of progress bar slices, so the third ship's rows run from level 4 to 12 over
    /// 12 slices.
    /// </summary>
    private static readonly int[] ShipMinLevels = { 0, 0, 4, 8 };
    private static readonly int[] ShipMaxLevels = { 0, 5, 12, 20 };
    private static readonly Color[] ShipColors = { new Color(0.2f, 0.9f, 1f), new Color(0.3f, 1f, 0.3f), new Color(1f, 0.3f, 0.2f), new Color(1f, 0.8f, 0.2f) };
    /// <summary>
    /// This is the horizontal gap between ships on the scroll content, so the fourth ship sits at x
    /// = 2400.
    /// </summary>
    private const float ShipSpacing = 800f;
    /// <summary>
    /// Every upgrade buy button starts with the disabled sprite. ShipStoreVisual receives both
    /// sprites, and NamedSprite gives them their names.
    /// </summary>
    private const string BuyUpgradeSpriteName = "store_shipSkil_buyButton";

    /// <summary>
    /// The store screen is public and static so code outside this builder can reach it once
    /// BuildStore has run.
    /// </summary>
    public static GameObject StoreScreen;

    static partial void BuildStore(MainScene s)
    {
        StoreScreen = Screen("StoreScreen", s.canvas, false);
        GameObject storeManagerObject = Obj("ShipStoreManager");
        ShipStoreManager storeManager = storeManagerObject.AddComponent<ShipStoreManager>();
        storeManager.storeScreen = StoreScreen;

        PadMenuShipStore padMenu = StoreScreen.AddComponent<PadMenuShipStore>();
        padMenu.ssm = storeManager;
        // The hint is a sub-screen of the store. Each row's info button opens it and its own close
        // button hides it.
        GameObject hint = Screen("UpgradeHint", StoreScreen, false);
        padMenu.hintMenu = hint.AddComponent<MenuScreen>();
        Button("UpgradeHintCloseButton", hint, () => hint.SetActive(false));

        GameObject centre = UIObj("ShipsCentre", StoreScreen);
        // This places the scroll at the centre of a 1920 by 1080 layout, the same point as the
        // frame below.
        centre.transform.localPosition = new Vector3(960, 540, 0);
        GameObject content = UIObj("ContentScroll", centre);
        storeManager.roundedScroll = content.AddComponent<RoundedScroll>();
        // The two sprites and the slice template are made once and shared by every ship's rows.
        Sprite buySprite = NamedSprite(BuyUpgradeSpriteName);
        Sprite disabledSprite = NamedSprite("store_shipSkil_disabledButton");
        GameObject slicePrefab = Prefab("Slice");
        slicePrefab.AddComponent<RectTransform>();
        slicePrefab.AddComponent<Image>();
        for (int i = 0; i < ShipPrices.Length; i++)
        {
            StoreShip(content, (ShipEnum)i, hint, buySprite, disabledSprite, slicePrefab);
        }

        GameObject frame = UIObj("ShipFrame", StoreScreen);
        frame.transform.localPosition = new Vector3(960, 540, 0);
        // StorePadButton adds no child highlight for id 1, so the frame's highlight is created and
        // assigned here instead.
        PadButtonShipStore frameButton = StorePadButton(frame, 1, null, false, false);
        frameButton.highlight = UIObj("ShipFrameHighlight", frame, false);
        frameButton.highlight.AddComponent<CanvasGroup>();

        // The back and play buttons both call OnShopExitConfirmed first. Back then shows the menu,
        // and play goes to world selection.
        Button back = Button("StoreBackButton", StoreScreen, () =>
        {
            storeManager.OnShopExitConfirmed();
            s.menuScreen.SetActive(true);
        });
        StorePadButton(back.gameObject, 2, null, true, false);
        Button play = Button("StorePlayButton", StoreScreen, () =>
        {
            storeManager.OnShopExitConfirmed();
            GameManager.OnShowWorldSelectionPressedStatic();
        });
        StorePadButton(play.gameObject, 3, null, true, false);

        // The finger scrolls the ships in the middle band of the screen; taps on the bottom buttons
        // do not pick a ship.
        GameObject scrollArea = UIObj("ScrollArea", StoreScreen);
        ScrollAreaManager scrollManager = scrollArea.AddComponent<ScrollAreaManager>();
        scrollManager.canvas = s.canvas.GetComponent<Canvas>();
        ScrollAreaInput scrollInput = scrollArea.AddComponent<ScrollAreaInput>();
        // These rectangles belong to the two bottom buttons, which are kept out of scrolling.
        scrollInput.ignoreList = new List<RectTransform> { back.GetComponent<RectTransform>(), play.GetComponent<RectTransform>() };
        RectTransform receiver = UIObj("ScrollReceiver", scrollArea).GetComponent<RectTransform>();
        // The receiver spans the full width and the middle half of the height. On a
        // 1080-pixel-tall canvas that is 270 to 810.
        receiver.anchorMin = new Vector2(0f, 0.25f);
        receiver.anchorMax = new Vector2(1f, 0.75f);
        receiver.gameObject.AddComponent<ScrollAreaReceiver>().xAxis = true;
        // The two buttons sit 100 pixels up, mirrored around x = 960.
        back.transform.localPosition = new Vector3(200, 100, 0);
        play.transform.localPosition = new Vector3(1720, 100, 0);

        // The menu's store button does the opposite of back: it hides the menu and shows the
        // store.
        Button("StoreButton", s.menuScreen, () =>
        {
            s.menuScreen.SetActive(false);
            StoreScreen.SetActive(true);
        });
    }

    /// <summary>One ship of the scroll: its buy button and price, and a row per upgrade.</summary>
    private static void StoreShip(GameObject content, ShipEnum ship, GameObject hint, Sprite buySprite, Sprite disabledSprite, GameObject slicePrefab)
    {
        // The ship's enum value indexes every per-ship table.
        int i = (int)ship;
        GameObject item = UIObj(ship.ToString(), content);
        item.transform.localPosition = new Vector3(i * ShipSpacing, 0, 0);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 600);
        ShipInfo shipInfo = item.AddComponent<ShipInfo>();
        shipInfo.upgradeList = new List<Upgrade>();
        ShipStoreInteraction interaction = item.AddComponent<ShipStoreInteraction>();
        interaction.shipEnum = ship;
        interaction.priceCoins = ShipPrices[i];
        // Each ship gets its own model prefab from ShipModel, coloured with its ship colour plus
        // white.
        interaction.shipPrefab = ShipModel(ship.ToString(), ShipColors[(int)ship], Color.white);
        interaction.buyButton = Button(ship + "BuyButton", item);
        // Every ship's buy button shares pad id 4.
        StorePadButton(interaction.buyButton.gameObject, 4, null, true, false);
        ShipStoreVisual visual = item.AddComponent<ShipStoreVisual>();
        visual.priceText = Label(ship + "PriceText", item);
        visual.buyUpgradeSprite = buySprite;
        visual.disabledUpgradeSprite = disabledSprite;

        // The first ship has an empty upgrade list, so it gets no rows.
        for (int row = 0; row < ShipUpgrades[i].Length; row++)
        {
            UpgradeEnum type = ShipUpgrades[i][row];
            GameObject rowObject = UIObj(ship + "_" + type, item);
            // The upgrade type is written through Set by field name. The other fields are set
            // directly.
            Upgrade upgrade = rowObject.AddComponent<Upgrade>().Set("type", type);
            upgrade.minLevel = ShipMinLevels[i];
            upgrade.maxLevel = ShipMaxLevels[i];
            // The base price grows with the ship index: 100 for the second ship and 300 for the
            // fourth.
            upgrade.basePrice = 100 * i;

            GameObject bar = UIObj(ship + "_" + type + "_Levels", rowObject);
            bar.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 20);
            upgrade.progressBar = bar.AddComponent<ProgressBar>();
            upgrade.progressBar.maxSliceQuantity = upgrade.maxLevel;
            upgrade.progressBar.spacing = 20;
            upgrade.progressBar.slicePrefab = slicePrefab;
            upgrade.progressBar.boughtColor = new Color(0f, 1f, 0f);
            upgrade.progressBar.availableColor = Color.white;
            upgrade.progressBar.lockedColor = new Color(0.5f, 0.5f, 0.5f);

            upgrade.buyButton = Button(ship + "_" + type + "_BuyButton", rowObject);
            // The same Image is handed to both pad buttons of the row, so each can reach the row's
            // buy image.
            Image buyImage = upgrade.buyButton.gameObject.AddComponent<Image>();
            buyImage.sprite = disabledSprite;
            upgrade.priceText = Label(ship + "_" + type + "_Price", rowObject);
            // Each row takes two ids: row 0 uses 5 and 6, row 1 uses 7 and 8, and row 2 uses 9 and
            // 10. That matches three row slots.
            StorePadButton(upgrade.buyButton.gameObject, 5 + 2 * row, buyImage, true, false);
            Button info = Button("ButtonInfo", rowObject, () => hint.SetActive(true));
            // The info button is not resettable, has hangInput set, and opens the hint.
            StorePadButton(info.gameObject, 6 + 2 * row, buyImage, false, true);
            shipInfo.upgradeList.Add(upgrade);
        }
    }

    /// <summary>
    /// A store button the pad can select (ids as PadMenuShipStore lays them out); its highlight is a
    /// child tagged Highlight, shown while the pad has it selected.
    /// </summary>
    private static PadButtonShipStore StorePadButton(GameObject go, int id, Image upgradeImage, bool resetable, bool hangInput)
    {
        PadButtonShipStore padButton = go.AddComponent<PadButtonShipStore>();
        padButton.id = id;
        padButton.upgradeImage = upgradeImage;
        padButton.resetable = resetable;
        padButton.hangInput = hangInput;
        // Only the frame, id 1, skips this step, because its highlight is made by the caller.
        if (id != 1)
        {
            // Every info button is named "ButtonInfo", so its highlight takes the row's name plus
            // "_Info" to keep highlight names distinct.
            string owner = go.name == "ButtonInfo" ? go.transform.parent.name + "_Info" : go.name;
            GameObject highlight = UIObj(owner + "Highlight", go, false);
            highlight.tag = "Highlight";
            highlight.AddComponent<CanvasGroup>();
        }
        return padButton;
    }
}
