/*
 * Base icon widget that maps an icon index to an atlas and sprite through an icon list table,
 * shows it on IconSprite, and shows NullSprite for index 0. Every setter funnels into the
 * four-argument SetIconIndex, which caches the applied index in m_idxIcon and skips the lookup
 * when the same index comes again. An atlas is loaded through the asset manager only when the
 * sprite's current atlas has a different name. Subclasses convert their own indexes, such as
 * items, skills, areas and faces, to icon indexes before calling in.
 */
using UnityEngine;
using System;

using ION.Rule;
using ION.Share;

public class Unit_IconBase : MonoBehaviour
{
    public UISprite IconSprite	= null;
	public UISprite NullSprite	= null;			// index가 0일경우 NullSprite가 사용됩니다.

    private UInt32	m_idxIcon	= 0;

	public UInt32	IconIndex { 
		get { return m_idxIcon; } 
		// Setting IconIndex always uses the shared table and always makes the sprite
		// pixel-perfect.
		set { SetIconIndex_impl(value); }
	}
	
	private object	m_userData	= null;
	public object	UserData { get { return m_userData; } set { m_userData = value; } }

	private bool	m_bLock		= false;						// [NOTE]데이터 조작을 위한 오픈..
	public bool		IsLock { get { return m_bLock; } set { m_bLock = value; } }

	private void SetIconIndex_impl(UInt32 idxIcon)
	{
		SetIconIndex(UITableHelper.instance.IconListTable, idxIcon);
	}

	public void SetIconIndex(UInt32 idxIcon, bool bMakePixelPerfect)
	{
		SetIconIndex(UITableHelper.instance.IconListTable, idxIcon, bMakePixelPerfect);
	}
	
	public void SetIconIndex(ION.Share.CIconListTable IconListTable, UInt32 idxIcon)
	{
		SetIconIndex(IconListTable, idxIcon, true);
	}
	
	public void SetIconIndex(ION.Share.CIconListTable IconListTable, UInt32 idxIcon, bool bMakePixelPerfect)
	{
		// Index 0 hides the icon and resets the cached m_idxIcon, so the next nonzero index
		// is applied again.
		if(idxIcon == 0)
		{
			IconSprite.alpha = 0.0f;

			if(NullSprite != null)
			{
				NullSprite.alpha = 1.0f;
			}

			m_idxIcon = 0;
			return;
		}

		IconSprite.alpha = 1.0f;

		if(NullSprite != null)
		{
			NullSprite.alpha = 0.0f;
		}

		// Visibility is restored above even when the index repeats, so only the table lookup and
		// the atlas work are skipped.
		if(m_idxIcon != idxIcon)
		{
		    CIcon icon = null;
            if(IconListTable.LookupData(idxIcon, ref icon))
            {
                // 사용중인 아틀라스에 대한 처리방법은 , UIAssetManager에 정의되어있습니다.
                if(IconSprite.atlas == null || 
                    IconSprite.atlas.name != icon.AtlasName)
                {
                    // Bundled icons load from the UIIcons/ prefix and all others from the static
                    // raw-data folder, with the atlas name appended to either one.
                    string currentIconKindPath = icon.IsUseBundle ? "UIIcons/" : "_NGUI/Raw_Data/UIIconsStatic/";
                    GameObject lObj = (GameObject)GameMain.AssetManager.LoadAsset(currentIconKindPath + icon.AtlasName, typeof(GameObject));
                    if(lObj == null)
                    {
                        // 해당 아틀라스가 없는 경우..
                        CDebugRule.Error("Icon : " + idxIcon + "   Path : " + currentIconKindPath + icon.AtlasName);
                        // Returning here leaves m_idxIcon unchanged, so the same index is tried
                        // again on the next call, while the sprite stays visible with its old
                        // image.
                        return;
                    }
                    UIAtlas lupAtlas = lObj.GetComponent<UIAtlas>();
                    if(lupAtlas == null)
                    {
                        // 해당 아틀라스가 없는 경우..
                        CDebugRule.Error("Icon : " + idxIcon + "   Can't found UIAtlas : " + icon.AtlasName);
                        return;
                    }
                    
                    IconSprite.atlas = lupAtlas;
                }
                if(IconSprite.spriteName != icon.SpriteName)
                {
                    IconSprite.spriteName = icon.SpriteName;
                }
				if(bMakePixelPerfect == true) IconSprite.MakePixelPerfect();
            }
            else
            {
                // A missing table row still records idxIcon below, so later calls with that index
                // do nothing.
                CDebugRule.Error("IconListTable : idxIcon : " + idxIcon);
            }
			
			m_idxIcon = idxIcon;
		}
	}
    
    /// <summary>
    /// A zero kind, or a kind missing from the avatar table, clears the icon to index 0.
    /// </summary>
    public static void SetFaceIcon(Unit_IconBase icon, UInt32 idxKind)
	{
		CAvatarData data = null;
        if(idxKind != 0 && UITableHelper.instance.AvatarDataTable.LookupData(idxKind, ref data))
        {
            icon.IconIndex = data.FaceIconIndex;
        }
        else
        {
            icon.IconIndex = 0;
        }
	}

	//@param	fAlpha	: 0 일경우 투명, 1.0 일경우 불투명..
	public void SetAlpha(float fAlpha)
	{
		// Skipped while the index is 0, which leaves the hidden sprite's color alone.
		if (IconIndex == 0)
			return;
		Color c = IconSprite.color;
		c.a = fAlpha;
		IconSprite.color = c;
	}
}
