/*
 * Snapshot kinds 0 to 5; Type_UnKonwn is a second name for Type_UnKnown, both equal to 0.
 */
namespace ION.Rule
{
    public enum SNAPSHOT_TYPE
    {
        Type_UnKnown,
        Type_Actor,
        Type_Effect, 
		Type_Item,
        Type_Map,
        Type_Facility, 

        Type_UnKonwn = Type_UnKnown,
       
	}
}
