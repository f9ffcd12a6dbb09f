/*
 * Fills the attached popup list with the names of the loaded localization language assets and
 * selects the current language. It routes the list's selection event to OnLanguageSelection, which
 * sets Localization's current language.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();

		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		if (Localization.instance != null &&
			Localization.instance.languages != null &&
			Localization.instance.languages.Length > 0)
		{
			// Items are cleared only when at least one language exists, so a missing or empty
			// language array leaves the list as it was.
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset ta = Localization.instance.languages[i];
				// Null entries are skipped, so the list can be shorter than the language array.
				if (ta != null) mList.items.Add(ta.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if( Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
		}
	}
}
