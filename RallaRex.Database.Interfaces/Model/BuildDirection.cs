/*
 * Build decision for one serial number and part. The identifiers are fixed at construction, while
 * the OK and NOK flags can be replaced later through OverrideStatus.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class BuildDirection
    {
        /// <summary>
        /// Expression-bodied, so each read builds a new instance: empty strings, OK true, NOK
        /// false, every id -1.
        /// </summary>
        public static BuildDirection UnitTestDefault => new BuildDirection(string.Empty, string.Empty, true, false, -1, -1, -1, -1, -1);

        public BuildDirection(string serialNumber, string partNumber, bool okToBuild, bool nokToBuild, short? areaId, int? partId, short? partTypeId, int? serialNumberId, short? routeId)
        {
            SerialNumber = serialNumber;
            PartNumber = partNumber;
            OkToBuild = okToBuild;
            NokToBuild = nokToBuild;
            AreaId = areaId;
            PartId = partId;
            PartTypeId = partTypeId;
            SerialNumberId = serialNumberId;
            RouteId = routeId;
        }

        public string SerialNumber { get; }
        public string PartNumber { get; }
        public bool OkToBuild { get; private set; }
        public bool NokToBuild { get; private set; }
        public short? AreaId { get; }
        public int? PartId { get; }
        public short? PartTypeId { get; }
        public int? SerialNumberId { get; }
        public short? RouteId { get; }

        /// <summary>
        /// Sets both flags exactly as given; nothing here stops both being true or both false.
        /// </summary>
        public void OverrideStatus(bool okToBuild, bool nokToBuild)
        {
            OkToBuild = okToBuild;
            NokToBuild = nokToBuild;
        }
    }
}
