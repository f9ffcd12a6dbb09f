/*
 * Codes UDT_1X1 (1) through UDT_3X3 (6), with UDT_ALL at 7.
 */
namespace ION.Rule
{
    public enum UNIT_STANDARD_TYPE
    {
        UDT_UNKNOWN,
		UDT_1X1,
		UDT_2X1,
		UDT_2X2,
		UDT_3X1,
		UDT_3X2,
		UDT_3X3,

		UDT_ALL,
	}
}
