/*
 * Work sorts take 1 to 9 after WST_UNKNOWN, with WST_ALL at 10.
 */
namespace ION.Rule
{
    public enum WORK_SORT_TYPE
    {
        WST_UNKNOWN,
        WST_FARMING,
        WST_CROP,
        WST_PRODUCE,
        WST_PROFITS,
        WST_EXCHANGE,
        WST_SKILL,
        WST_TRAINING,
        WST_RECOVERY,
        WST_REVIVAL,

        WST_ALL,
    }
}
