/*
 * NGUI colour markup strings, where [RRGGBB] starts a colour and [-] restores the previous one.
 * The {0} slots are filled by string.Format.
 */
using UnityEngine;

namespace UIString
{
	public static class Color
	{
		public const string MoneyLock			= "[FF8278]{0}[-]";
		public const string LevelLock			= "[FF8278](Lv.{0})[-]";
		public const string LevelNormal			= "(Lv.{0})";
		/// <summary>
		/// This has no closing tag and is meant to be paired with RestoreColor.
		/// </summary>
		public const string GoalComplete		= "[8080FF]";
		public const string RestoreColor		= "[-]";
		public const string GoalCompleteFull	= "[8080FF]{0}[-]";
		public const string GoalCountColor		= "[FF8000]({0})[-]";
		/// <summary>
		/// Text goes in {0} and the colour in {1}, so Func_AddColor("10", AddColor_Lock) gives
		/// "[FF8278]10[-]".
		/// </summary>
		public const string AddColorBase		= "{1}{0}[-]";
		public const string Color_Import_Red	= "[E26A6A]";
		public const string AddColor_Lock		= "[FF8278]";
		public const string Color_MissionComplete	= "[A3E8DC]";
		public const string Color_FriendReqCount	= "[1515FF]({0})[-]";
		public const string AddColor_ItemAbility	= "[D2B464]";

		public const string AddColor_UnionAbility_Off	= "[5A4E46]";
		public const string AddColor_UnionAbility_On	= "[FFC44D]";

		public static string Func_AddColor(string str, string addColor  )
		{
			return string.Format( AddColorBase, str, addColor );
		}

		public static string Func_MoneyLock(int gold)
		{
			// For example, 500 gives "[FF8278]500[-]".
			return string.Format(MoneyLock, gold);
		}




	}
}
