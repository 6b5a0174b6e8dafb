/*
 * Converts text to and from hexadecimal form, two digits per character; HexStringToString reverses
 * StringToHexString and returns an empty string for malformed input instead of throwing.
 */
using System;
using System.Text;

namespace Calrito.EDIC.ConfigData
{
    internal static class Tools
    {
        /// <summary>
        /// Returns a hexadecimal representation of a text value.
        /// </summary>
        /// <param name="Input">String to convert.</param>
        /// <returns>Hexadecimal string.</returns>
        internal static string StringToHexString(String Input)
        {
            StringBuilder Sb = new StringBuilder();
            foreach (char Chr in Input)
            {
                // Width 2 pads with a space, not a zero, so 10 becomes " A"; Convert.ToByte throws
                // OverflowException for characters above 255.
                Sb.AppendFormat("{0,2:X}", Convert.ToByte(Chr));
            }


            return Sb.ToString();
        }
        internal static string HexStringToString(String Input)
        {
            // An odd length cannot split into byte pairs, so it yields an empty string.
            if (!IsEvenLength(Input.Length))
                return "";
            StringBuilder Sb = new StringBuilder();
            for (int cc = 0; cc < (Input.Length / 2); cc++)
            {
                try
                {
                    // Each pair parses as one byte, e.g. "4A" gives 74; HexNumber accepts the
                    // leading space StringToHexString may emit.
                    Byte tempByte = Byte.Parse(Input.Substring(cc * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    Sb.Append(System.Convert.ToChar(tempByte));
                }
                catch (Exception e)
                {
                    return "";
                }
            }
            return Sb.ToString();
        }

        /// <summary>
        /// Checks whether a length is even.
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        internal static bool IsEvenLength(int length)
        {
            if (0 == (length % 2)) return true;
            else return false;
        }
    }
}
