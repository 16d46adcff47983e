/*
 * Extends TextStdChar with numeric traits: a precision, an optional parent id, an optional rundown
 * number, and flags for distance, force, angle and torque. TestingDefault sets all properties to
 * fixed sample values. Default builds a minimal instance from a single name.
 */
#region

using System;

#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class NumericStdChar : TextStdChar
    {
        /// <summary>
        /// Sample with short.MinValue for id and rundown number, a null parent, precision 0,
        /// IsDefiningStdChar true, every other flag false, and the local time as timestamp.
        /// </summary>
        public static NumericStdChar TestingDefault()
        {
            return new NumericStdChar
            {
                StdCharId = short.MinValue,
                ParentStdCharId = null,
                StdCharName = "TestStdCharName",
                StdCharDesc = "TestStdCharDesc",
                StdCharPrecision = 0,
                IsDefiningStdChar = true,
                IsSecondaryStdChar = false,
                IsDistStdChar = false,
                IsForceStdChar = false,
                RundownNumber = short.MinValue,
                IsAngStdChar = false,
                IsTrqStdChar = false,
                LastTimestamp = DateTime.Now
            };
        }

        /// <summary>
        /// Throws ArgumentNullException for a null, empty or whitespace name. Otherwise it copies
        /// the name into both name and description, sets precision 8 and stamps local now, leaving
        /// id 0, ParentStdCharId and RundownNumber null and all flags false. It hides
        /// TextStdChar.Default with the same signature, so the type named at the call site decides
        /// which one runs.
        /// </summary>
        public static NumericStdChar Default(string stdCharName)
        {
            if (string.IsNullOrWhiteSpace(stdCharName))
                throw new ArgumentNullException(nameof(stdCharName));

            return new NumericStdChar
            {
                StdCharName = stdCharName,
                StdCharDesc = stdCharName,
                StdCharPrecision = 8,
                LastTimestamp = DateTime.Now
            };
        }

        public short? ParentStdCharId { get; set; }
        public byte StdCharPrecision { get; set; }
        public bool IsDistStdChar { get; set; }
        public bool IsForceStdChar { get; set; }
        public short? RundownNumber { get; set; }
        public bool IsAngStdChar { get; set; }
        public bool IsTrqStdChar { get; set; }
    }
}
