/*
 * Parses a notice JSON string into flags, counts and per-language text. The constructor reads the
 * scalar fields at once and keeps the nested objects for the getters. Each getter looks up the
 * field named by the language enum's ToString and falls back to an empty string or false when that
 * field is missing. isOK becomes true only when the string parses to a JSON object; otherwise
 * every member keeps its default.
 */
using ION.Rule;

public class NoticeData
{
    private bool m_bWorking;
    private bool m_bOK; //서버와 통신이 잘 되었는지를 판단한다.

    private JSONObject m_Working_Notice_Jason;
    private JSONObject m_Notice_Tile_Jason;     //팝업창 타이틀.
    private JSONObject m_Notice_Jason;
    private JSONObject m_EventURL_Android_Jason;    //안드로이드는 이 항목을 사용함.
    private JSONObject m_TitleURL;
    private JSONObject m_NoticeURL;
    private JSONObject m_NoticeNew;     //공지에 새글이 있으면 NEW표시를 해줘야 한다.

    private int m_nNoticeShowTime;
    private int m_nKakaoMessageCountMax;
    private int m_nKakaoInviteMessageCountMax;
    private bool m_bShowKakaoEnergy;

    public NoticeData(string strJSON)
    {
        JSONObject rJawnSan = new JSONObject(strJSON, false);
        if (rJawnSan.type == JSONObject.Type.OBJECT)
        {
            this.m_bWorking = rJawnSan.GetField("working").b;
            // The cast truncates toward zero, so 4.9 would become 4. These two fields are read
            // without a presence check, unlike the three after them.
            this.m_nNoticeShowTime = (int)rJawnSan.GetField("notice_show_time").n;

            // One local is reused for the three optional fields; a field that is missing leaves
            // its member at 0 or false.
            JSONObject rGetKakaoMessageCountMax = rJawnSan.GetField("kakao_message_count_max");
            if (rGetKakaoMessageCountMax != null)
                this.m_nKakaoMessageCountMax = (int)rGetKakaoMessageCountMax.n;

            rGetKakaoMessageCountMax = rJawnSan.GetField("kakao_invite_message_count_max");
            if (rGetKakaoMessageCountMax != null)
                this.m_nKakaoInviteMessageCountMax = (int)rGetKakaoMessageCountMax.n;

            rGetKakaoMessageCountMax = rJawnSan.GetField("kakao_energy_button_show_android");
            if (rGetKakaoMessageCountMax != null)
                this.m_bShowKakaoEnergy = rGetKakaoMessageCountMax.b;

            // The nested objects are kept as they are, null when absent, and each getter reads
            // them by language.
            this.m_Working_Notice_Jason = rJawnSan.GetField("working_notice");
            this.m_Notice_Tile_Jason = rJawnSan.GetField("notice_title");
            this.m_Notice_Jason = rJawnSan.GetField("notice");
            this.m_EventURL_Android_Jason = rJawnSan.GetField("event_url_android");
            this.m_TitleURL = rJawnSan.GetField("title_url_android");
            this.m_NoticeURL = rJawnSan.GetField("notice_url_android");
            this.m_NoticeNew = rJawnSan.GetField("notice_new");
            // Set last, after every field has been read.
            this.m_bOK = true;
        }
    }

    public bool isOK
    {
        get { return m_bOK; }
        set { m_bOK = value; }
    }

    public bool Working
    {
        get { return this.m_bWorking; }
    }

    public int NoticeShowTime
    {
        get { return this.m_nNoticeShowTime; }
    }

    public int KaKaoMessageCountMax
    {
        get { return this.m_nKakaoMessageCountMax; }
    }
    public int KaKaoInviteMessageCountMax
    {
        get { return this.m_nKakaoInviteMessageCountMax; }
    }

    public bool IsShowKakaoEnergy
    {
        get { return this.m_bShowKakaoEnergy; }
    }


    /// <summary>
    /// The key is the enum member name from ToString, so the JSON has to spell each language the
    /// same way. A missing language gives an empty string.
    /// </summary>
    public string GetWorkingNotice(LANGUAGE_FOR_GAME eLang)
    {
        JSONObject rGetField = this.m_Working_Notice_Jason.GetField(eLang.ToString());
        if (rGetField != null)
            return rGetField.str;

        return string.Empty;
    }

    public string GetNoticeTitle(LANGUAGE_FOR_GAME eLang)
    {
        JSONObject rGetField = this.m_Notice_Tile_Jason.GetField(eLang.ToString());
        if (rGetField != null)
            return rGetField.str;

        return string.Empty;
    }

    public string GetNotice(LANGUAGE_FOR_GAME eLang)
    {
        JSONObject rGetField = this.m_Notice_Jason.GetField(eLang.ToString());
        if (rGetField != null)
            return rGetField.str;

        return string.Empty;
    }

    /// <summary>
    /// Unlike the three getters above, this getter and the ones below also handle a missing parent
    /// object, returning an empty string or false.
    /// </summary>
    public string GetEventURL(LANGUAGE_FOR_GAME eLang)
    {
        if (this.m_EventURL_Android_Jason != null)
        {
            JSONObject rGetField = this.m_EventURL_Android_Jason.GetField(eLang.ToString());
            if (rGetField != null)
                return rGetField.str;
        }

        return string.Empty;
    }

    public string GetTitleURL(LANGUAGE_FOR_GAME eLang)
    {
        if (this.m_TitleURL != null)
        {
            JSONObject rGetField = this.m_TitleURL.GetField(eLang.ToString());
            if (rGetField != null)
                return rGetField.str;
        }

        return string.Empty;
    }

    public string GetNoticeURL(LANGUAGE_FOR_GAME eLang)
    {
        if (this.m_NoticeURL != null)
        {
            JSONObject rGetField = this.m_NoticeURL.GetField(eLang.ToString());
            if (rGetField != null)
                return rGetField.str;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the stored boolean; a missing object or a missing language gives false.
    /// </summary>
    public bool GetNoticeNew(LANGUAGE_FOR_GAME eLang)
    {
        if (this.m_NoticeNew != null)
        {
            JSONObject rGetField = this.m_NoticeNew.GetField(eLang.ToString());
            if (rGetField != null)
                return rGetField.b;
        }

        return false;
    }
}
