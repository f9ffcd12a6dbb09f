namespace ION.Rule
{
    /// <summary>
    /// WS_IDLE is pinned to 5, leaving 4 unused, and WS_ALL follows as 6.
    /// </summary>
    public enum WORK_STATE_TYPE
    {
        WS_UNKNOWN,
        WS_READY,									                //작업 대기 상태
        WS_OPERATION,								                //작업 가동 상태
        WS_FINISH,								                    //작업 완료 상태
		WS_IDLE = 5,								                //작업 미상태
        WS_ALL,
    }
}
