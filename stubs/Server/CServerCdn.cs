// Stand-in for the game's servers: the CDN beside the web daemon (the newest client version, the notice and the download option the client reads at start).
using System;

using ION.Engine;
using ION.Rule;

namespace Server
{
    /// <summary>
    /// The files the client fetches by GET from the CDN root (VersionSetting.CDN_Address):
    /// Version.txt (the newest client version; the stand-in publishes the version it was built
    /// with), Notice.txt (the notice board, maintenance flag and energy button flag, NoticeData's
    /// fields) and DownLoadOption.xml (whether the arena is open and its town button shown, as
    /// DownLoadOptionTable.Load reads it; no event dungeons). Any other file is not found, which
    /// the client's downloaders treat as nothing to fetch.
    /// </summary>
    public class CServerCdn
    {
        public string   Version     = VersionSetting.ClientVersion;
        public bool     bWorking    = false;
        public string   strTitle    = "Notice";
        public string   strNotice   = "Welcome to the town.";
        public int      nShowTime   = 1;
        // Shows the friend list rows' energy buttons (kakao_energy_button_show_android): on, since a
        // notice without it (NoticeData keeps false) leaves the client no way to send energy.
        public bool     bShowEnergy = true;
        // Opens the arena and shows its town button (DownLoadOption.xml's PVP OPEN and ICON): open, as
        // the energy button, so that the arena's jobs can be reached on a start that reads the option.
        public bool     bArenaOpen  = true;

        public string Lookup(string strPath)
        {
            string strFile = strPath.Substring(strPath.LastIndexOf('/') + 1);
            switch (strFile)
            {
                case "Version.txt": return Version;
                case "Notice.txt":  return Notice();
                case "DownLoadOption.xml": return DownLoadOption();
            }
            return null;
        }

        private string Notice()
        {
            string strLanguage = LANGUAGE_FOR_GAME.ENG.ToString();
            JsonDocument rNotice = CServerJson.Object();
            rNotice.AddField("working", bWorking);
            rNotice.AddField("notice_show_time", nShowTime);
            rNotice.AddField("working_notice", Text(strLanguage, "The servers are being looked after."));
            rNotice.AddField("notice_title", Text(strLanguage, strTitle));
            rNotice.AddField("notice", Text(strLanguage, strNotice));
            rNotice.AddField("notice_new", Text(strLanguage, false));
            rNotice.AddField("kakao_energy_button_show_android", bShowEnergy);
            return rNotice.ToString();
        }

        private string DownLoadOption()
        {
            string strOpen = bArenaOpen ? "1" : "0";
            return "<DOWNLOAD_OPTION>\n  <PVP OPEN=\"" + strOpen + "\" ICON=\"" + strOpen + "\" />\n</DOWNLOAD_OPTION>\n";
        }

        private static JsonDocument Text(string strLanguage, string strText)
        {
            JsonDocument rText = CServerJson.Object();
            rText.AddField(strLanguage, strText);
            return rText;
        }

        private static JsonDocument Text(string strLanguage, bool bValue)
        {
            JsonDocument rText = CServerJson.Object();
            rText.AddField(strLanguage, bValue);
            return rText;
        }
    }
}
