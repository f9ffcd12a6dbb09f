using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The options from the town: the menu bar's option button opens Dlg_Option with View_Option; each
    /// switch is a two-position slider (0 on, 1 off) the player drags to the other end.
    /// </summary>
    public class OptionTests
    {
        private const string Town = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/";
        private const string MenuBar = Town + "Dlg_TownMain/TownMenuBar";
        private const string Option = Town + "Dlg_Option/View_Option";
        private const string Language = "UIRoot/Dlg_Popup/View_Popup_Language";
        private const string Box = "UIRoot/Dlg_MessageBox/View_MB_TwoButton";

        private static bool Shown(string strPath)
        {
            return PlayerScene.Find(strPath) != null && PlayerScene.Find(strPath).activeInHierarchy;
        }

        /// <summary>The town's option button; returns the view it opens.</summary>
        internal static View_Option OpenOption()
        {
            GameClient.EnterTown();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + MenuBar + " OpenOption", PlayerLoop.RunFrames));
            // Shown: the view has put the version on its label and its switches where the options stand.
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(Option) != null
                && !string.IsNullOrEmpty(PlayerScene.Find(Option).GetComponent<View_Option>().Text_VersionCode.text), 2f));
            return PlayerScene.Find(Option).GetComponent<View_Option>();
        }

        /// <summary>The player drags the switch to its other end and lets go.</summary>
        internal static void Flip(UISlider rSlider)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("drag " + PlayerScene.PathOf(rSlider.gameObject) + (rSlider.sliderValue < 0.5f ? " 1 0" : " -1 0"), PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(2);
        }

        [Fact]
        public void SoundAndMusicSwitchOffAndStaySaved()
        {
            View_Option rView = OpenOption();
            Assert.True(NGUI_Main.ClientOption.SOUND);
            Assert.True(NGUI_Main.ClientOption.BGM);

            Flip(rView.sliderSound);
            Flip(rView.sliderBGM);

            Assert.Equal(1f, rView.sliderSound.sliderValue);
            Assert.False(NGUI_Main.ClientOption.SOUND);
            Assert.False(NGUI_Main.ClientOption.BGM);
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal(0, PlayerPrefs.GetInt("SOUND", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("BGM", 1));

            // Sound back on: the listener plays again.
            Flip(rView.sliderSound);
            Assert.True(NGUI_Main.ClientOption.SOUND);
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void ReducedEffectsSwitchOnAndStaysSaved()
        {
            View_Option rView = OpenOption();
            Assert.False(GameMain.UseReduceEffect);

            // Off (1) by default: the drag puts it on.
            Flip(rView.sliderGraphicQuality);

            Assert.Equal(0f, rView.sliderGraphicQuality.sliderValue);
            Assert.True(GameMain.UseReduceEffect);
            Assert.Equal(1, PlayerPrefs.GetInt("ReduceEffect", 0));
        }

        [Fact]
        public void PushSwitchOffIsSaved()
        {
            View_Option rView = OpenOption();
            bool bPush = NGUI_Main.ClientOption.Push;

            Flip(rView.sliderPush);

            Assert.Equal(!bPush, NGUI_Main.ClientOption.Push);
            Assert.Equal(bPush ? 0 : 1, PlayerPrefs.GetInt("Push", -1));
        }
    
        [Fact]
        public void LanguageChangesAfterTheBoxAndTheLabelsFollow()
        {
            OpenOption();
            Assert.Equal(ION.Rule.LOCALIZATION_TYPE.EN, ION.CClientOption.Instance.LocalizationType);
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + Option + " OnClick_Language", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Shown(Language), 2f));

            // The language in use: nothing to change, the popup stays.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + Language + " OnClick_EN", PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(5);
            Assert.Equal(UI_UNIT_ID.Dlg_Popup, Mgr_EventBox.CurrentBoxID);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + Language + " OnClick_KR", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Shown(Box) && PlayerScene.Find(Box).GetComponent<View_MB_TwoButton>().Text_Message.text != string.Empty, 2f));
            Assert.Equal(UIHelper.STR(200030), PlayerScene.Find(Box).GetComponent<View_MB_TwoButton>().Text_Message.text);
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + Box + " OnClick_Right", PlayerLoop.RunFrames));

            // The tables reload in the new language behind the loading page, then the town's menu is back.
            Assert.True(GameClient.RunUntil(() => !LoadingPageMgr.instance.IsShow() && DlgMgr.instance.IsOpenMainDlg(), 10f));
            Assert.Equal(ION.Rule.LOCALIZATION_TYPE.KR, ION.CClientOption.Instance.LocalizationType);
            Assert.Equal((int)ION.Rule.LOCALIZATION_TYPE.KR, PlayerPrefs.GetInt("eLocalizationType", 0));
            View_Option rView = OpenOption();
            Assert.StartsWith("사용자 ID: ", rView.Text_Kakao_UserID.text);
        }
    }
}
