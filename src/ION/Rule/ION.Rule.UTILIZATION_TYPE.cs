/*
 * UTILIZATION_NONE is 1, apart from UTILIZATION_UNKNOWN (0), so a zero default reads as unknown
 * and not as none; UTILIZATION_ALL is 5.
 */
namespace ION.Rule
{
    public enum UTILIZATION_TYPE
    {
        UTILIZATION_UNKNOWN,
        UTILIZATION_NONE,									        
        UTILIZATION_WORK,									        
        UTILIZATION_MAKE,									        
        UTILIZATION_AID,									        

        UTILIZATION_ALL,
    }
}
