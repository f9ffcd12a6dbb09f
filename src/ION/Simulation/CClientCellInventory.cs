/*
 * Divides a fixed 512 by 512 world into square cells, keeps them as content, links each cell to up
 * to eight neighbors, and maps actors and items to the cell under a position. SplitCell must run
 * first: it sets the grid width and, only once all cells and links succeed, the cell size that
 * TransformPoint divides by. Positions are mapped through their X and Z coordinates. Every lookup
 * goes from a grid column and row to a cell identity numbered row by row from 1, then to the
 * stored cell.
 */
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientCellInventory : CClientSimulationInventory
    {
        #region ( Variable )

        /// <summary>
        /// Side length of one cell in world units. It stays zero until SplitCell finishes, and
        /// every TransformPoint call divides by it.
        /// </summary>
        private int m_nCellSize = 0;
        /// <summary>
        /// Number of cells per grid row, set by SplitCell and used to turn a column and row into a
        /// cell number and back.
        /// </summary>
        private int m_nWidthNumber = 0;

        #endregion  // CClientCellInventory

        #region ( Creation & Termination )

        public CClientCellInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.CELL);
        }

        #endregion  // SimulationInventory

        #region ( Member Method )

        /// <summary>
        /// World extent used by SplitCell; its 512 size matches the constant in the width
        /// computation there.
        /// </summary>
        static TRectangle2d<int> s_rWorldBound = new TRectangle2d<int>(0, 0, 512, 512);

        public override bool Load(ISimulationStream rStream)
        {
            return base.Load(rStream);
        }

        public override void Save()
        {
            base.Save();
        }

        /// <summary>
        /// Places an actor in the cell under its current location by recording that cell's identity
        /// on the actor; the cell's own content is not changed here.
        /// </summary>
        public virtual bool AddSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            CClientActor pkSubscriber = null;
            if (!SimulationComponent.ActorManager.LookupActor<CClientActor>(rSubscriberIdentity, ref pkSubscriber))
                return Debug.ErrorReturn<bool>(false);

            TPoint2d<int> pt2dSubscriber = TransformPoint(pkSubscriber.Location.SourcePoint);

            CClientCell pkCell = null;
            if (!LookupCell(pt2dSubscriber, ref pkCell))
                return Debug.ErrorReturn<bool>(false);

            pkSubscriber.CellIdentity = pkCell.Self;
            return true;
        }

        public virtual bool DeleteSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            return true;
        }

        /// <summary>
        /// Recomputes the cell under the actor's location and records it when it differs from the
        /// stored cell. The stored cell must still be found, so AddSubscriber has to have run for
        /// this actor first.
        /// </summary>
        public bool TeleportSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            CClientActor pkSubscriber = null;
            if (!SimulationComponent.ActorManager.LookupActor<CClientActor>(rSubscriberIdentity, ref pkSubscriber))
                return Debug.ErrorReturn<bool>(false);

            TPoint2d<int> pt2dSubscriber = TransformPoint(pkSubscriber.Location.SourcePoint);

            CClientCell pkPrevCell = null;
            if (!LookupContent<CClientCell>(pkSubscriber.CellIdentity, ref pkPrevCell))
                return Debug.ErrorReturn<bool>(false);

            CClientCell pkHereCell = null;
            if (!LookupCell(pt2dSubscriber, ref pkHereCell))
                return Debug.ErrorReturn<bool>(false);

            if (!pkPrevCell.Self.IsSame(pkHereCell.Self))
                pkSubscriber.CellIdentity = pkHereCell.Self;

            return true;
        }

        /// <summary>
        /// Adds the item to the cell under the point unless that cell already holds it, so
        /// repeating the call is harmless. A point outside every cell throws instead of failing.
        /// </summary>
        public bool AttachContent(CPoint3d rPoint, CClientItem rItem)
        {
            TPoint2d<int> pt2dPoint = TransformPoint(rPoint);

            CClientCell pkCell = null;
            if (!LookupCell(pt2dPoint, ref pkCell))
                throw new CSimulationException("CClientCellInventory::AttachContent", (int)CSimulationException.EXCUSE.CANT_ATTACH_ITEM);

            if (!pkCell.IsExistContent(rItem.Self))
            {
                if (!pkCell.AddContent(rItem))
                    return Debug.ErrorReturn<bool>(false);
            }

            return true;
        }

        /// <summary>
        /// Removes the item from the cell under the point when it is present. An absent item still
        /// counts as success, while a point with no cell fails.
        /// </summary>
        public bool DetachContent(CPoint3d rPoint, CSimulationIdentity rItemIdentity)
        {
            TPoint2d<int> pt2dPoint = TransformPoint(rPoint);

            CClientCell pkCell = null;
            if (!LookupCell(pt2dPoint, ref pkCell))
                return Debug.ErrorReturn<bool>(false);

            if (pkCell.IsExistContent(rItemIdentity))
            {
                if (!pkCell.DeleteContent(rItemIdentity))
                    return Debug.ErrorReturn<bool>(false);
            }

            return true;
        }

        /// <summary>
        /// Finds an item inside the cell under the position. A missing cell throws, and a missing
        /// item returns false.
        /// </summary>
        public bool LookupContent(CPoint3d pt3dPosition, CSimulationIdentity rItemIdentity, ref CClientItem rItem)
        {
            TPoint2d<int> pt2dPoint = TransformPoint(pt3dPosition);

            CClientCell pkCell = null;
            if (!LookupCell(pt2dPoint, ref pkCell))
                throw new CSimulationException("CClientCellInventory::LookupContent", (int)CSimulationException.EXCUSE.CANT_ATTACH_ITEM);

            if (!pkCell.LookupContent<CClientItem>(rItemIdentity, ref rItem))
                return false;

            return true;
        }

        /// <summary>
        /// Unlike LookupContent, a position with no cell simply answers false.
        /// </summary>
        public bool IsExistContent(CPoint3d pt3dPosition, CSimulationIdentity rItemIdentity)
        {
            TPoint2d<int> pt2dPosition = TransformPoint(pt3dPosition);

            CClientCell pkCell = null;
            if (!LookupCell(pt2dPosition, ref pkCell))
                return false;

            return pkCell.IsExistContent(rItemIdentity);
        }

        /// <summary>
        /// Builds the grid and its links. With nCellSize 100, both upper bounds round 512 up to 6,
        /// so 36 cells numbered 1 to 36 are made, and the last row and column end at 600, past the
        /// world edge. nCellSize must be positive, since zero divides by zero.
        /// </summary>
        public bool SplitCell(int nCellSize)
        {
            // - Local Data Setting
            TRectangle2d<int> rt2dBound = new TRectangle2d<int>();
            rt2dBound.Infimum.X = CalcCellNumber(s_rWorldBound.Infimum.X, nCellSize);
            rt2dBound.Infimum.Y = CalcCellNumber(s_rWorldBound.Infimum.Y, nCellSize);
            rt2dBound.Supremum.X = CalcCellNumber(s_rWorldBound.Supremum.X, nCellSize);
            rt2dBound.Supremum.Y = CalcCellNumber(s_rWorldBound.Supremum.Y, nCellSize);
            m_nWidthNumber = 512 / nCellSize + (512 % nCellSize > 0 ? 1 : 0);

            // - Cell으로 분할한다.
            uint pkCell = 0;
            TRectangle2d<int> rectBound = null;
            for (int nGridY = rt2dBound.Infimum.Y; nGridY < rt2dBound.Supremum.Y; nGridY++)
            {
                for (int nGridX = rt2dBound.Infimum.X; nGridX < rt2dBound.Supremum.X; nGridX++)
                {
                    // Cells are numbered row by row starting at 1: column 2, row 1 on a 6-wide
                    // grid gives 1 * 6 + 2 + 1 = 9.
                    pkCell = (uint)(nGridY * m_nWidthNumber + nGridX + 1);

                    rectBound = new TRectangle2d<int>();
                    Debug.Assert(rectBound != null);
                    // Cell bounds are in world units; for cell 9 with size 100 they run from (200,
                    // 100) to (300, 200).
                    rectBound.Infimum.X = nGridX * nCellSize;
                    rectBound.Infimum.Y = nGridY * nCellSize;
                    rectBound.Supremum.X = (nGridX + 1) * nCellSize;
                    rectBound.Supremum.Y = (nGridY + 1) * nCellSize;
                    if (!LoadCell(pkCell, rectBound))
                        return Debug.ErrorReturn<bool>(false);
                }
            }

            // - 링크를 허운다.
            CClientCell pkTarterCell = null;
            uint nSize;
            int nCenterX = 0;
            int nCenterY = 0;
            // This second pass runs only after every cell exists, so each neighbor lookup can
            // succeed.
            foreach (CClientCell pkCenterCell in IterateContent())
            {
                // Recovers the column and row from the cell number: cell 9 gives 8, so the column
                // is 8 % 6 = 2 and the row is 8 / 6 = 1.
                nSize = pkCenterCell.Self.Object - 1;
                nCenterX = (int)(nSize % m_nWidthNumber);
                nCenterY = (int)(nSize / m_nWidthNumber);

                // - 좌측 방향
                if (LookupCell(nCenterX - 1, nCenterY, ref pkTarterCell))
                {
                    // Each link gets an identity whose object number is the direction, so links
                    // are told apart by side, not by target cell.
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.LEFT, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 좌상 방향
                if (LookupCell(nCenterX - 1, nCenterY - 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.LEFT_UP, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 상단 방향
                if (LookupCell(nCenterX, nCenterY - 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.UP, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 우상 방향
                if (LookupCell(nCenterX + 1, nCenterY - 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.RIGHT_UP, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 우측 방향
                if (LookupCell(nCenterX + 1, nCenterY, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.RIGHT, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 우하 방향
                if (LookupCell(nCenterX + 1, nCenterY + 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.RIGHT_DOWN, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 하단 방향
                if (LookupCell(nCenterX, nCenterY + 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.DOWN, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }

                // - 좌하 방향
                if (LookupCell(nCenterX - 1, nCenterY + 1, ref pkTarterCell))
                {
                    CSimulationIdentity pkLink = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, (uint)SIDE_TYPE.LEFT_DOWN, Self.Shard);
                    Debug.Assert(pkLink != null);

                    if (!pkCenterCell.AddLink(pkLink, pkTarterCell))
                        return Debug.ErrorReturn<bool>(false);
                }
            }

            // Set last, so a failed split leaves the cell size as it was, even though cells made
            // before the failure stay in the inventory.
            this.m_nCellSize = nCellSize;

            return true;
        }

        /// <summary>
        /// Compares the cell recorded on the actor with the cell under the position. Both cells
        /// must be found for a true result.
        /// </summary>
        public bool IsSameCell(CClientActor rSubscriber, CPoint3d pt3dPosition)
        {
            TPoint2d<int> pt2dPosition = TransformPoint(pt3dPosition);

            CClientCell pkHereCell = null;
            if (!this.LookupContent<CClientCell>(rSubscriber.CellIdentity, ref pkHereCell))
                return Debug.ErrorReturn<bool>(false);

            CClientCell pkThereCell = null;
            if (!LookupCell(pt2dPosition, ref pkThereCell))
                return Debug.ErrorReturn<bool>(false);

            return pkHereCell.Self.IsSame(pkThereCell.Self);
        }

        #region ( Transform, Public )

        /// <summary>
        /// Maps a world position to a grid column and row by dropping Y and dividing the truncated
        /// X and Z by the cell size: (250.7, 9, 130) with size 100 gives (2, 1). Integer division
        /// truncates toward zero, so -50 also gives column 0.
        /// </summary>
        protected TPoint2d<int> TransformPoint(CPoint3d pt3dPosition)
        {
            TPoint2d<int> pt2dPosition = new TPoint2d<int>();
            Debug.Assert(pt2dPosition != null);

            pt2dPosition.X = (int)pt3dPosition.X / m_nCellSize;
            pt2dPosition.Y = (int)pt3dPosition.Z / m_nCellSize;

            return pt2dPosition;
        }

        #endregion  // Transform

        #region ( Private Member Method )

        /// <summary>
        /// Creates one cell object from a generated identity, loads its bounds through a
        /// CCellStream, and adds it to this inventory. The cell number becomes the identity's
        /// object number, which LookupCell later rebuilds to find the cell.
        /// </summary>
        private bool LoadCell(uint pkCell, TRectangle2d<int> rt2dBound)
        {
            // - Identity 结己
            CSimulationIdentity pkIdentity = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, pkCell, Self.Shard);
            Debug.Assert(pkIdentity != null);

            // - 盔贸府 覆任 积己
            CCellStream pkStream = new CCellStream();
            Debug.Assert(pkStream != null);
            pkStream.rt2dBound = rt2dBound;

            // - 积己
            CClientCell pkCellatr = SimulationComponent.ObjectFactory.CreateObject(pkIdentity) as CClientCell;
            Debug.Assert(pkCellatr != null);

            // - 瘤盔 棺 眠啊
            if (!pkCellatr.Load(pkStream))
                return Debug.ErrorReturn<bool>(false);

            if (!AddContent(pkCellatr))
                return Debug.ErrorReturn<bool>(false);

            return true;
        }

        private bool LookupCell(TPoint2d<int> pt3dPosition, ref CClientCell rCell)
        {
            Debug.Assert(pt3dPosition != null);

            return LookupCell(pt3dPosition.X, pt3dPosition.Y, ref rCell);
        }

        /// <summary>
        /// Rejects negative indexes and columns past the row width before building the identity.
        /// Rows past the grid are left to the content lookup to miss, and an empty inventory always
        /// answers false.
        /// </summary>
        private bool LookupCell(int nCellX, int nCellY, ref CClientCell rCell)
        {
            Debug.Assert(m_nWidthNumber > 0);

            if (!IsEmptyContent())
            {
                if (nCellX >= 0 && nCellY >= 0 && nCellX < m_nWidthNumber)
                {
                    // - 規氢 八祸
                    uint pkCell = (uint)(m_nWidthNumber * nCellY + nCellX + 1);
                    CSimulationIdentity pkCenter = SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.CELL, pkCell, Self.Shard);
                    Debug.Assert(pkCenter != null);

                    // - Cell 八祸
                    if (this.LookupContent<CClientCell>(pkCenter, ref rCell))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ceiling division for non-negative sizes: 512 with 100 gives 5, plus 1 for the remainder,
        /// so 6; 0 gives 0.
        /// </summary>
        private int CalcCellNumber(int nRealSize, int nCellSize)
        {
            return nRealSize / nCellSize + (nRealSize % nCellSize > 0 ? 1 : 0);
        }

        #endregion //    Private Member Method
        #endregion  // CClientCellLand
    }
}
