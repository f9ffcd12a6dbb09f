using System.Text;

namespace ION.Rule
{
    /// <summary>
    /// Text helpers: the escaping of user text sent to the web daemon (undone by
    /// CConvertRule.ToUnicode), and the letter classes allowed in a nickname.
    /// </summary>
    public class CUtilityRule
    {
        /// <summary>
        /// Escapes a backslash as \\ and each character outside ASCII as \uXXXX, so the text
        /// travels as plain ASCII. Escaping twice escapes the backslashes of the first pass.
        /// </summary>
        public static string EncodeString(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return strText;
            }

            StringBuilder kBuilder = new StringBuilder(strText.Length);

            foreach (char c in strText)
            {
                if (c == '\\')
                {
                    kBuilder.Append("\\\\");
                }
                else if (c > 0x7F)
                {
                    kBuilder.Append("\\u");
                    kBuilder.Append(((int)c).ToString("x4"));
                }
                else
                {
                    kBuilder.Append(c);
                }
            }

            return kBuilder.ToString();
        }

        public static bool IsEnglish(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        /// <summary>
        /// A Hangul syllable or a Hangul compatibility letter.
        /// </summary>
        public static bool IsHangul(char c)
        {
            return (c >= '\uAC00' && c <= '\uD7A3') || (c >= '\u3131' && c <= '\u318E');
        }

        public static bool IsNumber(char c)
        {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// A printable ASCII sign: neither a letter, a digit nor a space.
        /// </summary>
        public static bool IsSpecial(char c)
        {
            return c > ' ' && c < 0x7F && !IsEnglish(c) && !IsNumber(c);
        }
    }
}
