namespace ION.Task
{
    /// <summary>
    /// Kind of acceptance request; ALL is the end marker.
    /// </summary>
    public enum ACCEPTION_TYPE
    {
        UNKNOWN,

		VERIFY,     //일반확인
        EXPLORE,	//탐험
        FRIEND,     //친구

		ALL,
	}
}
