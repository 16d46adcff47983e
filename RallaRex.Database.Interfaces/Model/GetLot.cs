/*
 * Lot lookup result holding part number, description, OK/NOK flags and the available part types,
 * all fixed after construction.
 */
using System.Collections.Generic;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.Interfaces.Model
{
    public class GetLot
    {
        /// <summary>
        /// Default is one shared instance with NOK true, OK false and a list holding one testing
        /// PartType. That list is exposed as IEnumerable but is the same object for every reader.
        /// </summary>
        public static readonly GetLot Default = new GetLot(string.Empty, string.Empty, false, true, new List<PartType> { PartType.TestingDefault() });

        public GetLot(string partNumber, string partDesc, bool okToBuild, bool nokToBuild, IEnumerable<PartType> availablePartTypes)
        {
            PartNumber = partNumber;
            PartDesc = partDesc;
            OkToBuild = okToBuild;
            NokToBuild = nokToBuild;
            AvailablePartTypes = availablePartTypes;
        }

        public string PartNumber { get; }
        public string PartDesc { get; }
        public bool OkToBuild { get;}
        public bool NokToBuild { get; }
        public IEnumerable<PartType> AvailablePartTypes { get; }
    }
}
