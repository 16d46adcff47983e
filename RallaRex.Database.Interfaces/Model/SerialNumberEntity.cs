/*
 * Serial number text with its integer id, plus a test instance.
 */
using Unity;

namespace RallaRex.Database.Interfaces.Model
{
    public class SerialNumberEntity
    {
        /// <summary>
        /// Returns a new instance on each call with id int.MinValue; the stdchar testing defaults
        /// copy its serial text.
        /// </summary>
        public static SerialNumberEntity TestingDefault()
        {
            // Complete Testing Values
            var serialNumber = new SerialNumberEntity
            {
                SerialNumberId = int.MinValue,
                SerialNumber = "TestSerialNumber"
            };

            return serialNumber;
        }

        public int SerialNumberId { get; set; }
        public string SerialNumber { get; set; }
    }
}
