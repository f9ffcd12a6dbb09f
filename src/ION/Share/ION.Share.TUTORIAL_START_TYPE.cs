/*
 * Start triggers numbered from 0 with no none value, so a default field reads as MISSION_COMPLETE;
 * TEST is 13.
 */
namespace ION.Share
{
	public enum TUTORIAL_START_TYPE
	{
		MISSION_COMPLETE,
		MISSION_BEGIN,
		ENTER_AREA,
		UI_OPEN,
		ITEM_INDEX_GAIN_TOWN,
		ITEM_INDEX_GAIN_DUNGEON,
		ITEM_RANK_GAIN_TOWN,
		ITEM_RANK_GAIN_DUNGEON,
		GACHA_ITEM_OPEN_TOWN,
		GACHA_ITEM_OPEN_DUNGEON,
		POPUP_CASH,
		MOB_REGEN,
		MOB_DEAD,
		TEST
	}
}
