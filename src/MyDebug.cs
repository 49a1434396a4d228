/*
 * Debug panel actions: toggles a static god-mode flag, flips credits and world records between
 * zero and just over 10000, and clears saved prefs. It also gives static access to a text
 * component found under a child object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyDebug : MonoBehaviour
{

    public static bool GodMode = false;

    public GameObject MyDebugCanvas;
    public GameObject levelSectionNameHandler;
    public Text GodModeButtonText;

    private static Text levelSectionNames;

    private void Awake()
    {
        levelSectionNames = levelSectionNameHandler.transform.Find("levelSectionNames").GetComponent<Text>();
        // With the static flag at its default false, this first call turns god mode on and shows
        // True on the button.
        SwitchGodMode();
    }

    private void Update()
    {
    }

    public static Text GetLevelSectionNamesHandler()
    {
        return levelSectionNames;
    }

    public void SwitchGodMode()
    {
        GodMode = !GodMode;
        GodModeButtonText.text = GodMode.ToString();
    }

    public void SwichMoneyAmount()
    {
        // Works as a toggle: above 10000 it resets to 0, otherwise it sets 10001, so repeated
        // presses alternate.
        if (GameManager.TotalCredits > 10000)
        {
            GameManager.TotalCredits = 0;
        }
        else
        {
            GameManager.TotalCredits = 10001;
        }
    }


    public void SetWorldRecords()
    {
        for (int i = 0; i < GameManager.WorldsInfo.worldItemInfoList.Count; i++)
        {
            WorldItemInfo tmpWorldItemInfo = GameManager.WorldsInfo.worldItemInfoList[i];

            // Each world's record is toggled the same way, on its own value.
            if (tmpWorldItemInfo.record > 10000)
            {
                tmpWorldItemInfo.record = 0;
            }
            else
            {
                tmpWorldItemInfo.record = 10001;
            }
        }
    }

    public void ResetPrefs()
    {
        PlayerPrefs.DeleteAll();
        GameManager.WorldsInfo = new WorldsInfo(2);
    }

    private void OnDestroy()
    {
        Destroy(MyDebugCanvas);
    }
}
