/*
 * Sorts valued 0 to 6 with UST_ALL at 7; UST_INIT is an alias of UST_UNKNOWN (0).
 */
namespace ION.Rule
{
    public enum UNIT_SORT_TYPE
    {
		UST_UNKNOWN,
		UST_FACILITY,
		UST_FARM,
		UST_DECORATION,
		UST_TREE,
		UST_ROAD,
		UST_TILE,

		UST_ALL,

		UST_INIT = UST_UNKNOWN,
	}
}
