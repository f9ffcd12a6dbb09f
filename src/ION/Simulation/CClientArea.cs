/*
 * Represents a client area: a simulation field that loads its indices and table row from an area
 * stream, splits itself into cells, and routes subscribers and placed items to its cell inventory.
 * Load needs CellInventory and GachaInventory to be assigned first. It loads the base, then both
 * inventories, then reads the area and stage indices, looks up the area data row and splits cells
 * by that row's cell size. The scene, sort and PvP properties read that row, so they are usable
 * only between a successful Load and Save, which clears it.
 */
using System;
using ION.Rule;
using ION.Math;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// 클라이언트 에리어
    /// </summary>
    public class CClientArea : CSimulationField
    {
        // 인벤토리
        protected CClientCellInventory m_rCellInventory = null;
        /// <summary>
        /// Like the cell inventory, this must be assigned through its property before Load, which
        /// calls Load on it.
        /// </summary>
        protected CClientGachaInventory m_rGachaInventory = null;
        // 영역 인덱스
        private uint m_idxArea = 0;
        // 스테이지 인덱스
        private uint m_idxStage = 0;
        // 영역 데이터
        protected CAreaData m_rAreaData = null;
        /// <summary>
        /// Stays false unless Load reads an area whose sort type is dungeon.
        /// </summary>
        private bool m_bMaster = false;

        //----------------------
        // 캐싱 프로퍼티
        //----------------------
        protected ION.Share.CClientShareComponent ShareComponent { get { return ION.Share.CClientShareComponent.Instance; } }
        // 셀 인벤토리
        public CClientCellInventory CellInventory
        {
            get { return m_rCellInventory; }
            set
            {
                m_rCellInventory = value;
                // The inventory is told this area owns it; a null value throws here.
                m_rCellInventory.Owner = Self;
            }
        }
        // 가챠 인벤토리
        public CClientGachaInventory GachaInventory
        {
            get { return m_rGachaInventory; }
            set
            {
                m_rGachaInventory = value;
                m_rGachaInventory.Owner = Self;
            }
        }
        // 영역 인덱스
		public uint AreaIndex { get { return m_idxArea; } protected set { m_idxArea = value; } }
        // 스테이지 인덱스
        public uint StageIndex { get { return m_idxStage; } set { m_idxStage = value; } }
        // 씬 인덱스
        public uint SceneIndex { get { return (uint)m_rAreaData.SceneNumber; } }
        // 서버 영역 종류
        public AREA_SORT_TYPE SortType { get { return m_rAreaData.SortType; } }
        // 결투 유무
        public bool IsPlayerKill { get { return m_rAreaData.IsPlayerKill; } }
        // 팀 당 제한 인원수
        public int PvpTeamLimitCount { get { return m_rAreaData.PvpTeamLimit; } }
        // PvP 대상 유닛 인덱스
        public uint PvpTargetUnitIndex { get { return m_rAreaData.PvpTargetUnit; } }
        // 던전 오너 여부
        public bool IsDungeonMaster { get { return m_bMaster; } protected set { m_bMaster = value; } }

        //----------------------
        // 생성자
        //----------------------
        public CClientArea(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            // Only identities of type AREA are expected for this class.
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.AREA);
        }

        //----------------------
        //---> 행동 매소드
        //----------------------
        // 로드
        public override bool Load(ISimulationStream rStream)
        {
            // 부모 데이터 로드
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            // 멤버 데이터 로드
            if (!CellInventory.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            // Loaded after the cell inventory; a failure at any step stops Load before the area
            // data is read.
            if (!GachaInventory.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            // 스트림
            CAreaStream rAreaStream = rStream as CAreaStream;
            // The stream must be a CAreaStream; the as cast yields null otherwise, and the index
            // reads below need a non-null value.
            CDebugRule.Assert(rAreaStream != null); // 스트림 변환 실패시

            // 전달 받은 인덱스
            AreaIndex = rAreaStream.idxArea;
            // The stage index comes only from the stream; the area index is also the key for the
            // table lookup below.
            StageIndex = rAreaStream.idxStage;

            // 영역 데이터 테이블
            CAreaDataTable rAreaDataTable = null;
            // Two lookups: the area data table from the share component, then the row keyed by
            // AreaIndex into m_rAreaData. Either miss fails Load before any cell split.
            if (!ShareComponent.LookupTable(TABLE_TYPE.AREA_DATA, ref rAreaDataTable))
                return CDebugRule.ErrorReturn(false);

            // 영역 데이터
            if (!rAreaDataTable.LookupData(AreaIndex, ref m_rAreaData))
                return CDebugRule.ErrorReturn(false);

            // 던전만
            if(m_rAreaData.SortType == AREA_SORT_TYPE.RST_DUNGEON)
            {
                // 던전 매스터유무
                IsDungeonMaster = rAreaStream.bMaster;
            }

            // 에리어 크기에 따른 셀 분할
            if (!CellInventory.SplitCell(m_rAreaData.CellSize))
                return CDebugRule.ErrorReturn(false);


            // 셀 분할 완료
            return true;
        }
        // 소멸
        public override void Save()
        {
            // Clearing the row makes SceneIndex, SortType and the PvP properties throw until the
            // next Load.
            m_rAreaData = null;

            // Inventories are saved in the reverse of their Load order, and the base is saved
            // last.
            GachaInventory.Save();
            CellInventory.Save();

            base.Save();
        }
        // 구독자 추가
        public override bool AddSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            // Registration is delegated to the cell inventory; a failure there fails the whole
            // call.
            if (!CellInventory.AddSubscriber(rSubscriberIdentity))
                return CDebugRule.ErrorReturn(false); // 셀에 추가 실패시

            return true;
        }
        // 구독자 삭제
        public override bool DeleteSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            // Returns the cell inventory's result directly, with no extra error reporting.
            return CellInventory.DeleteSubscriber(rSubscriberIdentity);
        }

        /// <summary>
        /// Adds nothing of its own and only forwards to the base implementation.
        /// </summary>
        public override void RemoveSubscriber()
        {
 	         base.RemoveSubscriber();
        }


        // 구독자 전송
        public bool TeleportSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            // Moving a subscriber is handled entirely by the cell inventory.
            return CellInventory.TeleportSubscriber(rSubscriberIdentity);
        }

        // 아이템 추가
        public bool AttachItem(CPoint3d pt3dPosition, CClientItem rItem)
        {
            // The position selects where the item goes within the cell inventory.
            return CellInventory.AttachContent(pt3dPosition, rItem);
        }

        // 아이템 삭제
        public bool DetachItem(CPoint3d pt3dPosition, CSimulationIdentity rItemIdentity)
        {
            // Removal needs the same position and the item's identity.
            return CellInventory.DetachContent(pt3dPosition, rItemIdentity);
        }

        // 아이템 찾기
        public bool IsExistItem(CPoint3d pt3dPosition, CSimulationIdentity rItemIdentity)
        {
            // Checks for the identity at the given position through the cell inventory.
            return CellInventory.IsExistContent(pt3dPosition, rItemIdentity);
        }
    }
}
