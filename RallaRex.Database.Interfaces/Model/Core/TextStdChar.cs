/*
 * Base data class for a standard characteristic, holding id, name, description, defining and
 * secondary flags, and a timestamp; NumericStdChar extends it. TestingDefault gives a fixed
 * sample, and Default gives a minimal instance built from a name.
 */
#region

using System;

#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class TextStdChar
    {
        public static TextStdChar TestingDefault()
        {
            return new TextStdChar
            {
                StdCharId = short.MinValue,
                StdCharName = "TestStdCharName",
                StdCharDesc = "TestStdCharDesc",
                IsDefiningStdChar = true,
                IsSecondaryStdChar = false,
                LastTimestamp = DateTime.Now
            };
        }

        /// <summary>
        /// Rejects a null, empty or whitespace name with ArgumentNullException. Otherwise it copies
        /// the name into both name and description and stamps local now, leaving id 0 and both
        /// flags false.
        /// </summary>
        public static TextStdChar Default(string stdCharName)
        {
            if (string.IsNullOrWhiteSpace(stdCharName))
                throw new ArgumentNullException(nameof(stdCharName));

            return new TextStdChar
            {
                StdCharName = stdCharName,
                StdCharDesc = stdCharName,
                LastTimestamp = DateTime.Now
            };
        }

        public short StdCharId { get; set; }
        public string StdCharName { get; set; }
        public string StdCharDesc { get; set; }
        public bool IsDefiningStdChar { get; set; }
        public bool IsSecondaryStdChar { get; set; }
        public DateTime LastTimestamp { get; set; }
    }
}
