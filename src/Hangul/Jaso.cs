/*
 * Splits precomposed Hangul syllables into separate letter characters using the Unicode
 * syllable-block arithmetic: index = (initial × 21 + medial) × 28 + final. It also checks whether
 * a syllable has a final letter. The tables map the initial (19 entries), medial (21) and final
 * (28) indexes to output characters. Final index 0 means no final letter.
 */
using System;
using System.Collections;

namespace Hangul
{
	public class Jaso
	{
		public Jaso(){}

		private static int[] ChoSung = {
					12593,
					12594,
					12596,
					12599,
					12600,
					12601,
					12609,
					12610,
					12611,
					12613,
					12614,
					12615,
					12616,
					12617,
					12618,
					12619,
					12620,
					12621,
					12622,
			};

		private static int[] JwungSung = {
					12623, 
					12624,
					12625,
					12626,
					12627,
					12628,
					12629,
					12630,
					12631,
					12632,
					12633,
					12634,
					12635,
					12636,
					12637,
					12638,
					12639,
					12640,
					12641,
					12642,
					12643,
			};

		public static int[] JongSung = {
					0,
					12593,
					12594,
					12595,
					12596,
					12597,
					12598,
					12599,
					12601,
					12602,
					12603,
					12604,
					12605,
					12606,
					12607,
					12608,
					12609,
					12610,
					12612,
					12613,
					12614,
					12615,
					12616,
					12618,
					12619,
					12620,
					12621,
					12622,
			};

		///-------------------------------------------------------------------
		/// convert Hangul to Jaso
		///-------------------------------------------------------------------
		public static string hangulToJaso(string s)
		{
			int ch, jw, jaso, i;
			string result = string.Empty;
			for(i = 0 ; i < s.Length ; i++) {
				int c = char.ConvertToUtf32(s,i);
				// A value above 0xFFFF came from a surrogate pair, so the second unit is skipped.
				if(c > 0xFFFF) i++;
				if(c >= 44032 && c <= 55203) { //hangul
					jaso = c - 44032;
					// For c = 44032 + 1000: initial = 1000 / 588 = 1, remainder 412, medial = 412
					// / 28 = 14, final = 412 % 28 = 20.
					ch = jaso / (21 * 28);
					jaso = jaso % (21 * 28);
					jw = jaso / 28;
					jaso = jaso % 28;

					result += char.ConvertFromUtf32(ChoSung[ch]) + char.ConvertFromUtf32(JwungSung[jw]);
					if(jaso != 0) {
						result += char.ConvertFromUtf32(JongSung[jaso]);
					}
				}
				else {
					// Characters outside the syllable block are copied unchanged.
					result += char.ConvertFromUtf32(c);
				}
			}
			return result;
		}

		public static bool IsHaveJongSung(string s, int index, ArrayList exceptionList) {
			return IsHaveJongSung(s, ref index, exceptionList);
		}
		/// <summary>
		/// Walks backward from index past non-syllable characters and tests the first syllable
		/// found. The ref index is left on that syllable, or at -1 if none is found. The index must
		/// be below s.Length.
		/// </summary>
		public static bool IsHaveJongSung(string s, ref int index, ArrayList exceptionList) {
			while(index >= 0) {
				int c = s[index];

				if(c >= 44032 && c <= 55203) {
					int jaso = c - 44032;
					jaso = jaso % (21 * 28);
					jaso = jaso % 28;
					if(jaso == 0)
						return false;
					// The exception list is searched for the final index, so it must hold boxed
					// ints in 0..27.
					if(exceptionList != null && exceptionList.IndexOf(jaso) != -1)
						return false;
					return true;
				}
				index--;
			} 
			
			return false;
		}

		public static bool IsHangul(string s) {	
			if (string.IsNullOrEmpty(s))
				return false;

			// Only the first character is checked.
			int c = char.ConvertToUtf32(s,0);
			if(c >= 44032 && c <= 55203) { //hangul
				return true;
			}
			return false;
		}

	}
}
