/*
 * Reads per-socket ability values out of shared data tables. Each public Calc method first fetches
 * either the equipment-ability or the mastery-ability table from the client share component. It
 * then calls AbilityIndex, which looks the socket up in the socket-link table and gives back its
 * ability row index, but only when the link's sort type matches the category the caller asked for.
 * The method returns one int or float field of that row. The class keeps no state of its own, and
 * every call repeats the table lookups, so results change as soon as the shared tables do.
 */
using ION.Share;
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// Static helpers only; nothing here is instantiated or cached, and the methods can be called
    /// in any order.
    /// </summary>
    public class CSocketFactor
    {
        /// <summary>
        /// Re-reads CClientShareComponent.Instance on every access instead of holding a reference,
        /// so each lookup below uses whatever instance is current at call time.
        /// </summary>
        protected static CClientShareComponent ShareComponent
        { get { return CClientShareComponent.Instance; } }

        #region @@ Priority()
        #endregion
        #region ▷Function =======((kAP))

        /// <summary>
        /// All Calc methods share this shape: ability table, then socket-to-row mapping, then row
        /// lookup, then one field. For example, if socket 5 links to sort type BST_EQUIPMENT with
        /// AbilityIndex 12, CalcKAP(5) reads row 12 of the equipment-ability table and returns its
        /// nKAP.
        /// </summary>
        public static int CalcKAP(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            // The table check runs before AbilityIndex is evaluated, so a missing
            // equipment-ability table skips the socket-link lookup entirely. It is reported
            // through CDebugRule.ErrorReturn, unlike the quiet zero for a missing row below.
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            // AbilityIndex yields 0 for an unknown socket or for a socket whose link is of the
            // mastery sort. That 0 is still used as a row key, so the result for such sockets
            // depends on whether the table holds a row under key 0; if not, the plain 0 is
            // returned.
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            // Only nKAP is read; the other fields of the same row are reached through the sibling
            // Calc methods.
            return equipmentAbility.nKAP;
        }
        #endregion

        #region ▷Function =======((kMP))

        /// <summary>
        /// Same lookup path as CalcKAP, returning the row's nKMP; a missing row gives 0 with no
        /// error report.
        /// </summary>
        public static int CalcKMP(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKMP;
        }
        #endregion

        #region ▷Function =======((kDP))

        /// <summary>
        /// Returns nKDP from the equipment-ability row linked to the socket, with the same zero
        /// fallbacks as CalcKAP.
        /// </summary>
        public static int CalcKDP(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKDP;
        }
        #endregion

        #region ▷Function =======((kHP))

        /// <summary>
        /// Reads nKH from the equipment-ability row; the region is labelled kHP while the method
        /// and field use KH.
        /// </summary>
        public static int CalcKH(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKH;
        }
        #endregion

        #region ▷Function =======((kAR))

        /// <summary>
        /// Returns nKAR from the equipment-ability row selected through the socket link.
        /// </summary>
        public static int CalcKAR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKAR;
        }
        #endregion

        #region ▷Function =======((kER))

        /// <summary>
        /// Returns nKER; a socket linked to the mastery sort goes through AbilityIndex as key 0, as
        /// described for CalcKAP.
        /// </summary>
        public static int CalcKER(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKER;
        }
        #endregion

        #region ▷Function =======((kCR))

        /// <summary>
        /// Returns nKCR from the equipment-ability row for the socket.
        /// </summary>
        public static int CalcKCR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKCR;
        }
        #endregion

        #region ▷Function =======((kIR))

        /// <summary>
        /// Returns nKIR from the equipment-ability row for the socket; same two-stage failure
        /// handling as the others.
        /// </summary>
        public static int CalcKIR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKIR;
        }
        #endregion

        #region ▷Function =======((kFR))

        /// <summary>
        /// Returns nKFR from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKFR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKFR;
        }
        #endregion

        #region ▷Function =======((kMR))

        /// <summary>
        /// Returns nKMR from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKMR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKMR;
        }
        #endregion

        #region ▷Function =======((kB))

        /// <summary>
        /// Returns nKB from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKB(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKB;
        }
        #endregion

        #region ▷Function =======((kSD))

        /// <summary>
        /// Returns nKSD from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKSD(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKSD;
        }
        #endregion

        #region ▷Function =======((kOS))

        /// <summary>
        /// First of the float-valued equipment readers: both fallbacks return 0.0f instead of int
        /// 0, so ErrorReturn is called with a float argument here. The result is fKOS.
        /// </summary>
        public static float CalcKOS(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0.0f;
            return equipmentAbility.fKOS;
        }
        #endregion
        #region ▷Function =======((kDS))

        /// <summary>
        /// Float reader returning fKDS, with 0.0f for a missing table or row.
        /// </summary>
        public static float CalcKDS(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0.0f;
            return equipmentAbility.fKDS;
        }
        #endregion

        #region ▷Function =======((kAS))

        /// <summary>
        /// Float reader returning fKAS from the equipment-ability row; the methods after it return
        /// int again.
        /// </summary>
        public static float CalcKAS(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0.0f;
            return equipmentAbility.fKAS;
        }
        #endregion

        #region ▷Function =======((kLP))

        /// <summary>
        /// Returns nKLP from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKLP(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKLP;
        }
        #endregion

        #region ▷Function =======((kPR))

        /// <summary>
        /// Returns the row's nKP field, although the method and region are named KPR.
        /// </summary>
        public static int CalcKPR(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKP;
        }
        #endregion

        #region ▷Function =======((kPF))

        /// <summary>
        /// Returns nKPF from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKPF(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKPF;
        }
        #endregion

        #region ▷Function =======((kCC))

        /// <summary>
        /// Returns nKCC from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKCC(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKCC;
        }
        #endregion

        #region ▷Function =======((kCD))

        /// <summary>
        /// Last equipment reader; returns nKCD from the equipment-ability row linked to the socket.
        /// </summary>
        public static int CalcKCD(uint idxSocket)
        {
            CEquipmentAbilityTable equipmentAbilityTab = null;
            if (false == ShareComponent.LookupTable<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY, ref equipmentAbilityTab))
                return CDebugRule.ErrorReturn(0);
            CEquipmentAbility equipmentAbility = null;
            if (false == equipmentAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref equipmentAbility))
                return 0;
            return equipmentAbility.nKCD;
        }
        #endregion

        #region @@ Mastery()
        #endregion
        #region ▷Function =======((APM))

        /// <summary>
        /// Mastery readers repeat the equipment pattern against the mastery-ability table and ask
        /// AbilityIndex for BST_MASTERY. The same socket therefore gives nonzero mastery values
        /// only when its link is of the mastery sort. In the example above, socket 5 is linked as
        /// BST_EQUIPMENT, so CalcAPM(5) receives index 0 from AbilityIndex. Every mastery reader
        /// returns a float.
        /// </summary>
        public static float CalcAPM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            // Passing BST_MASTERY makes AbilityIndex reject equipment-sorted links. That keeps an
            // equipment row index from being read as a mastery row.
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            // fAPM is the only field this method reads from the mastery-ability row.
            return masteryAbility.fAPM;
        }
        #endregion
        #region ▷Function =======((MPM))

        /// <summary>
        /// Returns fMPM from the mastery-ability row mapped from the socket; 0.0f on a missing
        /// table or row.
        /// </summary>
        public static float CalcMPM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fMPM;
        }
        #endregion
        #region ▷Function =======((DPM))

        /// <summary>
        /// Returns fDPM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcDPM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fDPM;
        }
        #endregion
        #region ▷Function =======((HM))

        /// <summary>
        /// Returns fHM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcHM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fHM;
        }
        #endregion
        #region ▷Function =======((ARM))

        /// <summary>
        /// Returns fARM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcARM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fARM;
        }
        #endregion
        #region ▷Function =======((ERM))

        /// <summary>
        /// Returns fERM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcERM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fERM;
        }
        #endregion
        #region ▷Function =======((CRM))

        /// <summary>
        /// Returns fCRM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcCRM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fCRM;
        }
        #endregion
        #region ▷Function =======((IRM))

        /// <summary>
        /// Returns fIRM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcIRM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fIRM;
        }
        #endregion
        #region ▷Function =======((FRM))

        /// <summary>
        /// Returns fFRM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcFRM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fFRM;
        }
        #endregion
        #region ▷Function =======((MRM))

        /// <summary>
        /// Returns fMRM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcMRM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fMRM;
        }
        #endregion
        #region ▷Function =======((BM))

        /// <summary>
        /// Returns fBM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcBM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fBM;
        }
        #endregion
        #region ▷Function =======((SDM))

        /// <summary>
        /// Returns fSDM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcSDM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fSDM;
        }
        #endregion
        #region ▷Function =======((OSM))

        /// <summary>
        /// Returns fOSM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcOSM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fOSM;
        }
        #endregion
        #region ▷Function =======((ASM))

        /// <summary>
        /// Last mastery reader; returns fASM from the mastery-ability row mapped from the socket.
        /// </summary>
        public static float CalcASM(uint idxSocket)
        {
            CMasteryAbilityTable masteryAbilityTab = null;
            if (false == ShareComponent.LookupTable<CMasteryAbilityTable>(TABLE_TYPE.MASTERY_ABILITY, ref masteryAbilityTab))
                return CDebugRule.ErrorReturn(0.0f);
            CMasteryAbility masteryAbility = null;
            if (false == masteryAbilityTab.LookupData(AbilityIndex(idxSocket, ABILITY_SORT_TYPE.BST_MASTERY), ref masteryAbility))
                return 0.0f;
            return masteryAbility.fASM;
        }
        #endregion

        /// <summary>
        /// Maps a socket index to an ability row index, checking that the socket's link belongs to
        /// the requested sort. Every Calc method calls it after its own table check and feeds the
        /// result straight into the ability table lookup. It returns 0 in three cases: the
        /// socket-link table is absent, the socket has no link row, or the sort types differ.
        /// Callers cannot tell these cases apart from the return value.
        /// </summary>
        public static uint AbilityIndex(uint idxSocket, ABILITY_SORT_TYPE eSortType)
        {
            CSocketLinkTable socketLinkTab = null;
            // A missing socket-link table takes the ErrorReturn path with a uint zero; the
            // explicit cast keeps the argument type in line with the method's uint return.
            if (false == ShareComponent.LookupTable<CSocketLinkTable>(TABLE_TYPE.SOCKET_LINK, ref socketLinkTab))
                return CDebugRule.ErrorReturn((uint)0);
            CSocketLink socketLink = null;
            // An unknown socket returns a plain 0 with no error report, matching how the Calc
            // methods treat a missing ability row.
            if (false == socketLinkTab.LookupData(idxSocket, ref socketLink))
                return (uint)0;
            // Sort mismatch also gives 0. For example, a socket whose link SortType is
            // BST_MASTERY, asked for with BST_EQUIPMENT, yields 0 even though the link row exists.
            if (eSortType != socketLink.SortType)
                return (uint)0;
            // The link's AbilityIndex is returned unchecked; whether that row exists is tested
            // only later, by the caller's LookupData.
            return socketLink.AbilityIndex;
        }
    }
}
