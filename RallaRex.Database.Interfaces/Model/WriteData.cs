/*
 * Immutable header for writing a result: area, serial and part text, an overall status byte and
 * nullable ids.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class WriteData
    {
        /// <summary>
        /// Default is one shared instance with get-only properties: empty strings, status 'A',
        /// AreaId short.MinValue and every other id -1.
        /// </summary>
        public static readonly WriteData Default = new WriteData(string.Empty, string.Empty, string.Empty, (byte)'A', short.MinValue, -1, -1, -1, -1);

        public WriteData(string areaName, string serialNumber, string partNumber, byte overallStatus, short? areaId, int? cycleId, int? partId, short? partTypeId, int? serialNumberId)
        {
            AreaName = areaName;
            SerialNumber = serialNumber;
            PartNumber = partNumber;
            OverallStatus = overallStatus;
            AreaId = areaId;
            CycleId = cycleId;
            PartId = partId;
            PartTypeId = partTypeId;
            SerialNumberId = serialNumberId;
        }

        public string AreaName { get; }
        public string SerialNumber { get; }
        public string PartNumber { get; }

        public byte OverallStatus { get; }
        public short? AreaId { get; }
        public int? CycleId { get; }
        public int? PartId { get; }
        public short? PartTypeId { get; }
        public int? SerialNumberId { get; }

        /// <summary>
        /// Produces the status byte for the constructor by the same rule as CharStatus in the data
        /// classes: accept without reject gives 'A', any reject gives 'X', and neither gives 'I'.
        /// </summary>
        public static byte SetOverallStatus(bool acceptStatus, bool rejectStatus)
        {
            return acceptStatus && !rejectStatus ? (byte)'A' : rejectStatus ? (byte)'X' : (byte)'I';
        }
    }
}
