/*
 * Models a player-controlled avatar on the client. It loads a data row and three inventories from
 * a stream, derives combat totals from class bases, equipment and land-unit modifiers, and maps
 * its condition to a behavior. Load needs the slot, union and chest inventories already assigned,
 * since it loads each in turn before resolving m_rAvatarData from the avatar data table; Save
 * unwinds in reverse order. Update is polled with a timer to refresh ConditionPercent and NeedGem
 * and, once a suspension ends, to send a single revival request. Behavior changes reach the
 * simulation component only when bDelegate is set.
 */
namespace ION.Simulation
{
	using System;
	using System.Collections.Generic;
	using ION.Engine;
	using ION.Math;
	using ION.Network;
	using ION.Rule;
	using ION.Share;

	/// <summary>
	/// Every member that reads m_rAvatarData requires Load or Upgrade to have run first, because
	/// Save sets it back to null.
	/// </summary>
	public class CClientAvatar : CClientActor, IObserverHelper
	{
		private CClientSlotInventory	m_rSlotInventory		= null;
		private CClientUnionInventory	m_rUnionInventory		= null;
		private CClientChestInventory	m_rChestInventory		= null;
		private CUpgradeProxy			m_rUpgradeProxy			= null;
		private CAvatarData				m_rAvatarData			= null;
		/// <summary>
		/// Objects watching this avatar; AddObserver rejects duplicates, so each object appears at
		/// most once.
		/// </summary>
		private List<CSimulationObject>	m_ltObserver			= new List<CSimulationObject>();
		private CPointProxy				m_rLp					= null;
		private BEHAVIOR_TYPE			m_eBehaviorType;
		private DateTime				m_dtCondition			= new DateTime();
		private string					m_strUser				= String.Empty;
		private double					m_dConditionPercent		= 0.0;
		private int						m_uNeedGem				= 0;
		private int						m_nKill				= 0;
		private bool					m_bGuest				= false;
		/// <summary>
		/// Set by Load and Upgrade, cleared by Save and after Update sends a revival, so the
		/// revival request goes out at most once until Load or Upgrade sets it again.
		/// </summary>
		private bool					m_bUpdate				= false;

