/*
 * Text characteristic value tied to a serial number, with cache id, name and description.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class TextStdCharSerialNumber
    {
        /// <summary>
        /// Each call returns a new instance with CacheId short.MinValue. SerialNumber is copied
        /// from SerialNumberEntity.TestingDefault, so both test objects carry the same serial text.
        /// </summary>
        public static TextStdCharSerialNumber TestingDefault()
        {
            // Complete Testing Values
            var stdChar = new TextStdCharSerialNumber
            {
                CacheId = short.MinValue,
                StdCharName = "TestingStdCharName",
                StdCharDesc = "TestStdCharDesc",
                StdCharValue = "TestStdCharValue",

                SerialNumber = SerialNumberEntity.TestingDefault().SerialNumber
            };

            return stdChar;
        }

        public short CacheId { get; set; }
        public string StdCharName { get; set; }
        public string StdCharDesc { get; set; }
        public string StdCharValue { get; set; }
        public string SerialNumber { get; set; }
    }
}
