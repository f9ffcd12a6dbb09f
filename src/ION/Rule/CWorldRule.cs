/*
 * Fixes the world size at 512 by 512 through two integer constants.
 */
namespace ION.Rule
{
	public class CWorldRule
	{
		// Constrant Variables
		public const int SIZE_WORLD_CX = 512;
		public const int SIZE_WORLD_CY = 512;
	}
}
