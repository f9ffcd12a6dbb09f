/*
 * Shows only the GameObject listed for the current language and hides every other listed one. This
 * runs at Start and again on each OnLocalize while playing.
 */
using UnityEngine;
using System;

public class UILocalize_Object : MonoBehaviour
{
	[System.Serializable]
	public class AtlasGroup
	{
		public ION.Rule.LOCALIZATION_TYPE	localizationType;
		public GameObject	obj;
	}

	public AtlasGroup[]		atlasGroups				= new AtlasGroup[0];

	void Start()
	{
		SetLocalizeObject();
	}

	void SetLocalizeObject()
	{
		// An unlisted language falls back to EN; if EN is not listed either, the loop below finds
		// no match and all objects stay hidden.
		ION.Rule.LOCALIZATION_TYPE getType 	= GetLocalizationType(ION.CClientOption.Instance.LocalizationType);
		UnityEngine.Debug.Log("LOCALIZATION_TYPE : " + getType);

		for(int i = 0; i < atlasGroups.Length; ++i)
		{
			NGUITools.SetActive(atlasGroups[i].obj, false);
		}

		// Everything is hidden first, so only the first group matching the type becomes active;
		// later duplicates stay off.
		for(int i = 0; i < atlasGroups.Length; ++i)
		{
			if(atlasGroups[i].localizationType == getType)
			{
				NGUITools.SetActive(atlasGroups[i].obj, true);
				break;
			}
		}
	}

	void OnLocalize() 
	{
		if (!Application.isPlaying) 
			return;

		SetLocalizeObject();
	}

	ION.Rule.LOCALIZATION_TYPE GetLocalizationType(ION.Rule.LOCALIZATION_TYPE eType)
	{
		for(int i = 0; i < atlasGroups.Length; ++i)
		{
			if(atlasGroups[i].localizationType == eType)
			{
				return eType;
			}
		}
		return ION.Rule.LOCALIZATION_TYPE.EN;
	}
}
