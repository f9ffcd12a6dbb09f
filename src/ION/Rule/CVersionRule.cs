/*
 * Holds two fixed constants, a magic code and a version code, for shared use.
 */
using System;

namespace ION.Rule
{
	public class CVersionRule
	{
		// Constrant Variables
		public const UInt16 MAGIC_CODE   = 13;
		public const Int32  VERSION_CODE = 43470211;
	}
}
