/*
 * Represents a timed ability effect read from a dynashot stream: ability index, sort type, ability
 * kind and target time. The first three are set only through Load, while target time and progress
 * can be changed from outside.
 */
namespace ION.Simulation
{
	using System;
	using ION.Rule;

	public class CClientDynashot : CSimulationEntity
	{
		private uint					m_idxAbility		= 0;
		private DURATION_SORT_TYPE		m_eSortType;
		private DURANTION_ABILITY_TYPE	m_eAbilityType;
		private DateTime				m_dtTarget			= new DateTime();
		private double					m_dProgressPercent	= 0.0;

		public CClientDynashot(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
		{
			CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.DYNASHOT);
		}
		public uint AbilityIndex
		{
			get { return m_idxAbility; }
			protected set { m_idxAbility = value; }
		}
		public DURATION_SORT_TYPE SortType
		{
			get { return m_eSortType; }
			protected set { m_eSortType = value; }
		}
		public DURANTION_ABILITY_TYPE AbilityType
		{
			get { return m_eAbilityType; }
			protected set { m_eAbilityType = value; }
		}
		public DateTime TargetTime
		{
			get { return m_dtTarget; }
			set { m_dtTarget = value; }
		}
		public double ProgressPercent
		{
			get { return m_dProgressPercent; }
			set { m_dProgressPercent = value; }
		}
		/// <summary>
		/// True at 100 percent or more; the value comes only from what callers write to
		/// ProgressPercent.
		/// </summary>
		public bool IsPassTime
		{
			get { return m_dProgressPercent < 100.0 ? false : true; }
		}
		public override bool Load(ISimulationStream rStream)
		{
			if (false == base.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			// Only the assert guards the cast, so a stream of another kind must not be passed
			// here.
			CDynashotStream rDynashotStream = rStream as CDynashotStream;
			CDebugRule.Assert(null != rDynashotStream);
			AbilityIndex = rDynashotStream.idxAbility;
			SortType = rDynashotStream.eSortType;
			AbilityType = rDynashotStream.eAbilityType;
			TargetTime = rDynashotStream.dtTarget;
			return true;
		}
		public override void Save()
		{
			base.Save();
		}
	}
}
