using ION.Rule;

namespace ION.Share {
    /// <summary>
    /// for loading scene(Game Scene)
    /// </summary>
    public class CStageData {

        /// <summary>
        /// Left null when the STAGE node has no SCENE or BGM_PATH attribute.
        /// </summary>
        public string           m_strSceneName      = null;         //load scene name.
        public string           m_strBgmPath        = null;         //custom bgm.        
        public CAMERA_SETTING   m_eCameraSetting;                   // get from stage_data.
    }
}
