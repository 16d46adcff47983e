/*
 * Data class pairing a characteristic id and description with an optional part type id and an
 * optional decimal value. TestingDefault returns a new sample with short.MinValue ids and a value
 * of 1.
 */
#region


#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class DefiningNumericStdChar
    {
        public static DefiningNumericStdChar TestingDefault()
        {
            return new DefiningNumericStdChar
            {
                StdCharId = short.MinValue,
                StdCharDesc = "TestStdCharDesc",
                PartTypeId = short.MinValue,
                StdCharValue = 1
            };
        }

        public short StdCharId { get; set; }
        public string StdCharDesc { get; set; }
        public short? PartTypeId { get; set; }
        public decimal? StdCharValue { get; set; }
    }
}
