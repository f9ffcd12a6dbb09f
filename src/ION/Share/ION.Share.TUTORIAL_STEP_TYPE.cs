namespace ION.Share
{
	/// <summary>
	/// Actions a tutorial step performs. Values are positional from HELPER = 0, so reordering
	/// changes stored step codes.
	/// </summary>
	public enum TUTORIAL_STEP_TYPE
	{
		HELPER,
		FOCUS_UNIT_ITEM,
		FOCUS_UNIT_ITEM_CLICK,
		FOCUS_ROLE_TYPE,
		FOCUS_ROLE_TYPE_CLICK,
		FOCUS_UNIT_NUMBER,
		FOCUS_UNIT,
		TALK,					// 무조건 화면 가운데서 대사(닫을 수 없음)
		TALK_RIGHT,				// 무조건 UI 클릭하면 Balloon 타입 대사(닫을 수 있음)
		NEXT_MISSION,
		TUTORIAL_FINISH,
		BUTTON_CLICK,
		FOCUS_UNIT_CLICK,
		NPC,
		PAUSE,
		RETURN_TOWN,
        OPEN_UI,
        ESCAPE_UI,
		SKIP,
		FOCUS_CLEAR,
        UI_CLEAR,
	}
}
