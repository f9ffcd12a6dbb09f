namespace ION.Rule
{
    using UnityEngine;
    
    /// 스크린 관련 게임 룰을 정의한다.
    public class CScreenRule
    {
        /// 정규 화면 넓이.
        public static float SCREEN_BASE_WIDTH = 960.0f;

        /// 정규 화면 높이.
        public static float SCREEN_BASE_HEIGHT = 640.0f;

        /// 정규 화면 넓이의 절반.
        public static float SCREEN_BASE_WIDTH_HALF = 480.0f;

        /// 정규 화면 높이의 절반.
        public static float SCREEN_BASE_HEIGHT_HALF = 320.0f;

        /// 정규 화면 넓이의 50분의 1.
        public static float SCREEN_BASE_WIDTH_DELTA = 19.2f;

        /// 정규 화면 높이의 50분의 1.
        public static float SCREEN_BASE_HEIGHT_DELTA = 12.8f;

        /// 전면 렌더링 오더.
        public const int FRONT_RENDER_ORDER = 4001;
    }
}
