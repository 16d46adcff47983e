/*
 * Numeric characteristic value tied to a serial number, with cache id, name and description.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class NumericStdCharSerialNumber
    {
        /// <summary>
        /// Each call returns a new instance with CacheId short.MinValue and value 1. SerialNumber
        /// is copied from SerialNumberEntity.TestingDefault, so both test objects carry the same
        /// serial text.
        /// </summary>
        public static NumericStdCharSerialNumber TestingDefault()
        {
            // Complete Testing Values
            var stdChar = new NumericStdCharSerialNumber
            {
                CacheId = short.MinValue,
                StdCharName = "TestStdCharName",
                StdCharDesc = "TestStdCharDesc",
                StdCharValue = 1,

                SerialNumber = SerialNumberEntity.TestingDefault().SerialNumber
        };

            return stdChar;
        }

        public short CacheId { get; set; }
        public string StdCharName { get; set; }
        public string StdCharDesc { get; set; }
        public decimal StdCharValue { get; set; }
        public string SerialNumber { get; set; }
    }
}
