/*
 * Switches the UI's shared fonts to match the client's localization setting. Start publishes the
 * instance in This and applies the fonts. ReloadTable sets a flag, shows a loading image and
 * reloads the tables; Update then waits for all tables before applying fonts again, hiding the
 * loading image and opening the main dialog.
 */
using UnityEngine;
using System;

public class UILocalizeMgr : MonoBehaviour
{
	public static UILocalizeMgr This;
	
	[System.Serializable]
	public class LocalFonts
    {
        public ION.Rule.LOCALIZATION_TYPE eType;	// Ã¶ÀÚ Å¸ÀÔ (UIHelper.languageType¿¡¼­ »ç¿ë) 
        
        public UIFont font;			// Çöµ¿È¿°ú °°Àº È¿°ú¸¦ ÃÖ´ëÇÑ ºÙÀÌÁö ¾ÊÀ¸¹Ç·Î
        public UIFont font_chat;	// Ã¤ÆÃ¡¦Æ÷Åä ÇØµ¸¿ë ÆùÆ®
    }
	/// <summary>
	/// Lookups take the first entry with a matching type, so a later duplicate type is ignored.
	/// </summary>
	public LocalFonts[] localFonts = new LocalFonts[0];

	public UIFont targetFont_Normal;
	public UIFont targetFont_Chat;
	
	void Start () 
	{
		This	= this;
		
		ChangeFont(true);
	}
	
	bool m_bReloadTable		= false;
	void Update()
	{
		if(m_bReloadTable == true)
		{
			if(UITableHelper.instance.IsAllReadyTable == true)
			{
				m_bReloadTable	= false;
				ChangeFont(false);
			}
		}
	}
	
	public void ReloadTable()
	{
		m_bReloadTable			= true;
		
		NGUI_Main.Instance.ShowLoadingImage(LoadingPageMgr.LOADING_TYPE.Image);
		
		UITableHelper.instance.ReLoadTable();
	}
	
	private void ChangeFont(bool bStart)
	{
		LocalFonts	target			= null;

		ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "ChangeFont : " + ION.CClientOption.Instance.LocalizationType );

        // The EN entry is used when the configured language has none. With neither, no font
        // changes and no OnLocalize broadcast happen, and during a reload the loading image is
        // left showing.
        if ( !LookupFont(ION.CClientOption.Instance.LocalizationType, ref target) )
		{
			ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "ChangeFont : NotFound " + ION.CClientOption.Instance.LocalizationType  );

			if ( !LookupFont(ION.Rule.LOCALIZATION_TYPE.EN, ref target) )
			{
				ION.Rule.CDebugRule.Error("ChangeFont() error!!! : LOCALIZATION_TYPE.EN");
				return;
			}
		}

		ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.INFORMATION, "ChangeFont : FontName " + target.font.name  );

		// Setting replacement on the two target fonts makes labels that reference them draw with
		// the chosen language's fonts.
		targetFont_Normal.replacement 	= target.font;
		targetFont_Chat.replacement 	= target.font_chat;

		targetFont_Normal.replacement.InitTexture();
		targetFont_Chat.replacement.InitTexture();

		// To apply it to all the UILabel at all the time. Different between "text_lang1" and "text_lang2".
		UIRoot.Broadcast("OnLocalize", this);

		if(bStart == false)
		{
			NGUI_Main.Instance.ShowLoadingImage(false);
		
			DlgMgr.instance.OpenMainDlg();
		}
	}
	
	private bool LookupFont(ION.Rule.LOCALIZATION_TYPE eType, ref LocalFonts rFont)
	{
		LocalFonts find 		= Array.Find(localFonts, delegate(LocalFonts font)
		{
			return font.eType == eType;
		} );

		if(find != null)
		{
			rFont	= find;
			return true;
		}

		return false;
	}
	
	public bool IsLocalFont(UIFont target)
	{
		// Matches by name rather than by reference, and only against each entry's normal font, not
		// the chat font.
		return Array.Find( localFonts, delegate(LocalFonts font)
		{
			return font.font.name == target.name;
		} ) != null;
	}
}
