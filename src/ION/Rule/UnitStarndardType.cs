/*
 * Converts a unit standard type into its footprint width and height through the static
 * ConvertTypeToWH.
 */
using ION.Rule;

namespace ION.Rule
{
	public class UnitStarndardType
	{
		// Constructor
		public UnitStarndardType()
		{

		}


		// Class Functions
		static public void ConvertTypeToWH(UNIT_STANDARD_TYPE type, out int W, out int H)
		{
			// Both outputs start at 0, so a type without a case below comes back as 0 by 0.
			W = 0;
			H = 0;

			switch (type)
			{
			case UNIT_STANDARD_TYPE.UDT_1X1: 
				{
					W = 1;
					H = 1;
					break;
				}

			case UNIT_STANDARD_TYPE.UDT_2X1:
				{
					W = 2;
					H = 1;
					break;
				}

			case UNIT_STANDARD_TYPE.UDT_2X2:
				{
					W = 2;
					H = 2;
					break;
				}

			case UNIT_STANDARD_TYPE.UDT_3X1:
				{
					W = 3;
					H = 1;
					break;
				}

			// Example: UDT_3X2 yields W 3 and H 2; the first digit is the width, the second the
			// height.
			case UNIT_STANDARD_TYPE.UDT_3X2:
				{
					W = 3;
					H = 2;
					break;
				}

			case UNIT_STANDARD_TYPE.UDT_3X3:
				{
					W = 3;
					H = 3;
					break;
				}
				
			}
		}
	}
}
