/*
 * Sets a sprite's atlas and sprite name from the icon table, waiting until every table is ready.
 * Once the lookup either succeeds or finds no entry, the flag stops any further work.
 */
using UnityEngine;

public class StaticIcon : MonoBehaviour
{
	public int		iconIndex;
	public UISprite	IconSprite;

	private bool	m_bSetIconFinish	= false;

	void Update()
	{
		if(m_bSetIconFinish)
			return;

		if(!UITableHelper.instance.IsAllReadyTable)
			return;

		if(IconSprite == null)
		{
			IconSprite				= GetComponent<UISprite>();
		}
		
		// The assert runs on each frame that reaches it, including frames where the sprite is
		// still missing and the method returns.
		ION.Rule.CDebugRule.Assert("StaticIcon error : " + this.name, iconIndex != 0);
		if(IconSprite == null) 
			return;

		uint uiIconIndex			= (uint)iconIndex;	
		ION.Share.CIcon	rIcon		= null;
		if(UITableHelper.instance.IconListTable.LookupData(uiIconIndex, ref rIcon))
		{
			// The atlas is loaded only when the sprite has none or has one with a different name,
			// so a matching atlas is left as it is.
			if(IconSprite.atlas == null || IconSprite.atlas.name != rIcon.AtlasName)
			{
				// IsUseBundle selects the UIIcons prefix; otherwise the path points at the static
				// icon folder.
				string Preface		= rIcon.IsUseBundle ? "UIIcons/" : "_NGUI/Raw_Data/UIIconsStatic/";
				
				GameObject targetObject	= (GameObject) GameMain.AssetManager.LoadAsset(Preface + rIcon.AtlasName, typeof(GameObject));
				
				if(targetObject == null)
				{
					// ¸®¼Ò½º°¡ ¾ø´Â °æ¿ì 
					ION.Rule.CDebugRule.Error("Icon : " + uiIconIndex + "   Path : " + Preface + rIcon.AtlasName);
					// The flag stays false, so the load is tried again and the error logged on
					// every later frame.
					return;
				}
				
				UIAtlas getAtlas	= targetObject.GetComponent<UIAtlas>();
				if(getAtlas == null)
				{
					// ¾ÆÆ² ¾øÀ½
					ION.Rule.CDebugRule.Error("Icon : " + uiIconIndex + "   Can't found UIAtlas : " + rIcon.AtlasName);
					return;
				}

				IconSprite.atlas	= getAtlas;
			}
			
			if(IconSprite.spriteName != rIcon.SpriteName)
			{
				IconSprite.spriteName	= rIcon.SpriteName;
			}
		}
		else
		{
			// »ý¼ºµÈ Icon¿¡ ´ëÇÑ ´Ù½Ã ÇÑ¹ø ´õ È®ÀÎ
			ION.Rule.CDebugRule.Error("Can not found icon index ) : " + uiIconIndex);
		}

		// Also reached when the index is missing, so an unknown index is logged once and never
		// looked up again.
		m_bSetIconFinish		= true;
	}
}
