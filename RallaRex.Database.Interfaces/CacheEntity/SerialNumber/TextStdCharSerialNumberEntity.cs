namespace RallaRex.Database.Interfaces.CacheEntity.SerialNumber
{
    /// <summary>
    /// A text characteristic value recorded for a serial number.
    /// </summary>
    public class TextStdCharSerialNumberEntity
    {
        public string StdCharValue { get; set; }
        public string SerialNumber { get; set; }
        public int SerialNumberId { get; set; }
    }
}
