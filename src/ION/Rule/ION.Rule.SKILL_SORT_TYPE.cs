/*
 * SST_ALL is 6, the number of sorts before it, SST_UNKNOWN included.
 */
namespace ION.Rule
{
    public enum SKILL_SORT_TYPE
    {
        SST_UNKNOWN,
        SST_ACTIVE,
        SST_PASSIVE,
        SST_MASTERY,
        SST_ARTEFACT,
        SST_ITEM,
        SST_ALL,
    }
}