		public CClientAvatar(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
		{
			CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.AVATAR);
		}
		/// <summary>
		/// Total is (class base for KindIndex + slot and union equipment values) times (1 + the
		/// summed slot, union and land-unit multipliers), truncated to int; base 100, equipment 50
		/// and multipliers 0.2 give (int)(150 * 1.2) = 180. While the component reports an area, 0
		/// is returned through the error path.
		/// </summary>
		public int CalcTAP()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCAP = CAvatarFactor.CalcCAP(KindIndex);
			int iCalcKAP = SlotInventory.CalcKAP(GradeType) + UnionInventory.CalcKAP();
			float uiCalcAPM = (SlotInventory.CalcAPM() + UnionInventory.CalcAPM()) + SimulationComponent.Land.UnitInventory.CalcAPM(KindIndex);
			return (int)((float)(iCalcCAP + iCalcKAP) * (1.0f + uiCalcAPM));
		}
		/// <summary>
		/// Same formula as CalcTAP, applied to the MP inputs.
		/// </summary>
		public int CalcTMP()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCMP = CAvatarFactor.CalcCMP(KindIndex);
			int iCalcKMP = SlotInventory.CalcKMP(GradeType) + UnionInventory.CalcKMP();
			float uiCalcMPM = (SlotInventory.CalcMPM() + UnionInventory.CalcMPM()) + SimulationComponent.Land.UnitInventory.CalcMPM(KindIndex);
			return (int)((float)(iCalcCMP + iCalcKMP) * (1.0f + uiCalcMPM));
		}
		/// <summary>
		/// Same formula as CalcTAP, applied to the DP inputs.
		/// </summary>
		public int CalcTDP()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCDP = CAvatarFactor.CalcCDP(KindIndex);
			int iCalcKDP = SlotInventory.CalcKDP(GradeType) + UnionInventory.CalcKDP();
			float uiCalcDPM = (SlotInventory.CalcDPM() + UnionInventory.CalcDPM()) + SimulationComponent.Land.UnitInventory.CalcDPM(KindIndex);
			return (int)((float)(iCalcCDP + iCalcKDP) * (1.0f + uiCalcDPM));
		}
		/// <summary>
		/// Uses the CalcTAP formula, but inside an area it returns the current Hp.Maximum instead
		/// of an error value; Update sends this value with a revival.
		/// </summary>
		public int CalcTH()
		{
			if (SimulationComponent.IsExistArea())
				return Hp.Maximum;
			int	iCalcCH = CAvatarFactor.CalcCH(KindIndex);
			int iCalcKH = SlotInventory.CalcKH(GradeType) + UnionInventory.CalcKH();
			float uiCalcHM = (SlotInventory.CalcHM() + UnionInventory.CalcHM()) + SimulationComponent.Land.UnitInventory.CalcHM(KindIndex);
			return (int)((float)(iCalcCH + iCalcKH) * (1.0f + uiCalcHM));
		}
		/// <summary>
		/// Same formula as CalcTAP; here and in CalcTER and CalcTCR the slot equipment part takes
		/// no grade.
		/// </summary>
		public int CalcTAR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCAR = CAvatarFactor.CalcCAR(KindIndex);
			int iCalcKAR = SlotInventory.CalcKAR() + UnionInventory.CalcKAR();
			float uiCalcARM = (SlotInventory.CalcARM() + UnionInventory.CalcARM()) + SimulationComponent.Land.UnitInventory.CalcARM(KindIndex);
			return (int)((float)(iCalcCAR + iCalcKAR) * (1.0f + uiCalcARM));
		}
		public int CalcTER()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCER = CAvatarFactor.CalcCER(KindIndex);
			int iCalcKER = SlotInventory.CalcKER() + UnionInventory.CalcKER();
			float uiCalcERM = (SlotInventory.CalcERM() + UnionInventory.CalcERM()) + SimulationComponent.Land.UnitInventory.CalcERM(KindIndex);
			return (int)((float)(iCalcCER + iCalcKER) * (1.0f + uiCalcERM));
		}
		public int CalcTCR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcCCR = CAvatarFactor.CalcCCR(KindIndex);
			int iCalcKCR = SlotInventory.CalcKCR() + UnionInventory.CalcKCR();
			float uiCalcCRM = (SlotInventory.CalcCRM() + UnionInventory.CalcCRM()) + SimulationComponent.Land.UnitInventory.CalcCRM(KindIndex);
			return (int)((float)(iCalcCCR + iCalcKCR) * (1.0f + uiCalcCRM));
		}
		/// <summary>
		/// Has no class base: equipment values are scaled only by the land-unit multiplier, so with
		/// no equipment the result is 0. CalcTFR and CalcTMR follow the same shape.
		/// </summary>
		public int CalcTIR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcKIR = SlotInventory.CalcKIR(GradeType) + UnionInventory.CalcKIR();
			float uiCalcIRM = SimulationComponent.Land.UnitInventory.CalcIRM(KindIndex);
			return (int)((float)iCalcKIR * (1.0f + uiCalcIRM));
		}
		public int CalcTFR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcKFR = SlotInventory.CalcKFR(GradeType) + UnionInventory.CalcKFR();
			float uiCalcFRM = SimulationComponent.Land.UnitInventory.CalcFRM(KindIndex);
			return (int)((float)iCalcKFR * (1.0f + uiCalcFRM));
		}
		public int CalcTMR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcKMR = SlotInventory.CalcKMR(GradeType) + UnionInventory.CalcKMR();
			float uiCalcMRM = SimulationComponent.Land.UnitInventory.CalcMRM(KindIndex);
			return (int)((float)iCalcKMR * (1.0f + uiCalcMRM));
		}
		/// <summary>
		/// No class base, but all three multiplier sources apply; CalcTSD works the same way.
		/// </summary>
		public int CalcTB()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcKB = SlotInventory.CalcKB(GradeType) + UnionInventory.CalcKB();
			float uiCalcBM = (SlotInventory.CalcBM() + UnionInventory.CalcBM()) + SimulationComponent.Land.UnitInventory.CalcBM(KindIndex);
			return (int)((float)iCalcKB * (1.0f + uiCalcBM));
		}
		public int CalcTSD()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int	iCalcKSD = SlotInventory.CalcKSD(GradeType) + UnionInventory.CalcKSD();
			float uiCalcSDM = (SlotInventory.CalcSDM() + UnionInventory.CalcSDM()) + SimulationComponent.Land.UnitInventory.CalcSDM(KindIndex);
			return (int)((float)iCalcKSD * (1.0f + uiCalcSDM));
		}
		/// <summary>
		/// Move speed is scaled like the other totals and then capped at 10, so (4 + 2) * 2.0 = 12
		/// is returned as 10.
		/// </summary>
		public float CalcTOS()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			float fCalcCOS = CAvatarFactor.CalcCOS(KindIndex);
			float fCalcKOS = SlotInventory.CalcKOS() + UnionInventory.CalcKOS();
			float fCalcOSM = (SlotInventory.CalcOSM() + UnionInventory.CalcOSM()) + SimulationComponent.Land.UnitInventory.CalcOSM(KindIndex);
			float fCalcOS = (fCalcCOS + fCalcKOS) * (1.0f + fCalcOSM);
			return fCalcOS < 10.0f ? fCalcOS : 10.0f;
		}
		/// <summary>
		/// Capped at 10 like CalcTOS and scaled by the same OSM multiplier rather than one of its
		/// own.
		/// </summary>
		public float CalcTDS()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			float fCalcCDS = CAvatarFactor.CalcCDS(KindIndex);
			float fCalcKDS = SlotInventory.CalcKDS() + UnionInventory.CalcKDS();
			float fCalcOSM = (SlotInventory.CalcOSM() + UnionInventory.CalcOSM()) + SimulationComponent.Land.UnitInventory.CalcOSM(KindIndex);
			float fCalcDS = (fCalcCDS + fCalcKDS) * (1.0f + fCalcOSM);
			return fCalcDS < 10.0f ? fCalcDS : 10.0f;
		}
		/// <summary>
		/// Multipliers lower this value, since it is multiplied by 1 minus their sum. With no
		/// weapon slot filled the class base is used, otherwise only the equipment value; a base of
		/// 2.0 with 0.25 in multipliers gives 1.5.
		/// </summary>
		public float CalcTAS()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<float>(0.0f);
			float	uiCalcASM = (SlotInventory.CalcASM() + UnionInventory.CalcASM()) + SimulationComponent.Land.UnitInventory.CalcASM(KindIndex);
			CClientSlotIterator kSlotIterator = SlotInventory.Iterator(EQUIP_TYPE.EQUIP_WEAPON);
			if (kSlotIterator.Size == 0)
			{
				float fCalcCAS = CAvatarFactor.CalcCAS(KindIndex);
				return (fCalcCAS) * (1.0f - uiCalcASM);
			}
			else
			{
				float uiCalcKAS = SlotInventory.CalcKAS(GradeType) + UnionInventory.CalcKAS();
				return uiCalcKAS * (1.0f - uiCalcASM);
			}
		}
		/// <summary>
		/// A plain sum of class base and equipment, with no multipliers; CalcTPF, CalcTCN and
		/// CalcTCD follow the same pattern.
		/// </summary>
		public int CalcTPR()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int iCalcCPR = CAvatarFactor.CalcCPR(KindIndex);
			int iCalcKPR = SlotInventory.CalcKPR(GradeType) + UnionInventory.CalcKPR();
			return (iCalcCPR + iCalcKPR);
		}
		public int CalcTPF()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int iCalcCPF = CAvatarFactor.CalcCPF(KindIndex);
			int iCalcKPF = SlotInventory.CalcKPF(GradeType) + UnionInventory.CalcKPF();
			return (iCalcCPF + iCalcKPF);
		}
		public int CalcTCN()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int iCalcCCC = CAvatarFactor.CalcCCC(KindIndex);
			int iCalcKCC = SlotInventory.CalcKCC(GradeType) + UnionInventory.CalcKCC();
			return (iCalcCCC + iCalcKCC);
		}
		public int CalcTCD()
		{
			if (SimulationComponent.IsExistArea())
				return CDebugRule.ErrorReturn<int>(0);
			int iCalcCCD = CAvatarFactor.CalcCCD(KindIndex);
			int iCalcKCD = SlotInventory.CalcKCD(GradeType) + UnionInventory.CalcKCD();
			return (iCalcCCD + iCalcKCD);
		}
		/// <summary>
		/// Always 0; Update builds the revival span from it.
		/// </summary>
		public int MinuteRevival()
		{
			return 0;
		}
		public void PricePray(ref int rGold)
		{
			rGold = 0;
		}
		/// <summary>
		/// floor(Level^2.47 / 27) is divided by 6 rounding up, then multiplied by 1.25 and
		/// truncated. At level 10, 10^2.47 is about 295, which gives 10, then 2, then 2.5 truncated
		/// to 2 gems.
		/// </summary>
		public void PriceRevival(ref int rGem)
		{
			int iCalcGold = (int)System.Math.Floor(System.Math.Pow(Level, 2.47) / 27);
			int iPlay1HrCalculation = iCalcGold / (6) + ((iCalcGold % 6 != 0) ? 1 : 0);
			rGem = (int)(iPlay1HrCalculation * (1.25f));
		}
		/// <summary>
		/// Uses the same level-based amount as PriceRevival times 30, so level 10 gives 10 * 30 =
		/// 300.
		/// </summary>
		public void PriceHelp(ref int rGold)
		{
			int iCalcGold = (int)System.Math.Floor(System.Math.Pow(Level, 2.47) / 27);
			rGold = (int)(iCalcGold * (30));
		}
		/// <summary>
		/// The value must not be null, because each inventory setter immediately makes this avatar
		/// its Owner.
		/// </summary>
		public CClientSlotInventory SlotInventory
		{
			get { return m_rSlotInventory; }
			set { m_rSlotInventory = value; m_rSlotInventory.Owner = Self; }
		}
		public CClientUnionInventory UnionInventory
		{
			get { return m_rUnionInventory; }
			set { m_rUnionInventory = value; m_rUnionInventory.Owner = Self; }
		}
		public CClientChestInventory ChestInventory
		{
			get { return m_rChestInventory; }
			set { m_rChestInventory = value; m_rChestInventory.Owner = Self; }
		}
		public CUpgradeProxy UpgradeProxy
		{
			get { return m_rUpgradeProxy; }
			set { m_rUpgradeProxy = value; }
		}
		/// <summary>
		/// FigureIndex through GradeType read the data row found by Load or Upgrade.
		/// </summary>
		public override uint FigureIndex
		{
			get { return m_rAvatarData.FigureIndex; }
		}
		public override GENDER_TYPE GenderType
		{
			get { return m_rAvatarData.GenderType; }
		}
		public override OFFENSE_TYPE OffenseType
		{
			get { return m_rAvatarData.OffenseType; }
		}
		public uint AbilityIndex
		{
			get { return m_rAvatarData.AbilityIndex; }
		}
		public CLASS_TYPE ClassType
		{
			get { return m_rAvatarData.ClassType; }
		}
		public GRADE_TYPE GradeType
		{
			get { return m_rAvatarData.GradeType; }
		}
		public CPointProxy Lp
		{
			get { return m_rLp; }
			set { m_rLp = value; }
		}
		public string User
		{
			get { return m_strUser; }
			set { m_strUser = value; }
		}
		public BEHAVIOR_TYPE BehaviorType
		{
			get { return m_eBehaviorType; }
			set { m_eBehaviorType = value; }
		}
		public DateTime ConditionTime
		{
			get { return m_dtCondition; }
			set { m_dtCondition = value; }
		}
		/// <summary>
		/// Written only by Update: 100 once ConditionTime has passed, otherwise the elapsed share
		/// of the condition's span.
		/// </summary>
		public double ConditionPercent
		{
			get { return m_dConditionPercent; }
			protected set { m_dConditionPercent = value; }
		}
		/// <summary>
		/// Gems for the remaining condition time, one per started 6 minutes, computed in Update.
		/// </summary>
		public int NeedGem
		{
			get { return m_uNeedGem; }
			protected set { m_uNeedGem = value; }
		}

		public int KillNumber
		{
			get { return m_nKill; }
			set { m_nKill = value; }
		}
		public bool IsGuest
		{
			get { return m_bGuest; }
			set { m_bGuest = value; }
		}
		public bool IsUpdate
		{
			get { return m_bUpdate; }
			set { m_bUpdate = value; }
		}
		protected CClientNetworkComponent NetworkComponent
		{
			get { return CClientNetworkComponent.Instance; }
		}
		public override string ToString()
		{
			return String.Format("{0} : {1}, {2}, {3}, {4}", KindIndex, GenderType, ClassType, ConditionType, BehaviorType);
		}
		/// <summary>
		/// Returns the live list, so observers must not be added or removed while a caller is
		/// enumerating it.
		/// </summary>
		public IEnumerable<CSimulationObject> IterateObserver()
		{
			return m_ltObserver;
		}
		/// <summary>
		/// An observer already present is rejected, returning false through the error path.
		/// </summary>
		public virtual bool AddObserver(CSimulationObject rObserver)
		{
			if (true == IsExistObserver(rObserver))
				return CDebugRule.ErrorReturn<bool>(false);
			m_ltObserver.Add(rObserver);
			return true;
		}
		/// <summary>
		/// Fails when the observer is absent; otherwise its single entry is removed.
		/// </summary>
		public virtual bool DeleteObserver(CSimulationObject rObserver)
		{
			if (false == IsExistObserver(rObserver))
				return CDebugRule.ErrorReturn<bool>(false);
			m_ltObserver.Remove(rObserver);
			return true;
		}
		public virtual void RemoveObserver()
		{
			m_ltObserver.Clear();
		}
		public bool IsEmptyObserver()
		{
			return m_ltObserver.Count > 0 ? false : true;
		}
		public bool IsExistObserver(CSimulationObject rObserver)
		{
			if (m_ltObserver.Contains(rObserver))
				return true;
			return false;
		}
		/// <summary>
		/// The base actor, then the slot, union and chest inventories read from the same stream in
		/// this order before the avatar fields, and a failure at any step stops the load.
		/// </summary>
		public override bool Load(ISimulationStream rStream)
		{
			if (false == base.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			if (false == SlotInventory.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			if (false == UnionInventory.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			if (false == ChestInventory.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			// The stream must be an avatar stream; the cast yields null otherwise, and only the
			// assert checks it.
			CAvatarStream rAvatarStream = rStream as CAvatarStream;
			CDebugRule.Assert(null != rAvatarStream);
			Owner	  = rAvatarStream.kOwnerIdentity;
			Name = rAvatarStream.strNickname;
			KindIndex = rAvatarStream.idxKind;
			CAvatarDataTable kDataTable = null;
			if (false == ShareComponent.LookupTable<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA, ref kDataTable))
				return CDebugRule.ErrorReturn<bool>(false);
			// Fills m_rAvatarData for the loaded KindIndex; the shape and speed proxies below are
			// built from it, with both move speeds starting at the class base speed.
			if (false == kDataTable.LookupData(KindIndex, ref m_rAvatarData))
				return CDebugRule.ErrorReturn<bool>(false);
			Shape	  = new CShapeProxy(m_rAvatarData.ShapeRadius, m_rAvatarData.ShapeHeight, m_rAvatarData.WeaponRange);
			float fMoveSpeed = CAvatarFactor.CalcCOS(KindIndex);
			Speed	  = new CSpeedProxy(fMoveSpeed, fMoveSpeed, 0.0f, 0.0f, 0.0f);
			IsUpdate = true;
			return true;
		}
		/// <summary>
		/// Releases in the reverse order of Load and clears IsUpdate so no revival is sent for a
		/// saved avatar; dropping the data row means data-backed getters need a new Load.
		/// </summary>
		public override void Save()
		{
			IsUpdate = false;
			m_rAvatarData = null;
			ChestInventory.Save();
			UnionInventory.Save();
			SlotInventory.Save();
			base.Save();
		}
		/// <summary>
		/// Inside an area a spawned avatar switches to hunting; elsewhere its behavior is left as
		/// it was.
		/// </summary>
		public override bool Spawn()
		{
			if (false == base.Spawn())
				return CDebugRule.ErrorReturn<bool>(false);
			if (true == SimulationComponent.IsExistArea())
				BehaviorType = BEHAVIOR_TYPE.BEHAVIOR_HUNTING;
			return true;
		}
		public override bool Publish()
		{
			return base.Publish();
		}
		/// <summary>
		/// KindIndex and the health condition are set before the table lookups, so they stay
		/// changed if a lookup fails. Unlike Load it reuses the existing Shape and Speed proxies,
		/// which must already exist, and resets the upgrade proxy to 0, 0.
		/// </summary>
		public bool Upgrade(uint idxKind)
		{
			KindIndex = idxKind;
			ConditionType = CONDITION_TYPE.CONDITION_HEALTH;
			CAvatarDataTable kDataTable = null;
			if (false == ShareComponent.LookupTable<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA, ref kDataTable))
				return CDebugRule.ErrorReturn<bool>(false);
			if (false == kDataTable.LookupData(idxKind, ref m_rAvatarData))
				return CDebugRule.ErrorReturn<bool>(false);
			Shape.SetShape(m_rAvatarData.ShapeRadius, m_rAvatarData.ShapeHeight, m_rAvatarData.WeaponRange, 1.0f, 1.0f);
			float fMoveSpeed = CAvatarFactor.CalcCOS(idxKind);
			Speed.SetSpeed(fMoveSpeed, fMoveSpeed, 0.0f, 0.0f, 0.0f);
			UpgradeProxy.SetUpgrade(0, 0);
			IsUpdate = true;
			return true;
		}
		/// <summary>
		/// Health maps to wander, suspension and death to standby, metamorphosis to changing; any
		/// other condition fails.
		/// </summary>
		public bool State(bool bDelegate)
		{
			switch (ConditionType)
			{
				case CONDITION_TYPE.CONDITION_HEALTH:
					if (false == OnAvatarBehavior(BEHAVIOR_TYPE.BEHAVIOR_WANDER, bDelegate))
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
					break;
				case CONDITION_TYPE.CONDITION_SUSPENSION:
				case CONDITION_TYPE.CONDITION_DEATH:
					if (false == OnAvatarBehavior(BEHAVIOR_TYPE.BEHAVIOR_STANDBY, bDelegate))
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
					break;
				case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
					if (false == OnAvatarBehavior(BEHAVIOR_TYPE.BEHAVIOR_CHANGING, bDelegate))
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
					break;
				default:
					return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
			}
			return true;
		}
		/// <summary>
		/// Only a healthy avatar takes work: skill and recovery map to learning and training to
		/// training, while other sort types fail.
		/// </summary>
		public bool State(WORK_SORT_TYPE eSortType, bool bDelegate)
		{
			if (ConditionType != CONDITION_TYPE.CONDITION_HEALTH)
				return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
			switch (eSortType)
			{
				case WORK_SORT_TYPE.WST_SKILL:
				case WORK_SORT_TYPE.WST_RECOVERY:
					if (false == OnAvatarBehavior(BEHAVIOR_TYPE.BEHAVIOR_LEARNING, bDelegate))
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
					break;
				case WORK_SORT_TYPE.WST_TRAINING:
					if (false == OnAvatarBehavior(BEHAVIOR_TYPE.BEHAVIOR_TRAINING, bDelegate))
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
					break;
				default:
					return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
			}
			return true;
		}
		/// <summary>
		/// Once ConditionTime is reached, progress becomes 100 and a suspended avatar sends one
		/// revival carrying CalcTH; if that send fails IsUpdate stays set, so the next call
		/// retries.
		/// </summary>
		public bool Update(CShareTimer rTimer, bool bDelegate)
		{
			CDebugRule.Assert(null != rTimer);
			if (ConditionTime <= rTimer.Now)
			{
				ConditionPercent = 100.0;
				switch (ConditionType)
				{
					case CONDITION_TYPE.CONDITION_HEALTH:
					case CONDITION_TYPE.CONDITION_DEATH:
					case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
						break;
					case CONDITION_TYPE.CONDITION_SUSPENSION:
						if (true == IsUpdate)
						{
							int iCalcTH = CalcTH();
							if (false == SimulationComponent.SendAvatarRevival(Self, iCalcTH))
								return CDebugRule.ErrorReturn<bool>(false);
							IsUpdate = false;
						}
						break;
					default:
						return CDebugRule.ErrorReturn<bool>(ConditionType.ToString(), false);
				}
				return true;
			}
			else
			{
				switch (ConditionType)
				{
					case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
					{
						CAvatarUpgradeTable kDataTable = null;
						if (false == ShareComponent.LookupTable<CAvatarUpgradeTable>(TABLE_TYPE.AVATAR_UPGRADE, ref kDataTable))
							return CDebugRule.ErrorReturn<bool>(false);
						CAvatarUpgrade upgradeTable = null;
						if (false == kDataTable.LookupData(KindIndex, ref upgradeTable))
							return CDebugRule.ErrorReturn<bool>(false);
						// Progress is the elapsed share of the upgrade's investment span: with 60
						// minutes invested and 15 left, 45 / 60 gives 75 percent.
						TimeSpan time = ConditionTime - rTimer.Now;
						TimeSpan targetTime = upgradeTable.InvestmentSpan - time;
						ConditionPercent = targetTime.TotalSeconds / upgradeTable.InvestmentSpan.TotalSeconds * 100.0;
						// Rounds the remaining minutes up to whole 6-minute blocks, counting any
						// fraction as a started block: 13 minutes gives 2 + 1 = 3, exactly 12
						// gives 2.
						NeedGem = (int)(time.TotalMinutes / 6) + ((time.TotalMinutes % 6 != 0) ? 1 : 0);
					}
					break;
					default:
					{
						int iMinute = MinuteRevival();
						// revivalSpan is zero because MinuteRevival returns 0, so a zero span
						// reports 0 percent while time remains.
						TimeSpan revivalSpan = new TimeSpan(0, iMinute, 0);
						TimeSpan time = ConditionTime - rTimer.Now;
						TimeSpan targetTime = revivalSpan - time;
						ConditionPercent = (revivalSpan.TotalSeconds > 0.0) ? targetTime.TotalSeconds / revivalSpan.TotalSeconds * 100.0 : 0.0;
						NeedGem = (int)(time.TotalMinutes / 6) + ((time.TotalMinutes % 6 != 0) ? 1 : 0);
					}
					break;
				}
			}
			return true;
		}
		/// <summary>
		/// Events go to the zone daemon while the component reports an area, otherwise to the
		/// domain daemon.
		/// </summary>
		public bool SendEvent(CEventWriter rInstruction)
		{
			DAEMON_TYPE eType = DAEMON_TYPE.UNKNOWN;
			if (SimulationComponent.IsExistArea())
				eType = DAEMON_TYPE.ZONE;
			else
				eType = DAEMON_TYPE.DOMAIN;
			if (false == SimulationComponent.SendEvent(eType, rInstruction))
				return CDebugRule.ErrorReturn<bool>(false);
			return true;
		}
		/// <summary>
		/// Both default-skill getters read the data row, so Load or Upgrade must have run.
		/// </summary>
		public override int GetDefaultSkillILevel()
		{
			return (m_rAvatarData.DefaultSkillLevel);
		}
		public override uint GetDefaultSkill()
		{
			return (m_rAvatarData.DefaultSkill);
		}
		public bool IsVisibleEquipItem(CClientItem rItem)
		{
			return true;
		}
		/// <summary>
		/// Nothing happens when the behavior is unchanged. Otherwise the new behavior is stored
		/// first and the component is told only when bDelegate is true; the new behavior stays set
		/// even if that notification fails.
		/// </summary>
		protected bool OnAvatarBehavior(BEHAVIOR_TYPE eBehaviorType, bool bDelegate)
		{
			if (BehaviorType != eBehaviorType)
			{
				BehaviorType = eBehaviorType;
				if (true == bDelegate && false == SimulationComponent.OnAvatarBehavior(this))
					return CDebugRule.ErrorReturn<bool>(false);
			}
			return true;
		}
	}
}
