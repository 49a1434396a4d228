/*
 * Chooses the interface language and lets the player cycle through it. On the first run, Awake
 * maps the device language to a Language value, stores it in PlayerPrefsAdapter.Language and sets
 * a PlayerPrefs flag so detection never runs again. The label shows the enum name of the stored
 * value. ButtonClick moves to the next value in declaration order, wraps back to EN, and raises
 * ChangeLanguage so listeners such as LanguageParentManager can swap visible text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate, so ButtonClick can invoke it without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public static System.Action ChangeLanguage = () => { };

    /// <summary>
    /// The language is stored as the int of these values, and ButtonClick cycles in declaration
    /// order, so reordering or inserting values changes what saved choices mean.
    /// </summary>
    public enum Language
    {
        EN,
        CN,
        FR,
        DE,
        KR,
        PL,
        ES,
    }

    public Text language;

    void Awake()
    {
        if (PlayerPrefs.GetInt("FirstRunApplicationWithLanguage", 0) == 0)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    PlayerPrefsAdapter.Language = (int)Language.EN;
                    break;
                case SystemLanguage.French:
                    PlayerPrefsAdapter.Language = (int)Language.FR;
                    break;
                case SystemLanguage.German:
                    PlayerPrefsAdapter.Language = (int)Language.DE;
                    break;
                case SystemLanguage.Korean:
                    PlayerPrefsAdapter.Language = (int)Language.KR;
                    break;
                case SystemLanguage.Polish:
                    PlayerPrefsAdapter.Language = (int)Language.PL;
                    break;
                case SystemLanguage.Spanish:
                    PlayerPrefsAdapter.Language = (int)Language.ES;
                    break;
				case SystemLanguage.Chinese:
					PlayerPrefsAdapter.Language = (int)Language.CN;
					break;
				// Device languages with no entry in the enum fall back to English.
				default:
					PlayerPrefsAdapter.Language = (int)Language.EN;
                    break;
            }
            PlayerPrefs.SetInt("FirstRunApplicationWithLanguage", 1);
        }
        language.text = ((Language)PlayerPrefsAdapter.Language).ToString();
    }

    public void ButtonClick()
    {
		// Example: there are seven names, so ES is 6; 6 + 1 >= 7 wraps to EN (0). With CN at 1,
		// the value 2 is below 7 and becomes FR.
		if (PlayerPrefsAdapter.Language + 1 >= System.Enum.GetNames(typeof(Language)).Length)
        {
            PlayerPrefsAdapter.Language = (int)Language.EN;
        }
        else
        {
            PlayerPrefsAdapter.Language++;
        }

        language.text = ((Language)PlayerPrefsAdapter.Language).ToString();
        ChangeLanguage();
    }
}
