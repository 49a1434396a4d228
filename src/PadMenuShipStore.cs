/*
 * Moves a gamepad selection over the ship store buttons, using the buttons table that each
 * PadButtonShipStore fills by slot number. Slots 1, 2 and 3 are shared; ship s owns slots s*10+11
 * to s*10+17, where ones digit 1 is clicked to act on an unbought ship and digits 2, 4, 6 and 3,
 * 5, 7 form two columns. Each Update sums the stick Y input, then HandleInput routes d-pad and
 * stick moves to the Handle methods, which pick a new Selected by slot arithmetic. Update then
 * falls back to slot 1 whenever the selection is missing, inactive or has an upgrade image without
 * the buy sprite. Highlights go off before each move and on after it, so only the current
 * selection is lit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class PadMenuShipStore : MonoBehaviour {

    /// <summary>
    /// Indexed by slot number and sized in Start to ship count * 10 + 9, e.g. 3 ships give 39
    /// entries, enough for the top slot 37.
    /// </summary>
    public GameObject[] buttons;
    public ShipStoreManager ssm;
    bool movingEnabled = true;
    public PadButtonShipStore Selected;
    public PadButtonShipStore Scroll;
    public ScrollRect scrollRect;
    public MenuScreen hintMenu;
    bool newButton = true;
    bool inputEnabled = true;
    bool canPause = true;
    /// <summary>
    /// Shared by every stick direction: one analog move blocks all analog moves for 0.3 s, while
    /// d-pad presses are not affected.
    /// </summary>
    bool analogEnable = true;
    /// <summary>
    /// Summed stick Y from the previous frame, compared with input so ScrollMover steps only when
    /// the value changes.
    /// </summary>
    int lastInput;
    int input;
    System.Collections.Generic.List<Upgrade> upgradeList;
    public PadController padController;
    RoundedScroll roundedScroll;
    bool noHighlight;
    int connectedPadCount;
    void Awake()
    {
        
    }
    void AnalogEnable() { analogEnable = true; }
    /// <summary>
    /// Slot 1 uses its assigned highlight object; any other button, or slot 1 without one, toggles
    /// every direct child tagged Highlight.
    /// </summary>
    void HighlightOff() {

        if (Selected != null) { 
       if (Selected.id == 1 && Selected.highlight != null)
        {
            Selected.highlight.gameObject.SetActive(false);
        }
        else
        {
            foreach (Transform child in Selected.transform)
            {
                if (child.tag == "Highlight")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
            }
    }
    void HighlightOn() {
        // Highlights show only while a pad is connected and was the last device used; otherwise
        // they stay off.
        if ( padController.PadCount() > 0 && Selected != null && padController.wasPadControllerLast == true)
        {
            if(Selected.id == 1 && Selected.highlight != null)
            {
                Selected.highlight.gameObject.SetActive(true);
            }
            else
            {
                foreach (Transform child in Selected.transform)
                {
                    if (child.tag == "Highlight")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Re-enables accepts and resets the selection to slot 1, moving the highlight with it.
    /// </summary>
    void CanPause() {
        canPause = true;
        HighlightOff();
        Selected = GetButton(1);
        HighlightOn();
    }
    void HangAccept()
    {
        canPause = true;
    }
    /// <summary>
    /// Maps an axis to -1, 0 or 1 with a dead zone of 0.5; exactly 0.5 or -0.5 gives 0.
    /// </summary>
    int GetSingleInput(float value)
    {
        int product;
        if (value > 0.5f)
        {
            product = 1;
        }
        else if (value < -0.5f)
        {
            product = -1;
        }
        else
        {
            product = 0;
        }

        return product;
    }
    int GetInput()
    {
        int output = 0;

        int leftStickInput = GetSingleInput(padController.getAnalog(ControllerAnalogs.LEFTY));

        int rightStickInput = GetSingleInput(padController.getAnalog(ControllerAnalogs.RIGHTY));
        
        // The two sticks can cancel: left 0.8 and right -0.9 give 1 + -1 = 0, while both at 0.8
        // give 2.
        output = leftStickInput+rightStickInput;

        return output;
    }
    /// <summary>
    /// Each direction tries the d-pad first, then the right stick, then the left stick. The
    /// else-ifs allow at most one move per direction per frame, but different directions can all
    /// fire in the same frame.
    /// </summary>
    void HandleInput()
    {
        if (!noHighlight)
        {
            if (padController.isPressed(ControllerButtons.RIGHT) && inputEnabled)
            {
                HighlightOff();
                HandleRight();
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.RIGHTX) > 0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleRight();
                analogEnable = false;
                // Game_Invoker calls AnalogEnable after 0.3 s, so a held stick repeats its move
                // once every 0.3 s.
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.LEFTX) > 0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleRight();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }

            if (padController.isPressed(ControllerButtons.LEFT) && inputEnabled)
            {
                HighlightOff();
                HandleLeft();
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.RIGHTX) < -0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleLeft();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.LEFTX) < -0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleLeft();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }

            if (padController.isPressed(ControllerButtons.UP) && inputEnabled)
            {
                HighlightOff();
                HandleUp();
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.RIGHTY) < -0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleUp();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.LEFTY) < -0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleUp();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }

            if (padController.isPressed(ControllerButtons.DOWN) && inputEnabled)
            {
                HighlightOff();
                HandleDown();
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.RIGHTY) > 0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleDown();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }
            else if (padController.getAnalog(ControllerAnalogs.LEFTY) > 0.5f && analogEnable == true)
            {
                HighlightOff();
                HandleDown();
                analogEnable = false;
                Game_Invoker.InvokeDelayed(AnalogEnable, 0.3f);
                HighlightOn();
            }
        }

        // Accept fires when BUTA is released, not when it is pressed.
        if (!noHighlight&& padController.isReleased(ControllerButtons.BUTA))
        {
            HighlightOff();
            HandleAccept();
            HighlightOn();
        }
    }
    void HandleAccept()
    {
        // Slot 1 acts on the ship at the scroll centre: a bought ship leaves the store for world
        // selection, and an unbought one clicks that ship's slot s*10+11, e.g. slot 31 for ship 2.
        if (Selected.id == 1)
        {
            var itemInfo = GameManager.ShipsInfo.GetShipItemInfo(roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum);
            var shopInteraction = roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>();

            if (itemInfo.isBought && shopInteraction.shipEnum == roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum)
            {
                ssm.OnShopExitConfirmed();
                GameManager.OnShowWorldSelectionPressedStatic();
            }
            else if(!itemInfo.isBought && shopInteraction.shipEnum == roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum)
            {
                GetButton((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum*10+11).GetComponent<Button>().onClick.Invoke();
            }
        }
        else
        {
            // canPause is cleared for 0.3 s after a resetable click, so repeated releases in that
            // window do nothing.
            if (canPause)
            {

                // A hangInput button pressed while the hint menu is open falls through to the
                // resetable check below.
                if (Selected.hangInput && !hintMenu.gameObject.activeInHierarchy)
                {
                    Selected.GetComponent<Button>().onClick.Invoke();

                }
                else
                {
                    if (Selected.resetable)
                    {
                        Debug.Log("test");
                        Selected.GetComponent<Button>().onClick.Invoke();

                        canPause = false;

                        // Invoke by method name calls HangAccept after 0.3 s, which restores
                        // canPause.
                        Invoke("HangAccept", 0.3f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Right moves from a column toward the ship's x1 slot or slot 1; from slot 3 nothing changes.
    /// </summary>
    void HandleRight()
    {
        if (Selected.id == 1)
        {
            // Slot 1 goes right to slot 3, and slot 2 goes to slot 1.
            Selected = GetButton(3);
        }
        else if (Selected.id == 2)
        {
            Selected = GetButton(1);
        }
        else if (Selected.id == 3)
        {

        }
        else if (Selected.id % 10 == 1)
        {
            // The ship's x1 slot always goes to slot 1 on Right.
            Selected = GetButton(1);
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // Even slots go to the ship's x1 slot, e.g. 34 - 3 = 31, when it is active, and to
            // slot 1 otherwise.
            if (Selected.id % 10 == 2 && GetButton(Selected.id - 1).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 1);
            }
            else if (Selected.id % 10 == 4 && GetButton(Selected.id - 3).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 3);
            }
            else if (Selected.id % 10 == 6 && GetButton(Selected.id - 5).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 5);
            }
            else
            {
                Selected = GetButton(1);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            // Odd slots step to even slot id - 1 only while it is active and this button shows the
            // buy sprite; otherwise they go to slot 1.
            if (GetButton(Selected.id - 1).gameObject.activeInHierarchy && Selected.upgradeImage.sprite.name== "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id - 1);
            }
            else
            {
                Selected = GetButton(1);
            }
        }


    }
    /// <summary>
    /// Left from slot 1 goes to slot 2 for ship 0. For other ships it takes the first of s*10+12,
    /// 14 and 16 that shows the buy sprite, then the first of 13, 15 and 17 that does not. If none
    /// matches, Selected stays on slot 1.
    /// </summary>
    void HandleLeft()
    {
        if (Selected.id == 1)
        {
            if ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum > 0)
            {
                var shipButton = (int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum * 10;
                // Slots +12 and +13 are read through GetDefinitiveButton without a null check, so
                // they must exist for every ship above 0.
                if (GetDefinitiveButton(shipButton + 12).upgradeImage.sprite.name == "store_shipSkil_buyButton")
                {
                    Selected = GetButton(shipButton + 12);
                }
                else if (!(GetDefinitiveButton(shipButton + 14) == null) && GetDefinitiveButton(shipButton + 14).upgradeImage.sprite.name== "store_shipSkil_buyButton")
                {
                    Selected = GetButton(shipButton + 14);
                }
                else if (!(GetDefinitiveButton(shipButton + 16) == null) && GetDefinitiveButton(shipButton + 16).upgradeImage.sprite.name == "store_shipSkil_buyButton")
                {
                    Selected = GetButton(shipButton + 16);
                }
                else if (!(GetDefinitiveButton(shipButton + 13).upgradeImage.sprite.name == "store_shipSkil_buyButton"))
                {
                    UnityEngine.Debug.Log(GetButton(shipButton + 13));
                    Selected = GetButton(shipButton + 13);
                }
                else if (!(GetDefinitiveButton(shipButton + 15) == null) && !(GetDefinitiveButton(shipButton + 15).upgradeImage.sprite.name == "store_shipSkil_buyButton"))
                {
                    Selected = GetButton(shipButton + 15);
                }
                else if (!(GetDefinitiveButton(shipButton + 17) == null) && !(GetDefinitiveButton(shipButton + 17).upgradeImage.sprite.name == "store_shipSkil_buyButton"))
                {
                    Selected = GetButton(shipButton + 17);
                }
            }
            else
            {
                Selected = GetButton(2);
            }

        }
        else if (Selected.id == 2)
        {
        }
        else if (Selected.id == 3)
        {
            Selected = GetButton(2);
        }
        else if (Selected.id % 10 == 1)
        {
            // From x1 Left goes to x3, e.g. 31 to 33; an empty slot keeps the selection because
            // GetButton returns Selected.
            Selected = GetButton(Selected.id + 2);
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // Even slots go to their odd partner, e.g. 34 to 35.
            Selected = GetButton(Selected.id + 1);
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            // From x3, x5 or x7 Left goes to slot 2.
            Selected = GetButton(2);
        }
    }
    /// <summary>
    /// Called from HandleUp and HandleDown only while slot 1 is selected.
    /// </summary>
    void ScrollMover()
    {
       
        // The stick scrolls only on the frame its value changes, so holding it moves one ship (both
        // sticks together too); the limits keep the index in 0 to quantity - 1.
        if (input != 0 && lastInput != input)
        {
            if (((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != 0 && input < 0) || ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != ssm.GetShipsQuantity() - 1 && input > 0))
            {
                roundedScroll.GetShipToCenter((ShipEnum)((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum + Math.Sign(input)));
            }
        }

        // D-pad Down steps to the previous ship and Up to the next. The stick path above steps by
        // the sign of input, so negative Y goes to the previous ship. A d-pad press and a stick
        // change in the same frame can step twice.
        if (padController.isPressed(ControllerButtons.DOWN))
        {
            if((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != 0 )
            {
                roundedScroll.GetShipToCenter((ShipEnum)((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum-1));
            }
            
        }
        if (padController.isPressed(ControllerButtons.UP))
        {
            if ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != ssm.GetShipsQuantity()-1)
            {
                roundedScroll.GetShipToCenter((ShipEnum)((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum + 1));
            }
        }
    }
    /// <summary>
    /// Up from slot 1 scrolls ships. From slot 2 it goes to the highest existing odd slot of the
    /// centred ship, trying +17, then +15, then +13, else slot 1; for ship 0 it goes straight to
    /// slot 1.
    /// </summary>
    void HandleUp()
    {
        if (Selected.id == 1)
        {
            ScrollMover();
        }
        else if (Selected.id == 2)
        {
            if ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum > 0)
            {
                var shipButton = (int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum * 10;
                if(GetDefinitiveButton(shipButton + 17)!=null)
                {
                    Selected = GetButton(shipButton + 17);
                }
                else if (GetDefinitiveButton(shipButton + 15) != null)
                {
                    Selected = GetButton(shipButton + 15);
                }
                else if (GetDefinitiveButton(shipButton + 13) != null)
                {
                    Selected = GetButton(shipButton + 13);
                }
                else
                {
                    Selected = GetButton(1);
                }
            }
            else
            {
                Selected = GetButton(1);
            }
        }
        else if (Selected.id == 3)
        {
            Selected = GetButton(1);

        }
        else if (Selected.id % 10 == 1)
        {
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // x4 and x6 go up to id - 2 when it shows the buy sprite; x6 can skip to id - 4
            // instead, e.g. 36 to 32.
            if ((Selected.id % 10 == 4 || Selected.id % 10 == 6) && GetButton(Selected.id - 2).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id - 2);
            }
            else if (Selected.id % 10 == 6 && GetButton(Selected.id - 4).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id - 4);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            // x5 and x7 move up two slots; x3 stays.
            if (Selected.id % 10 == 5 || Selected.id % 10 == 7)
            {
                Selected = GetButton(Selected.id - 2);
            }
        }
    }
    /// <summary>
    /// Down mirrors Up: slot 1 scrolls, while slots 2, 3 and x1 do nothing.
    /// </summary>
    void HandleDown()
    {
         if ( Selected.id == 1)
        {
            ScrollMover();
        }
        else if (Selected.id == 2)
        {

        }
        else if (Selected.id == 3)
        {
        }
        else if (Selected.id % 10 == 1)
        {
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // x2 and x4 go to id + 2 when it shows the buy sprite, and x2 can skip to id + 4, e.g.
            // 32 to 36.
            if ((Selected.id % 10 == 2 || Selected.id % 10 == 4) && GetButton(Selected.id + 2).upgradeImage.sprite.name != null && GetButton(Selected.id + 2).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id + 2);
            }
            else if (Selected.id % 10 == 2 && GetButton(Selected.id + 4).upgradeImage.sprite.name != null && GetButton(Selected.id + 4).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id + 4);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            if (Selected.id % 10 == 3 || Selected.id % 10 == 5)
            {
                // GetButton returns Selected for an empty slot, so this comparison detects that id
                // + 2 is unfilled and sends the selection to slot 2.
                if (GetButton(Selected.id + 2) != Selected)
                {
                    Selected = GetButton(Selected.id + 2);
                }
                else
                {
                    Selected = GetButton(2);
                }
            }
            else if (Selected.id % 10 == 7)
            { Selected = GetButton(2); }
        }
    }
    // Use this for initialization
    void Start () {
        // Array.Resize keeps existing entries and adds null slots up to the new length.
        System.Array.Resize(ref buttons, ssm.GetShipsQuantity() * 10 + 9);
        // Both lookups go by scene object name, so renaming ContentScroll or PadController breaks
        // them.
        roundedScroll = GameObject.Find("ContentScroll").GetComponent<RoundedScroll>();

        padController = GameObject.Find("PadController").GetComponent<PadController>();
    }
    // Update is called once per frame
    void Update () {

        // Highlights clear on every frame where the pad was not the last device used.
        if (padController.wasPadControllerLast == false)
        {
            HighlightOff();
        }

        connectedPadCount = padController.PadCount();

        // input is read before HandleInput so ScrollMover compares this frame's value against
        // lastInput, which is only updated at the end of Update.
        input = GetInput();
        HandleInput();

        if (Selected == null)
        {
            Selected = GetButton(1);
            HighlightOn();
        }
        // A button whose upgrade image does not show the buy sprite cannot stay selected, except
        // the one named ButtonInfo; the selection falls back to slot 1.
        if (Selected.upgradeImage!=null && Selected.upgradeImage.sprite.name!= "store_shipSkil_buyButton" && Selected.name != "ButtonInfo")
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }

        if (Selected.id % 10 == 1 && Selected.id != 1&& !Selected.gameObject.activeInHierarchy)
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }
        // Any inactive selection, including an x1 slot, returns to slot 1.
        if (!Selected.gameObject.activeInHierarchy)
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }
        lastInput = input;
    }

    /// <summary>
    /// Returns the current selection for an empty slot, so moves into missing slots leave Selected
    /// unchanged; index must be inside the array.
    /// </summary>
    public PadButtonShipStore GetButton(int index)
    {
        if (buttons[index] != null)
        {
            return buttons[index].GetComponent<PadButtonShipStore>();
        }
        return Selected;
    }
    /// <summary>
    /// Returns null for an empty slot, so callers can test whether a slot exists.
    /// </summary>
    public PadButtonShipStore GetDefinitiveButton(int index)
    {
        if (buttons[index] != null)
        {
            return buttons[index].GetComponent<PadButtonShipStore>();
        }
        return null;
    }

}
