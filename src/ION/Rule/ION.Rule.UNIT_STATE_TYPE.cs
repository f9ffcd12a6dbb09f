/*
 * States 0 to 5 in declaration order with UST_ALL at 6; these UST_ names are separate from those
 * in UNIT_SORT_TYPE.
 */
namespace ION.Rule
{
	public enum UNIT_STATE_TYPE
	{
		UST_UNKNOWN,
		UST_PLACE,
		UST_BUILDING,
		UST_UPGRADE,
		UST_COMPLETE,
		UST_RUN,

		UST_ALL
	}
}
