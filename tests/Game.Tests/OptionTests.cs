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

        /// <summary>The player drags the switch to its other end and lets go. The prefab wires the slider's
        /// change message to the view's handler and its release to OnSliderRelease (prefabs are not written).</summary>
        private static void Flip(View_Option rView, UISlider rSlider, string strHandler)
        {
            rSlider.eventReceiver = rView.gameObject;
            rSlider.functionName = strHandler;
            Assert.True(UICamera.Drag(rSlider.gameObject, new Vector2(rSlider.sliderValue < 0.5f ? 1f : -1f, 0f)));
            PlayerLoop.RunFrames(2);
        }

        [Fact]
        public void SoundAndMusicSwitchOffAndStaySaved()
        {
            View_Option rView = OpenOption();
            Assert.True(NGUI_Main.ClientOption.SOUND);
            Assert.True(NGUI_Main.ClientOption.BGM);

            Flip(rView, rView.sliderSound, "OnSliderChange_Sound");
            Flip(rView, rView.sliderBGM, "OnSliderChange_BGM");

            Assert.Equal(1f, rView.sliderSound.sliderValue);
            Assert.False(NGUI_Main.ClientOption.SOUND);
            Assert.False(NGUI_Main.ClientOption.BGM);
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal(0, PlayerPrefs.GetInt("SOUND", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("BGM", 1));

            // Sound back on: the listener plays again.
            Flip(rView, rView.sliderSound, "OnSliderChange_Sound");
            Assert.True(NGUI_Main.ClientOption.SOUND);
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void ReducedEffectsSwitchOnAndStaysSaved()
        {
            View_Option rView = OpenOption();
            Assert.False(GameMain.UseReduceEffect);

            // Off (1) by default: the drag puts it on.
            Flip(rView, rView.sliderGraphicQuality, "OnSliderChange_GraphicQuality");

            Assert.Equal(0f, rView.sliderGraphicQuality.sliderValue);
            Assert.True(GameMain.UseReduceEffect);
            Assert.Equal(1, PlayerPrefs.GetInt("ReduceEffect", 0));
        }

        [Fact]
        public void PushSwitchOffIsSaved()
        {
            View_Option rView = OpenOption();
            bool bPush = NGUI_Main.ClientOption.Push;

            Flip(rView, rView.sliderPush, "OnSliderChange_Push");

            Assert.Equal(!bPush, NGUI_Main.ClientOption.Push);
            Assert.Equal(bPush ? 0 : 1, PlayerPrefs.GetInt("Push", -1));
        }
    }
}
