/*
 * Marks a UI subtree as belonging to one language and turns off raycasting on the first Text
 * component found on it or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {

    [SerializeField]
    LanguageManager.Language language;

    public LanguageManager.Language LanguageProp { get { return language; } }

    void Awake()
    {
        GetComponentInChildren<Text>().raycastTarget = false;
    }
}
