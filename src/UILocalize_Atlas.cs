/*
 * Sets targetSprite's atlas to the UIAtlas listed for the current language, or the EN one if that
 * language is not listed. This runs at Start and on each OnLocalize while playing. When neither
 * language is listed, the sprite keeps the atlas it already has.
 */
using UnityEngine;
using System;

public class UILocalize_Atlas : MonoBehaviour
{
	[System.Serializable]
	public class AtlasGroup
	{
		public 	ION.Rule.LOCALIZATION_TYPE	localizationType;
		public	UIAtlas	atlas;
	}

	public		UISprite			targetSprite;
	public		AtlasGroup[]		atlasGroups	= new AtlasGroup[0];

	void Start()
	{
		ION.Rule.CDebugRule.Assert("UILocalize_Atlas::Start () targetSprite != null", targetSprite != null);

		SetAtlas();
	}

	void SetAtlas()
	{
		UIAtlas atlas 			= null;
		// The second lookup runs only if the first fails, so EN is used only as a fallback.
		if(!LookupAtlas(ION.CClientOption.Instance.LocalizationType, ref atlas) && 
				!LookupAtlas(ION.Rule.LOCALIZATION_TYPE.EN, ref atlas))
		{
			return;
		}
		
		targetSprite.atlas		= atlas;
	}

	void OnLocalize() 
	{
		if (!Application.isPlaying) 
			return;

		SetAtlas();
	}

	bool LookupAtlas(ION.Rule.LOCALIZATION_TYPE type, ref UIAtlas rAtlas)
	{
		// The first group with the matching type wins.
		AtlasGroup atlasGroup 		= Array.Find(atlasGroups, delegate(AtlasGroup group){
			return group.localizationType == type;
		});

		if(atlasGroup != null)
		{
			rAtlas	= atlasGroup.atlas;
			return true;
		}
		return false;
	}
}
