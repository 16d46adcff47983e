/*
 * Frames a hex string by putting a colon in front and appending a two-hex-digit checksum byte,
 * chosen so that the input bytes plus that byte sum to zero modulo 256.
 */
using System;
using System.Globalization;

namespace RallaRex.Customer.Torvono
{
    public static class ExtensionMethods
    {
        public static string MicrochipDataString(this string input)
        {
            int TwosComplement(string s)
            {
                if (s.Length % 2 != 0)
                {
                    throw new FormatException("input");
                }

                var sum = 0;

                for (var i = 0; i < s.Length; i += 2)
                {
                    var value = int.Parse(
                        s.Substring(i, 2),
                        NumberStyles.AllowHexSpecifier);

                    sum = (sum + value) & 0xff;
                }

                // For example, "0102" sums to 3, which gives 0xFD and ":0102FD"; a zero sum gives
                // 00 because of the final mask.
                return (0x100 - sum) & 0xff;
            }

            return ":" + input + TwosComplement(input).ToString("X2");
        }
    }
}
