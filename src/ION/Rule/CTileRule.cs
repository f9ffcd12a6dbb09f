namespace ION.Rule
{
    using UnityEngine;

    /// 타일 관련 게임 룰을 정의한다.
    public class CTileRule
    {
        // -------------------------------------------------- Property.
        /// 블록당 타일 갯수.
        public const int TILE_COUNT_PER_BLOCK = 5;


        /// 블록 줄당 최대 갯수.
        public const int BLOCK_ROW_MAX_COUNT = 6;


        /// 타일 줄당 최대 갯수.
        public const int TILE_ROW_MAX_COUNT = TILE_COUNT_PER_BLOCK * BLOCK_ROW_MAX_COUNT;


        /// 블록 줄당 사용가능 갯수.
        public const int USEABLE_BLOCK_ROW_MAX_COUNT = 4;


        /// 타일의 폭 혹은 높이.
        public const float TILE_UNIT_SIZE = 1.0f;


        /// 타일의 폭 혹은 높이 절반.
        public const float TILE_UNIT_SIZE_HALF = TILE_UNIT_SIZE * 0.5f;


        /// 블록의 넓이 혹은 높이.
        public const float BLOCK_UNIT_SIZE = (float)TILE_COUNT_PER_BLOCK * TILE_UNIT_SIZE;


        /// 블록의 폭 혹은 높이 절반.
        public const float BLOCK_UNIT_SIZE_HALF = BLOCK_UNIT_SIZE * 0.5f;


        /// 맵 최대 크기.
        public const float MAP_MAX_SIZE = TILE_ROW_MAX_COUNT * TILE_UNIT_SIZE;
    }
}
