/*
 * Data class pairing a characteristic id and description with an optional part type id and an
 * optional string value.
 */
#region


#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class DefiningTextStdChar
    {
        /// <summary>
        /// Returns a new instance on each call, with short.MinValue for both ids and fixed test
        /// strings for description and value.
        /// </summary>
        public static DefiningTextStdChar TestingDefault()
        {
            return new DefiningTextStdChar
            {
                StdCharId = short.MinValue,
                StdCharDesc = "TestStdCharDesc",
                PartTypeId = short.MinValue,
                StdCharValue = "TestValue"
            };
        }

        public short StdCharId { get; set; }
        public string StdCharDesc { get; set; }
        public short? PartTypeId { get; set; }
        public string StdCharValue { get; set; }
    }

#pragma warning disable 612
#pragma warning restore 612
}
