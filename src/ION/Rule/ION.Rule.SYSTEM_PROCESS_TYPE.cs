namespace ION.Rule
{
	/// <summary>
	/// Process kinds 0 to 6, with ALL at 7, their count including UNKNOWN.
	/// </summary>
	public enum SYSTEM_PROCESS_TYPE
	{
		UNKNOWN,
        NOTICE,
		QUIT,
		REENTRY,
		RECONFIRM,
		RECONNECT,
        REPOSITION,

		ALL,
	}
}
