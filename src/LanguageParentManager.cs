/*
 * Shows only the child subtree whose Language tag matches the stored language and hides the rest.
 * Children are gathered once in Start, including inactive ones, and the same check runs again on
 * every ChangeLanguage event. If no child matches, the EN child is shown instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LanguageParentManager : MonoBehaviour
{
	private List<Language> languageList;

	private void Start()
	{
		languageList = new List<Language>();

		// Passing true includes inactive children, which is needed because all but one are hidden
		// after the first pass.
		languageList = GetComponentsInChildren<Language>(true).ToList();

		MakeActiveLanguage();

		// Subscribes to a static event, so OnDestroy must remove the handler or the event keeps
		// calling into a destroyed object.
		LanguageManager.ChangeLanguage += MakeActiveLanguage;

	}

	private void OnDestroy()
	{
		LanguageManager.ChangeLanguage -= MakeActiveLanguage;
	}

	private void MakeActiveLanguage()
	{
		bool isLanguageFinded = false;
		foreach (var ll in languageList)
		{
			if ((int) ll.LanguageProp == PlayerPrefsAdapter.Language)
			{
				// Every child tagged with the matching language is activated, not just the first
				// one.
				ll.gameObject.SetActive(true);
				isLanguageFinded = true;
			}
			else
			{
				ll.gameObject.SetActive(false);
			}
		}

		if (!isLanguageFinded)
		{
			languageList.Find(x => x.LanguageProp == LanguageManager.Language.EN).gameObject.SetActive(true);
		}
	}
}
