/*
 * Holds one player's land on the client: its eight owned inventories, profile values, point and
 * money proxies, block list, and the level-table row that sets its block, avatar and per-role unit
 * limits. Inventories must be assigned through their setters before Load, which fills each
 * inventory from the stream, copies the scalar fields from a CLandStream and then resolves the
 * level row. Update is a periodic tick that asks the simulation component to send charge or
 * extension requests and then advances several inventories. The query methods compare current
 * counts with level-table limits to decide building, recruiting and area travel.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using ION.Rule;
using ION.Share;
using ION.Engine;

namespace ION.Simulation
{
    /// <summary>
    /// Client land object; the constructor accepts only identities of type SOB_TYPE.LAND, and the
    /// level row stays null until Load or Grow resolves it.
    /// </summary>
    public class CClientLand : CSimulationField
    {
        
        // 유닛리스트
        private CClientUnitInventory m_rUnitInventory;

        public CClientUnitInventory UnitInventory
        {
            get { return  m_rUnitInventory; }
            // Besides storing the inventory, the setter points its Owner back at this land through
            // Self; the same pattern repeats for every inventory property below.
            set { m_rUnitInventory = value; m_rUnitInventory.Owner = Self; }
        }
        
        // 업무리스트
        private CClientWorkInventory m_rWorkInventory;
        
        public CClientWorkInventory WorkInventory
        {
            get { return m_rWorkInventory; }
            set { m_rWorkInventory = value; m_rWorkInventory.Owner = Self; }
        }
        
        // 아바타리스트
        private CClientAvatarInventory m_rAvatarInventory;
        
        public CClientAvatarInventory AvatarInventory
        {
            get { return m_rAvatarInventory; }
            set { m_rAvatarInventory = value; m_rAvatarInventory.Owner = Self; }
        }
        
        // 친구리스트
        private CClientFriendInventory m_rFriendInventory;
        
        public CClientFriendInventory FriendInventory
        {
            get { return m_rFriendInventory; }
            set { m_rFriendInventory = value; m_rFriendInventory.Owner = Self; }
        }
        
        // 팔로우리스트
        private CClientFollowerInventory m_rFollowerInventory;
        
        public CClientFollowerInventory FollowerInventory
        {
            get { return m_rFollowerInventory; }
            set { m_rFollowerInventory = value; m_rFollowerInventory.Owner = Self; }
        }

        // 쪽지리스트
        private CClientNoteInventory m_rNoteInventory;

        public CClientNoteInventory NoteInventory
        {
            get { return m_rNoteInventory; }
            set { m_rNoteInventory = value; m_rNoteInventory.Owner = Self; }
        }
        
        // 임무리스트
        private CClientMissionInventory m_rMissionInventory;
        
        public CClientMissionInventory MissionInventory
        {
            get { return m_rMissionInventory; }
            set { m_rMissionInventory = value; m_rMissionInventory.Owner = Self; }
        }

        // 물품리스트
        private CClientItemInventory m_rItemInventory;
        
        public CClientItemInventory ItemInventory
        {
            get { return m_rItemInventory; }
            set { m_rItemInventory = value; m_rItemInventory.Owner = Self; }
        }

        // 소유자
        private string m_strUser;
        
        public string User
        {
            get { return m_strUser; }
            // Written only by Load from the stream; outside code can read the owner but not change
            // it.
            protected set { m_strUser = value; }
        }

        // 별칭
        private string m_strNickname;
        
        public string Nickname
        {
            get { return m_strNickname; }
            set { m_strNickname = value; }
        }

        // 종류
        private uint m_idxKind;
        
        public uint KindIndex
        {
            get { return m_idxKind; }
            set { m_idxKind = value; }
        }

        // 마지막으로 탐사한 에리어
        private uint m_idxExploration;
        
        public uint ExplorationIndex
        {
            get { return m_idxExploration; }
            set { m_idxExploration = value; }
        }

        // 레벨
        private int m_uLevel;
        
        public int Level
        {
            get { return m_uLevel; }
            set { m_uLevel = value; }
        }
        
        // 경험치
        private CPointProxy m_rXp;

        public CPointProxy Xp
        {
            get { return m_rXp; }
            // Load replaces the proxy object with the one carried by the stream, while Grow keeps
            // the proxy and changes its value through SetPoint.
            protected set { m_rXp = value; }
        }

        // 부양가치
        private CPointProxy m_rEp;
        
        public CPointProxy Ep
        {
            get { return m_rEp; }
            protected set { m_rEp = value; }
        }

        // 자본값
        private CPointProxy m_rCp;
        
        public CPointProxy Cp
        {
            get { return m_rCp; }
            protected set { m_rCp = value; }
        }

        // 재화
        private CMoneyProxy m_rMoney;
        
        public CMoneyProxy Money
        {
            get { return m_rMoney; }
            protected set { m_rMoney = value; }
        }

        // 변경주기
        private System.DateTime m_dtChange;
        
        /// <summary>
        /// Deadline for the next land refresh in Update; Grow and the no-area branch of Update set
        /// it 300 seconds past the timer's Now, and the area branch sets it 60 seconds past.
        /// </summary>
        public System.DateTime ChangeTime
        {
            get { return m_dtChange; }
            set { m_dtChange = value; }
        }
        
        // 슬롯수
        private int m_nSlot;
        
        public int SlotNumber
        {
            get { return m_nSlot; }
            // Extra avatar capacity; IsRecruitAvatar adds it on top of the level's LimitAvatar.
            set { m_nSlot = value; }
        }
        
        // 한계블럭수
        public int LimitBlock
        {
            // Reads the cached level row, so it works only after Load or Grow has resolved it;
            // before that, or after Save nulls the row, the access throws.
            get { return m_rLandLevel.BlockNumber; }
        }
        
        // 한계고용수
        public int LimitAvatar
        {
            get { return m_rLandLevel.AvatarNumber; }
        }
        
        // 레벨테이블
        protected CLandLevel m_rLandLevel;
        
        // 블록리스트
        private List<uint> m_ltBlock = new List<uint>();
        
        public List<uint> BlockList
        {
            // Returns the live list rather than a copy; Load appends to it with AddRange instead
            // of replacing it, and its Count drives IsExtendBlock and the block check in Mission.
            get { return m_ltBlock; }
        }

        // 갱신여부
        private bool m_bUpdate;

        public bool IsUpdate
        {
            // Gates all work in Update; while false, Update does nothing and still returns true.
            get { return m_bUpdate; }
            set { m_bUpdate = value; }
        }

        // 셰어컴포넌트
        protected ION.Share.CClientShareComponent ShareComponent
        {
            get {
                // Fetched from the shared singleton on each access rather than cached in a field.
                return ION.Share.CClientShareComponent.Instance;
            }
        }

        protected ION.Network.CClientNetworkComponent NetworkComponent
        {
            get {
                return ION.Network.CClientNetworkComponent.Instance;
            }
        }
        
        // 시뮬레이션컴포넌트
        protected CClientSimulationComponent m_rSimulationComponent;
        
        protected CClientSimulationComponent SimulationComponent
        {
            get { return m_rSimulationComponent; }
        }
        
        public CClientLand(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity)
        {
            // Only the identity type and the component are checked here; inventories, stream
            // values and the level row are all set later.
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.LAND);
            
            // 시뮬레이션컴포넌트
            m_rSimulationComponent = rSimulationComponent;
            CDebugRule.Assert(m_rSimulationComponent != null);
        }

        public bool IsExtendBlock()
        {
            // True while blocks are below the level limit; with a limit of 4, three blocks gives
            // true and four gives false.
            return (this.BlockList.Count < this.LimitBlock) ? true : false;
        }

        public override bool Load(ISimulationStream rStream)
        {
            // Base data is loaded first; any failure below returns false at once, leaving whatever
            // was loaded before it in place.
            if (false == base.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            // 유닛인벤토리
            if (false == this.UnitInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.WorkInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.AvatarInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.FriendInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.FollowerInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.NoteInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.MissionInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == this.ItemInventory.Load(rStream)) {
                return CDebugRule.ErrorReturn(false);
            }

            // 스트림
            CLandStream rLandStream = rStream as CLandStream;
            // Only an assertion; if the stream is not a CLandStream the cast gives null and the
            // first field read below throws.
            CDebugRule.Assert(rLandStream != null);
            
            // 계정
            this.User = rLandStream.strUser;
            // 별칭
            this.Nickname = rLandStream.strNickname;
            // 종류
            this.KindIndex = rLandStream.idxKind;
            // 탐사
            this.ExplorationIndex = rLandStream.idxExploration;
            // 레벨
            this.Level = rLandStream.uLevel;
            // 경험치
            this.Xp = rLandStream.pXp;
            // 가치
            this.Ep = rLandStream.pEp;
            // 자본값
            this.Cp = rLandStream.pCp;
            // 재화
            this.Money = rLandStream.pMoney;
            // 슬롯수
            this.SlotNumber = rLandStream.nSlot;
            // 변경주기
            this.ChangeTime = rLandStream.dtChange;
            // 블록리스트
            this.BlockList.AddRange(rLandStream.ltBlock);
            
            // 레벨
            CLandLevelTable rLandLevelTable = null;
            // The level row is resolved last because it depends on the Level just copied from the
            // stream; without it LimitBlock, LimitAvatar and LimitUnit cannot work.
            if (false == this.ShareComponent.LookupTable<CLandLevelTable>(TABLE_TYPE.LAND_LEVEL, ref rLandLevelTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == rLandLevelTable.LookupData(this.Level, ref m_rLandLevel)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            return true;
        }
        
        public override void Save()
        {
            // The cached level row and money proxy are cleared before the inventories save, so the
            // limit properties are unusable after Save.
            m_rLandLevel = null;
            m_rMoney = null;
            
            // Inventories save in a fixed order that is close to, but not exactly, the reverse of
            // Load: unit and work are the last two here.
            this.ItemInventory.Save();
            this.MissionInventory.Save();
            this.NoteInventory.Save();
            this.FollowerInventory.Save();
            this.FriendInventory.Save();
            this.AvatarInventory.Save();
            this.UnitInventory.Save();
            this.WorkInventory.Save();
            
            // Base data is saved last, after all inventories.
            base.Save();
        }
        
        // 성장
        public bool Grow(CShareTimer rTimer, int uLevel, LIMIT_POINT sXp, LIMIT_POINT sEp)
        {
            // Applies a level-up from the caller. The new level row is looked up first, and Level,
            // Xp, Ep and ChangeTime change only after both the table and row lookups succeed. Xp
            // and Ep are set through the existing proxies, and the next refresh is scheduled 300
            // seconds after the timer's Now.
            CDebugRule.Assert(rTimer != null);

            // 레벨
            CLandLevelTable rLandLevelTable = null;
            if (false == this.ShareComponent.LookupTable<CLandLevelTable>(TABLE_TYPE.LAND_LEVEL, ref rLandLevelTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            // The row is written directly into the cached field, so a successful lookup replaces
            // the limits before the new Level is stored.
            if (false == rLandLevelTable.LookupData(uLevel, ref m_rLandLevel)) {
                return CDebugRule.ErrorReturn(false);
            }

            // 레벨
            this.Level = uLevel;
            // 경험치
            this.Xp.SetPoint(sXp);
            // 가치
            this.Ep.SetPoint(sEp);
            // 변경주기
            this.ChangeTime = rTimer.Now.AddSeconds(300.0f); // 5분 갱신
            
            return true;
        }

        // 배치파일생성
        public void Make()
        {
            // Writes the current unit layout to a fixed relative path, overwriting any file
            // already there.
            XmlTextWriter rWriter = new XmlTextWriter(@"Table/Form/_LandFormTree.xml", Encoding.UTF8);
            CDebugRule.Assert(rWriter != null);
            
            rWriter.Formatting = Formatting.Indented;
            rWriter.WriteStartDocument();
            rWriter.WriteStartElement("LAND_FORM_TREE");

            
            // 범위대상
            //      대상종류 : KIND
            rWriter.WriteStartElement("KIND");
            // One KIND element with a fixed INDX value wraps every unit; the file has no other
            // KIND element.
            rWriter.WriteAttributeString("INDX", "90000");
            //          대상나열 : ITEM
            foreach (CClientUnit rUnit in this.UnitInventory.IterateContent())
            {
                // One ITEM element per unit carries its item index, X/Y/Z location and rotate type
                // as text attributes.
                rWriter.WriteStartElement("ITEM");
                rWriter.WriteAttributeString("INDEX", rUnit.ItemIndex.ToString());
                rWriter.WriteAttributeString("X"    , rUnit.Location.X.ToString());
                rWriter.WriteAttributeString("Y"    , rUnit.Location.Y.ToString());
                rWriter.WriteAttributeString("Z"    , rUnit.Location.Z.ToString());
                rWriter.WriteAttributeString("ROTATE", rUnit.RotateType.ToString());
                rWriter.WriteEndElement();
            }
            rWriter.WriteEndElement();

            rWriter.WriteEndElement();

            rWriter.WriteEndDocument();

            // Flush then Close completes the file; the root element was already closed by
            // WriteEndDocument's predecessor calls above.
            rWriter.Flush();
            rWriter.Close();
        }
        
        // 미션체크
        public bool Mission()
        {            
            // 확장수
            int nBlockNumber = this.BlockList.Count;
            // Feeds current land state to the mission inventory in this order: block count, unit
            // count per kind, each unit's role and level, then each avatar's kind, level and
            // skills. The first check that returns false stops the rest.
            if (false == this.MissionInventory.PerformBlockCheck(nBlockNumber)){
                return CDebugRule.ErrorReturn(false);
            }
            // 종류수
            uint idxKind = 0;
            int nNumber = 0;
            // Group maps a kind index to the number of units of that kind, so each kind is
            // reported once with its count.
            foreach (KeyValuePair<uint, int> sKindPair in this.UnitInventory.Group) {
                
                idxKind  = sKindPair.Key;
                nNumber = sKindPair.Value;
                
                    // #인력수/#종류
                    if (false == this.MissionInventory.PerformUnitSetup(idxKind, nNumber)) {
                        return CDebugRule.ErrorReturn(false);
                    }
            }
            // 시설개수
            UNIT_ROLE_TYPE eRoleType = UNIT_ROLE_TYPE.URT_UNKNOWN;
            // The starting value is overwritten by each unit's level before use and then reused
            // for avatar levels below.
            int nLevel = 1;
            foreach (CClientUnit rUnit in this.UnitInventory.IterateContent()) {
                
                eRoleType = rUnit.RoleType;
                nLevel = rUnit.Level;
                
                    // #시설/#종류
                    if (false == this.MissionInventory.PerformUnitUpgrade(eRoleType, nLevel)) {
                        return CDebugRule.ErrorReturn(false);
                    }
            }
            
            // 고용레벨
            foreach (CClientAvatar rAvatar in this.AvatarInventory.IterateContent()) {
                idxKind = rAvatar.KindIndex;
                
                    // 고용인원 최대고용종류
                    if (false == this.MissionInventory.PerformAvatarUpgrade(rAvatar.Self, idxKind)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                
                // 고용성장레벨
                nLevel = rAvatar.Level;
                
                    // 고용인원 최대고용성장
                    if (false == this.MissionInventory.PerformAvatarGrow(rAvatar.Self, idxKind, nLevel)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                
                foreach (CClientSkill rSkill in rAvatar.SkillInventory.IterateContent())
                {
                    // 고용인원 스킬성장, 전체스킬수, 최대스킬수, 최대성장수, 최대성장레벨
                    if (false == this.MissionInventory.PerformSkillGrow(rAvatar.Self, rSkill.SkillIndex, rSkill.Level)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                }
                
            }
            return true;
        }

        // 갱신
        public bool Update(ION.Engine.CShareTimer rTimer)
        {
            // Refresh tick. When no area exists and ChangeTime has passed, a non-full Ep sends a
            // land charge request, and a full Ep sends an account extension request once until the
            // component's IsExtension is cleared elsewhere. The deadline then moves 300 seconds
            // ahead. When an area exists, a passed deadline only moves 60 seconds ahead.
            CDebugRule.Assert(rTimer != null);
            
            // 처리갱신
            if (true == this.IsUpdate) {
                
                // 영역체크
                if (false == this.SimulationComponent.IsExistArea()) {
                    
                    // 토지갱신
                    if (this.ChangeTime < rTimer.Now) {
                        
                        // 가치체크
                        if (false == this.Ep.IsFullPoint()) {
                            // 원가충전요청
                            if (false == SimulationComponent.SendLandCharge()){
                                // A failed send returns false before the deadline is pushed, so
                                // the request is tried again on the next tick.
                                return CDebugRule.ErrorReturn(false);
                            }
                        }
                        else {
                            // IsExtension makes the extension request one-shot: once set, later
                            // ticks with a full Ep only push the deadline.
                            if (false == this.SimulationComponent.IsExtension) {
                                // 계정확장요청(가상)
                                if (false == SimulationComponent.SendAccountExtension()) {
                                    return CDebugRule.ErrorReturn(false);
                                }
                                
                                this.SimulationComponent.IsExtension = true;
                            }
                        }
                        
                        // 변경주기
                        this.ChangeTime = rTimer.Now.AddSeconds(300.0f); // 5분 갱신
                    }
                }
                else{
                    // Inside an area the land requests are skipped entirely, and the deadline is
                    // kept only one minute ahead, so they can resume soon after the area is left.
                    if (this.ChangeTime < rTimer.Now) {
                        this.ChangeTime = rTimer.Now.AddSeconds(60.0f); // 1분 갱신
                    }
                }
                
                
                // 유닛갱신
                if (false == this.UnitInventory.ProcessUnit(rTimer)) {
                    // These inventory steps run on every tick while IsUpdate is set, whether or
                    // not the deadline passed, in the order unit, work, friend, avatar. A failure
                    // skips the later ones.
                    return CDebugRule.ErrorReturn(false);
                }
                
                // 과업갱신
                if (false == this.WorkInventory.ProgressWork(rTimer)) {
                    return CDebugRule.ErrorReturn(false);
                }
                
                // 친구갱신
                if (false == this.FriendInventory.VisitFriend(rTimer)) {
                    return CDebugRule.ErrorReturn(false);
                }
                
                // 아바타갱신
                if (false == this.AvatarInventory.ConditionAvatar(rTimer)) {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            
            return true;
        }

        // 유닛제한
        public bool LimitUnit(UNIT_ROLE_TYPE eRoleType, ref int rNumber)
        {
            // Reads the per-role cap from the cached level row. A missing role returns false
            // without logging an error, and rNumber is left unchanged.
            CDebugRule.Assert(m_rLandLevel != null);
            
            int nNumber = 0;
            if (false == this.m_rLandLevel.LookupUnit(eRoleType, ref nNumber)) {
                return false;
            }
            
            rNumber = nNumber;
            return true;
        }
        
        // 현재유닛수
        public int GetCurrentUnitNumber(UNIT_ROLE_TYPE eRoleType, bool bInculdeItem)
        {
            // Counts units of the role and, when asked, adds items of the same role; with 2 such
            // units and 1 such item the result is 3 with the flag and 2 without.
            int nCurrent = 0;
            // 유닛
            CUnitIterator iUnit = this.UnitInventory.Iterator(eRoleType, true);
            nCurrent += iUnit.Size;
            
            if (bInculdeItem == true)
            {
                // 물품유닛
                CItemIterator iItem = this.ItemInventory.Iterator(eRoleType, true);
                nCurrent += iItem.Size;
            }
            
            return nCurrent;
        }

        // 유닛참조
        public bool LookupUnit(UNIT_ROLE_TYPE eRoleType, ref CClientUnit rTarget)
        {
            // Returns the first unit of the role through rTarget; if there is none, it returns
            // false and rTarget keeps its old value.
            CUnitIterator iUnit = this.UnitInventory.Iterator(eRoleType);
            foreach (CClientUnit rUnit in iUnit.UnitList)
            {
                rTarget = rUnit;
                return true;
            }
            return false;
        }

        // 제한유닛참조
        public bool LookupLevel_LimitUnit(UNIT_ROLE_TYPE eRoleType, int nNumber, ref int rLevel)
        {
            // Walks the level table upward from the current level until a row allows at least
            // nNumber units of the role, and returns that level. If the current row already allows
            // it, the current level comes back. A level with no row, or a row without the role,
            // ends the walk with false.
            CDebugRule.Assert(m_rLandLevel != null);

            CLandLevelTable rLandLevelTable = null;
            if (false == this.ShareComponent.LookupTable<CLandLevelTable>(TABLE_TYPE.LAND_LEVEL, ref rLandLevelTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            CLandLevel rLandLevel = null;
            int nLimitNumber = 0;
            int nCurrentLevel = this.Level;
            while (true) {
                
                rLandLevel = null;
                if (false == rLandLevelTable.LookupData(nCurrentLevel, ref rLandLevel)) {
                    return false;
                }
                
                nLimitNumber = 0;
                if (false == rLandLevel.LookupUnit(eRoleType, ref nLimitNumber)) {
                    return false;
                }
                
                // 제한레벨
                if (nLimitNumber >= nNumber) {
                    rLevel = nCurrentLevel;
                    return true;
                }
                
                nCurrentLevel++;
            }
        }

        // 건설유닛단위
        public bool IsBuildUnit(UNIT_ROLE_TYPE eRoleType, bool bInculdeItem)
        {
            // The cap comes from the cached level row, and the count optionally includes items.
            // Building is allowed only while the count is strictly below the cap, so a cap of 5
            // with 5 present gives false.
            int nLimit = 0;
            if (false == this.LimitUnit(eRoleType, ref nLimit)) {
                return CDebugRule.ErrorReturn(false);
            }

            int nCurrent = this.GetCurrentUnitNumber(eRoleType, bInculdeItem);
            
            return (nCurrent < nLimit) ? true : false;
        }
        
        // 건설유닛물건
        public bool IsBuildUnit(uint idxItem, bool bInculdeItem)
        {
            // 유닛테이블
            CItemDataTable rItemDataTable = null;
            // Looks up the item; items not marked IsLimit are always buildable without any count
            // check.
            if (false == this.ShareComponent.LookupTable<CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref rItemDataTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            CItemData rItemData = null;
            if (false == rItemDataTable.LookupData(idxItem, ref rItemData)) {
                return CDebugRule.ErrorReturn(false);
            }
            if (false == rItemData.IsLimit) {
                return true;
            }

            // 유닛테이블
            CUnitItemTable rUnitItemTable = null;
            // Limited items are mapped to a unit role through the unit item table, and the
            // role-based overload decides.
            if (false == this.ShareComponent.LookupTable<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM, ref rUnitItemTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            CUnitItem rUnitItem = null;
            if (false == rUnitItemTable.LookupData(idxItem, ref rUnitItem)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            if (true == this.IsBuildUnit(rUnitItem.RoleType, bInculdeItem)) {
                return true;
            }
            
            return false;
        }
        
        // 고용가능
        public bool IsRecruitAvatar()
        {
            // Allows recruiting while the avatar count is below the level limit plus extra slots;
            // a limit of 4 and 2 slots allows a sixth avatar but refuses a seventh.
            return (this.AvatarInventory.Number < (LimitAvatar + SlotNumber)) ? true : false;
        }

        // 이동테이블기준후 이동가능
        public bool IsNavigateArea(uint idxArea)
        {
            // Decides by the area's sort type. Field areas are reachable only if they appear in
            // the area list of the field-unit row for the level of the land's first field-role
            // unit. Dungeon and arena areas are always refused, and any other type logs an error
            // and returns false.
            CAreaDataTable rAreaDataTable = null;
            if (false == this.ShareComponent.LookupTable<CAreaDataTable>(TABLE_TYPE.AREA_DATA, ref rAreaDataTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            CAreaData rAreaData = null;
            if (false == rAreaDataTable.LookupData(idxArea, ref rAreaData)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            // 영역유형
            switch (rAreaData.SortType)
            {
            case AREA_SORT_TYPE.RST_FIELD:
                {
                    // 필드이면서 필드지역
                    CClientUnit rUnitTarget = null;
                    // A land with no field-role unit cannot reach any field area.
                    if (false == this.LookupUnit(UNIT_ROLE_TYPE.URT_FIELD, ref rUnitTarget)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    
                    CFieldUnitTable rFieldUnitTable = null;
                    if (false == this.ShareComponent.LookupTable<CFieldUnitTable>(TABLE_TYPE.FIELD_UNIT, ref rFieldUnitTable)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    
                    CFieldUnit rFieldUnit = null;
                    if (false == rFieldUnitTable.LookupData(rUnitTarget.Level, ref rFieldUnit)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    
                    // Matches the requested area index against each listed index; an empty list
                    // means no field area is reachable.
                    return rFieldUnit.AreaList.Exists(delegate (uint idxTemp)
                                                       {
                                                            return (idxTemp == idxArea) ? true : false;
                                                       }
                    );
                }

            case AREA_SORT_TYPE.RST_DUNGEON:
            case AREA_SORT_TYPE.RST_ARENA:
                // 던전이면 불가
                return false;
                
            default:
                return CDebugRule.ErrorReturn(rAreaData.SortType.ToString(), false);
            }
        }

        // 영역테이블기준후 이동가능
        public bool IsCapacityArea(uint idxArea, int nSeat)
        {
            // A missing table or area row returns false, the same as a full area.
            CAreaDataTable rAreaDataTable = null;
            if (false == this.ShareComponent.LookupTable<CAreaDataTable>(TABLE_TYPE.AREA_DATA, ref rAreaDataTable)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            CAreaData rAreaData = null;
            if (false == rAreaDataTable.LookupData(idxArea, ref rAreaData)) {
                return CDebugRule.ErrorReturn(false);
            }
            
            // The comparison is strict: with a capacity of 4, a seat count of 3 passes and a seat
            // count of 4 fails.
            return (rAreaData.AvatarCapcity > nSeat) ? true : false;        }
    }
}
