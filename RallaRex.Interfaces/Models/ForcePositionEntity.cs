/*
 * Holds one immutable force and position reading tied to an area, serial number, part number and
 * program number. Newtonsoft.Json builds it through the annotated constructor and writes it under
 * short keys. Equality and hashing are by value over all six properties and follow the same
 * pattern as FisWriteEntity.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    public class ForcePositionEntity
    {
        [JsonConstructor]
        public ForcePositionEntity(string areaName, string serialNumber, string partNumber, int programNumber,
                                   decimal position, decimal force)
        {
            this.AreaName      = areaName;
            this.SerialNumber  = serialNumber;
            this.PartNumber    = partNumber;
            this.ProgramNumber = programNumber;
            this.Position      = position;
            this.Force         = force;
        }

        [JsonProperty("AN")]
        public string AreaName { get; }

        [JsonProperty("SN")]
        public string SerialNumber { get; }

        [JsonProperty("PN")]
        public string PartNumber { get; }

        [JsonProperty("N")]
        public int ProgramNumber { get; }

        [JsonProperty("P")]
        public decimal Position { get; }

        [JsonProperty("F")]
        public decimal Force { get; }

        /// <summary>
        /// Decimal == compares numeric value, not scale, so a Position of 1.0m equals one of 1.00m.
        /// Strings compare ordinally with null equal to null, and a derived instance passes the
        /// type test.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ForcePositionEntity entity &&
                   this.AreaName      == entity.AreaName &&
                   this.SerialNumber  == entity.SerialNumber &&
                   this.PartNumber    == entity.PartNumber &&
                   this.ProgramNumber == entity.ProgramNumber &&
                   this.Position      == entity.Position &&
                   this.Force         == entity.Force;
        }

        public override int GetHashCode()
        {
            var hashCode = 644232563;
            // EqualityComparer<string>.Default hashes null as 0, so GetHashCode works on the same
            // null strings that Equals accepts.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(AreaName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SerialNumber);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PartNumber);
            hashCode = hashCode * -1521134295 + ProgramNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + Position.GetHashCode();
            hashCode = hashCode * -1521134295 + Force.GetHashCode();
            return hashCode;
        }
    }
}
