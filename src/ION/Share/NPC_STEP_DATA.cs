using ION.Rule;

namespace ION.Share
{
	/// <summary>
	/// A tutorial step that shows or hides a figure: which figure, on which side, its animation
	/// and the message index of its name.
	/// </summary>
	public class NPC_STEP_DATA
	{
		public uint		idxFigure	= 0;
		public bool		bLeft		= true;
		public AniType	aniType;
		public bool		bShow		= true;
		public uint		idName		= 0;

		public void CopyFrom(NPC_STEP_DATA rOther)
		{
			idxFigure	= rOther.idxFigure;
			bLeft		= rOther.bLeft;
			aniType		= rOther.aniType;
			bShow		= rOther.bShow;
			idName		= rOther.idName;
		}
	}
}
