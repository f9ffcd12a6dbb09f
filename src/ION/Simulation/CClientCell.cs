/*
 * Represents a field cell with an integer bound read from the cell stream and a map of linked
 * simulation objects keyed by their identity number. Links are added and removed one at a time
 * with duplicates rejected, and Save clears them all before the base save.
 */
namespace ION.Simulation
{
	using System;
	using System.Collections.Generic;
	using ION.Math;
	using ION.Rule;

	public class CClientCell : CSimulationField, ILinkHelper
	{
		/// <summary>
		/// Keyed by the numeric Identity, so two identity objects carrying the same number count as
		/// the same link.
		/// </summary>
		private Dictionary<ulong, CSimulationObject> m_mapLink = new Dictionary<ulong, CSimulationObject>();
		private TRectangle2d<int> m_rt2dBound = new TRectangle2d<int>();

		public CClientCell(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
		{
			CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.CELL);
		}
		public TRectangle2d<int> Bound
		{
			get { return m_rt2dBound; }
			protected set { m_rt2dBound = value; }
		}
		public override bool Load(ISimulationStream rStream)
		{
			if (false == base.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			CCellStream rCellStream = rStream as CCellStream;
			CDebugRule.Assert(null != rCellStream);
			Bound = rCellStream.rt2dBound;
			return true;
		}
		public override void Save()
		{
			RemoveLink();
			base.Save();
		}
		public override string ToString()
		{
			return String.Format("{0} : {1}, {2}, {3}, {4}", Self.ToString(), m_rt2dBound.Infimum.X, m_rt2dBound.Infimum.Y, m_rt2dBound.Supremum.X, m_rt2dBound.Supremum.Y);
		}
		public bool AddLink(CSimulationIdentity rLinkIdentity, CSimulationObject rLink)
		{
			if (true == IsExistLink(rLinkIdentity))
				return CDebugRule.ErrorReturn<bool>(false);
			m_mapLink.Add(rLinkIdentity.Identity, rLink);
			return true;
		}
		public bool DeleteLink(CSimulationIdentity rLinkIdentity)
		{
			if (false == IsExistLink(rLinkIdentity))
				return CDebugRule.ErrorReturn<bool>(false);
			m_mapLink.Remove(rLinkIdentity.Identity);
			return true;
		}
		public void RemoveLink()
		{
			m_mapLink.Clear();
		}
		/// <summary>
		/// Returns false and leaves rLink untouched when absent; the stored object is cast to T, so
		/// asking for the wrong type throws InvalidCastException.
		/// </summary>
		public bool LookupLink<T>(CSimulationIdentity rLinkIdentity, ref T rLink) where T : CSimulationObject
		{
			if (false == IsExistLink(rLinkIdentity))
			{
				return false;
			}
			rLink = (T)m_mapLink[rLinkIdentity.Identity];
			return true;
		}
		public bool IsEmptyLink()
		{
			return m_mapLink.Count > 0 ? false : true;
		}
		public bool IsExistLink(CSimulationIdentity rLinkIdentity)
		{
			return m_mapLink.ContainsKey(rLinkIdentity.Identity);
		}
	}
}
