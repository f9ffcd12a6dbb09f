/*
 * Represents a chest entity that, after the base load, takes its area index and item index from a
 * chest stream; both are set only there.
 */
namespace ION.Simulation
{
	using ION.Rule;

	public class CClientChest : CSimulationEntity
	{
		private uint m_idxArea = 0;
		private uint m_idxItem = 0;

		public CClientChest(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
		{
			CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.CHEST);
		}
		public uint AreaIndex
		{
			get { return m_idxArea; }
			protected set { m_idxArea = value; }
		}
		public uint ItemIndex
		{
			get { return m_idxItem; }
			protected set { m_idxItem = value; }
		}
		public override bool Load(ISimulationStream rStream)
		{
			if (false == base.Load(rStream))
				return CDebugRule.ErrorReturn<bool>(false);
			// The stream must be a chest stream; only the assert checks the cast.
			CChestStream rChestStream = rStream as CChestStream;
			CDebugRule.Assert(null != rChestStream);
			AreaIndex = rChestStream.idxArea;
			ItemIndex = rChestStream.idxItem;
			return true;
		}
		public override void Save()
		{
			base.Save();
		}
	}
}
