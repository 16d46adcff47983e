/*
 * Turns the dictionary into one 128-byte calibration record and returns it as 256 uppercase hex
 * characters. The payload code chooses the layout: 133 holds left and right curves, kisspoints and
 * gains, while 113 or 122 holds only the left set. ValidateCurvePositions rejects every other
 * code. Each value is parsed, range-checked and converted to fixed-width bytes. The bytes are then
 * concatenated in a fixed order, zero-padded to 127 and closed by a checksum byte that makes the
 * byte sum a multiple of 256.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RallaRex.Customer.Torvono
{
    public class ClutchMappingFileFormat : IExportableFileFormat
    {
        public string Format(IDictionary<string, string> dictionary)
        {
            if (!dictionary.TryGetValue("PAYLOAD", out var payload)) throw new ArgumentNullException(nameof(payload));
            if (!dictionary.TryGetValue("SERIAL_NUMBER", out var serialNumber)) throw new ArgumentNullException(nameof(serialNumber)); 
            // With exactly 16 characters, PadLeft(17, '0') below adds exactly one leading zero,
            // giving 17 bytes.
            if (serialNumber.Length != 16) throw new ArgumentOutOfRangeException(nameof(serialNumber));                              

            // Keys are matched by prefix and sorted as strings, so suffixes 01 to 12 keep their
            // numeric order, while 1 to 12 would sort 10, 11 and 12 before 2. Values are rounded
            // to the nearest whole number with halves going to even, so 1500.5 becomes 1500 and
            // 1501.5 becomes 1502.
            var curvePositions = dictionary.Where(x => x.Key.StartsWith("CURVE_POSITIONS_LEFT")).OrderBy(x => x.Key).Select(x => Convert.ToUInt16(Convert.ToDouble(x.Value))).ToList();
            // This is the only place the payload code is checked: any code other than 113, 122 or
            // 133 throws here.
            ValidateCurvePositions(curvePositions, payload);

            // Stays empty unless the payload is 133, and then contributes zero bytes to the
            // record.
            var curvePositionsRight = new List<ushort>();
            // Pilot 3 specific logic (right data points)
            if (payload == "133")
            {
                curvePositionsRight = dictionary.Where(x => x.Key.StartsWith("CURVE_POSITIONS_RIGHT")).OrderBy(x => x.Key).Select(x => Convert.ToUInt16(Convert.ToDouble(x.Value))).ToList();
                ValidateCurvePositions(curvePositionsRight, payload);
            }

            var curveForces = dictionary.Where(x => x.Key.StartsWith("CURVE_FORCES_LEFT")).OrderBy(x => x.Key).Select(x => Convert.ToUInt16(Convert.ToDouble(x.Value))).ToList();
            // Forces need 12 strictly increasing values below 65000, the same rule for both sides
            // and every payload.
            ValidateCurveForces(curveForces);

            var curveForcesRight = new List<ushort>();
            // Pilot 3 specific logic (right data points)
            if (payload == "133")
            {
                curveForcesRight = dictionary.Where(x => x.Key.StartsWith("CURVE_FORCES_RIGHT")).OrderBy(x => x.Key).Select(x => Convert.ToUInt16(Convert.ToDouble(x.Value))).ToList();
                ValidateCurveForces(curveForcesRight);
            }

            if (!dictionary.TryGetValue("KISSPOINT_LEFT", out var kisspointLeft)) throw new ArgumentNullException(nameof(kisspointLeft));
            // Parsed as a signed 16-bit value and accepted only from 1690 to 2848 inclusive; it
            // takes two bytes in the record.
            var kisspointLeftInt16 = Convert.ToInt16(Convert.ToDouble(kisspointLeft));

            if (kisspointLeftInt16 < 1690 || kisspointLeftInt16 > 2848)
            {
                throw new ArgumentOutOfRangeException(nameof(kisspointLeftInt16));
            }

            if (!dictionary.TryGetValue("KISSPOINT_RIGHT", out var kisspointRight))
            {
                if (payload == "133") throw new ArgumentNullException(nameof(kisspointRight));
            }

            // The conversion runs for every payload, so a KISSPOINT_RIGHT that is present but not
            // numeric throws even when the payload is not 133.
            var kisspointRightInt16 = Convert.ToInt16(Convert.ToDouble(kisspointRight));

            if (payload == "133")
            {
                if (kisspointRightInt16 < 1690 || kisspointRightInt16 > 2848)
                {
                    throw new ArgumentOutOfRangeException(nameof(kisspointRightInt16));
                }
            }

            // Gains are rounded to a single byte. Gains 1 and 2 must be 50 to 200 and gain 3 must
            // be at least 50 and, after rounding, no more than 255, the most a single byte holds.
            if (!dictionary.TryGetValue("GAIN_LEFT_01_LABEL", out var calValueLeft1)) throw new ArgumentNullException(nameof(calValueLeft1));
            // Range checks use the unrounded value, so 200.4 passes and is written as 200.
            var calValueLeft1Double = Convert.ToDouble(calValueLeft1);

            if (calValueLeft1Double < 50 || calValueLeft1Double > 200)
            {
                throw new ArgumentNullException(nameof(calValueLeft1Double));
            }

            if (!dictionary.TryGetValue("GAIN_RIGHT_01_LABEL", out var calValueRight1))
            {
                if (payload == "133") throw new ArgumentNullException(nameof(calValueRight1));
            }

            // A missing right gain likewise converts from null to 0 and is ignored unless the
            // payload is 133; the same holds for gains 2 and 3.
            var calValueRight1Double = Convert.ToDouble(calValueRight1);

            if (payload == "133")
            {
                if (calValueRight1Double < 50 || calValueRight1Double > 200)
                {
                    throw new ArgumentNullException(nameof(calValueRight1Double));
                }
            }

            if (!dictionary.TryGetValue("GAIN_LEFT_02_LABEL", out var calValueLeft2)) throw new ArgumentNullException(nameof(calValueLeft2));

            var calValueLeft2Double = Convert.ToDouble(calValueLeft2);

            if (calValueLeft2Double < 50 || calValueLeft2Double > 200)
            {
                throw new ArgumentNullException(nameof(calValueLeft2Double));
            }

            if (!dictionary.TryGetValue("GAIN_RIGHT_02_LABEL", out var calValueRight2))
            {
                if (payload == "133") throw new ArgumentNullException(nameof(calValueRight2));
            }

            var calValueRight2Double = Convert.ToDouble(calValueRight2);

            if (payload == "133")
            {
                if (calValueRight2Double < 50 || calValueRight2Double > 200)
                {
                    throw new ArgumentNullException(nameof(calValueRight2Double));
                }
            }

            if (!dictionary.TryGetValue("GAIN_LEFT_03_LABEL", out var calValueLeft3)) throw new ArgumentNullException(nameof(calValueLeft3));

            var calValueLeft3Double = Convert.ToDouble(calValueLeft3);

            // For example, 255.4 passes and is stored as 255, while 255.5 rounds to the even 256
            // and is rejected.
            if (calValueLeft3Double < 50 || calValueLeft3Double > 300 || Math.Round(calValueLeft3Double) > byte.MaxValue)
            {
                throw new ArgumentNullException(nameof(calValueLeft3Double));
            }

            if (!dictionary.TryGetValue("GAIN_RIGHT_03_LABEL", out var calValueRight3))
            {
                if (payload == "133") throw new ArgumentNullException(nameof(calValueRight3));
            }

            var calValueRight3Double = Convert.ToDouble(calValueRight3);

            if (payload == "133")
            {
                if (calValueRight3Double < 50 || calValueRight3Double > 300 || Math.Round(calValueRight3Double) > byte.MaxValue)
                {
                    throw new ArgumentNullException(nameof(calValueRight3Double));
                }
            }

            // By now the payload is 113, 122 or 133, written as three ASCII bytes at the start of
            // the record.
            var prefix = Encoding.ASCII.GetBytes(payload);
            var serialNumberBytes = Encoding.ASCII.GetBytes(serialNumber.PadLeft(17, '0'));
            // BitConverter writes each 16-bit value as two bytes in the machine's byte order,
            // least significant first on little-endian hardware, so 12 values give 24 bytes.
            var curvePositionsBytes = curvePositions.SelectMany(BitConverter.GetBytes).ToArray();
            var curvePositionsRightBytes = curvePositionsRight.SelectMany(BitConverter.GetBytes).ToArray();
            var curveForcesBytes = curveForces.SelectMany(BitConverter.GetBytes).ToArray();
            var curveForcesRightBytes = curveForcesRight.SelectMany(BitConverter.GetBytes).ToArray();
            var kisspointLeftBytes = BitConverter.GetBytes(kisspointLeftInt16).ToArray();

            var kisspointRightBytes = new byte[0];
            if (payload == "133")
            {
                kisspointRightBytes = BitConverter.GetBytes(kisspointRightInt16).ToArray();
            }

            // The concatenation order is the record layout: payload, serial number, left then
            // right positions, left then right forces, left then right kisspoint. That totals 3 +
            // 17 + 24 + 24 + 2 = 70 bytes for 113 or 122, and 3 + 17 + 48 + 48 + 4 = 120 for 133.
            var bytes = prefix.Concat(serialNumberBytes).Concat(curvePositionsBytes).Concat(curvePositionsRightBytes).Concat(curveForcesBytes).Concat(curveForcesRightBytes)
            .Concat(kisspointLeftBytes).Concat(kisspointRightBytes)
            .ToList();

            // Each gain is one byte, rounded with halves to even. When the payload is 133, each
            // left gain is directly followed by its right gain. This brings the totals to 73 and
            // 126 bytes.
            bytes.Add(Convert.ToByte(calValueLeft1Double));
            // Does not exist in Single Spring
            if (payload == "133")
            {
                bytes.Add(Convert.ToByte(calValueRight1Double));
            }
            bytes.Add(Convert.ToByte(calValueLeft2Double));
            // Does not exist in Single Spring
            if (payload == "133")
            {
                bytes.Add(Convert.ToByte(calValueRight2Double));
            }
            bytes.Add(Convert.ToByte(calValueLeft3Double));
            // Does not exist in Single Spring
            if (payload == "133")
            {
                bytes.Add(Convert.ToByte(calValueRight3Double));
            }

            // Pad out the remaining bytes with zeroes, ensure that the appropriate number of bytes is reached
            var remainingBytes = 127 - bytes.Count;

            // With those totals this adds 54 zeros for 113 or 122 and one zero for 133, leaving
            // exactly 127 bytes before the checksum.
            bytes.AddRange(Enumerable.Range(0, remainingBytes).Select(x => (byte)0));

            // Example: if the 127 bytes sum to 4660, 4660 mod 256 is 52 and the checksum is 204,
            // giving 4864 = 19 × 256. A sum already divisible by 256 gives 256, which the byte
            // cast turns into 0.
            var checksum = (byte)(256 - Mod(bytes.Sum(x => x), 256));

            bytes.Add(checksum);

            // BitConverter.ToString gives uppercase hex pairs joined by dashes. Removing the
            // dashes leaves two characters per byte, 256 in all, which ClutchMappingFile slices
            // into eight 32-character lines.
            return BitConverter.ToString(bytes.ToArray()).Replace("-", "");
        }

        /// <summary>
        /// Requires exactly 12 forces, each below 65000 and strictly increasing. Equal neighbours
        /// throw too, so 100 followed by 100 is rejected.
        /// </summary>
        private static void ValidateCurveForces(List<ushort> curveForces)
        {
            if (curveForces.Count != 12) throw new ArgumentNullException(nameof(curveForces));
            if (curveForces.Any(x => x >= 65000)) throw new ArgumentOutOfRangeException(nameof(curveForces));

            for (var i = 1; i < curveForces.Count; i++)
            {
                var previousForce = curveForces[i - 1];
                var currentForce = curveForces[i];

                if (previousForce >= currentForce)
                {
                    throw new ArgumentOutOfRangeException(nameof(previousForce));
                }
            }
        }

        /// <summary>
        /// Requires exactly 12 positions. For 113 and 133 each must lie strictly between 1112 and
        /// 8439, and for 122 strictly between 889 and 8430. The count and range checks run before
        /// the ordering loop, so a bad count or payload is reported before an ordering error.
        /// </summary>
        private static void ValidateCurvePositions(List<ushort> curvePositions, string payload)
        {
            if (curvePositions.Count != 12) throw new ArgumentNullException(nameof(curvePositions));
            if (payload == "113" || payload == "133")
            {
                if (curvePositions.Any(x => x <= 1112 || x >= 8439))
                {
                    throw new ArgumentOutOfRangeException(nameof(curvePositions));
                }
            }
            else if (payload == "122")
            {
                if (curvePositions.Any(x => x <= 889 || x >= 8430))
                {
                    throw new ArgumentOutOfRangeException(nameof(curvePositions));
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(payload));
            }

            for (var i = 1; i < curvePositions.Count; i++)
            {
                var previousPosition = curvePositions[i - 1];
                var currentPosition = curvePositions[i];

                if (previousPosition >= currentPosition)
                {
                    throw new ArgumentOutOfRangeException(nameof(previousPosition));
                }
            }
        }

        /// <summary>
        /// Returns a remainder from 0 to m - 1 even for negative x: -3 gives 253 with m = 256,
        /// where the plain % operator would give -3.
        /// </summary>
        private static int Mod(int x, int m)
        {
            return (x % m + m) % m;
        }
    }
}
