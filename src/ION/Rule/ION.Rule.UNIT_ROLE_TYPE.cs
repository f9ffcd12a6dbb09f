/*
 * Unit roles numbered from 0: URT_HOUSE through URT_GIFT take 1 to 19, and URT_ALL is 20, one past
 * the last role.
 */
namespace ION.Rule
{
    public enum UNIT_ROLE_TYPE
    {
        URT_UNKNOWN,

        // 기능건물
        URT_HOUSE,
        URT_FIELD,
        URT_DUNGEON,
		URT_FARMING,
		URT_CROP,
        URT_DECORATION,
		URT_PRODUCE,
		URT_PROFITS,
		URT_ENCHANT,
		URT_EXCHANGE,
		URT_RECRUIT,
		URT_MASTERY,
		URT_SKILL,
		URT_TRAINING,
		URT_RECOVERY,
		URT_REVIVAL,
		URT_ARENA,
		URT_FORGE,
		URT_GIFT,

        URT_ALL,
    }
}
