/*
 * Tracks one cooldown: Load takes its index and target time from a cooltime stream, while progress
 * is written by callers and IsPassTime reads it.
 */
namespace ION.Simulation
{
	using System;
	using ION.Rule;

	public class CClientCooltime : CSimulationEntity
	{
		private uint		m_idxCooltime		= 0;
		private DateTime	m_dtTarget			= new DateTime();
		private double		m_dProgressPercent	= 0.0;

		public CClientCooltime(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
		{
			CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.COOLTIME);
		}
		public uint CooltimeIndex
		{
			get { return m_idxCooltime; }
			set { m_idxCooltime = value; }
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
		/// True once progress reaches 100 or more, so it depends on callers keeping ProgressPercent
		/// current; Load leaves progress at its prior value.
		/// </summary>
		public bool IsPassTime
		{
			get { return m_dProgressPercent < 100.0 ? false : true; }
		}
		public override bool Load(ISimulationStream rStream)
		{
			if (false == base.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			CCooltimeStream rCooltimeStream = rStream as CCooltimeStream;
			CDebugRule.Assert(null != rCooltimeStream);
			CooltimeIndex = rCooltimeStream.idxCooltime;
			TargetTime = rCooltimeStream.dtTarget;
			return true;
		}
		public override void Save()
		{
			base.Save();
		}
	}
}
