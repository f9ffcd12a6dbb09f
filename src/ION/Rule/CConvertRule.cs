using System;
using System.Text;

namespace ION.Rule
{
    /// <summary>
    /// Text conversions for the web daemon. Text the client sends is escaped by
    /// CUtilityRule.EncodeString (\uXXXX for each character outside ASCII, \\ for a backslash);
    /// ToUnicode turns such text back into its characters.
    /// </summary>
    public class CConvertRule
    {
        public static string ToUnicode(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return strText;
            }

            StringBuilder kBuilder = new StringBuilder(strText.Length);

            for (int i = 0; i < strText.Length; ++i)
            {
                char c = strText[i];

                if (c == '\\' && i + 1 < strText.Length)
                {
                    char cNext = strText[i + 1];

                    if (cNext == '\\')
                    {
                        kBuilder.Append('\\');
                        ++i;
                        continue;
                    }

                    int nCode;
                    if (cNext == 'u' && i + 5 < strText.Length
                        && int.TryParse(strText.Substring(i + 2, 4), System.Globalization.NumberStyles.HexNumber, null, out nCode))
                    {
                        kBuilder.Append((char)nCode);
                        i += 5;
                        continue;
                    }
                }

                kBuilder.Append(c);
            }

            return kBuilder.ToString();
        }

        /// <summary>
        /// The UTF-8 bytes of strText in Base64 (a store receipt sent to the web daemon).
        /// </summary>
        public static string ToBase64String(string strText)
        {
            if (strText == null)
            {
                return string.Empty;
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(strText));
        }
    }
}
