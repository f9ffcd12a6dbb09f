namespace ION.Share
{
	/// <summary>
	/// A tutorial step that opens a dialog, optionally on a tab.
	/// </summary>
	public class OPEN_UI_CONFIG
	{
		public UI_UNIT_ID	unitID		= UI_UNIT_ID.Unknown;
		public int			tabIndex	= 0;
	}
}
