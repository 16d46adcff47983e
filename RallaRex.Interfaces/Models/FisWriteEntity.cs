/*
 * Holds an immutable snapshot of one area's state: area, serial and part strings, a reject code, a
 * fault code and a set of status, mode and call flags. Newtonsoft.Json builds it through the
 * annotated constructor, and each property is written under a short JsonProperty key instead of
 * its name. Equals and GetHashCode work by value over the same 26 properties, so two snapshots
 * with identical contents compare equal and land in the same bucket of a hash-based collection.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    public class FisWriteEntity
    {
        /// <summary>
        /// Stores every argument unchanged with no validation, so null strings and any mix of flags
        /// are accepted. Parameter order differs from property order (endOfCycle is seventh here
        /// but declared after InTransfer), so positional callers must follow this list.
        /// </summary>
        [JsonConstructor]
        public FisWriteEntity(string areaName, string serialNumber, string partNumber, bool accept, bool reject, int rejectCode,
                              bool endOfCycle, bool partPresent, bool faulted, int faultCode, bool inCycle, bool blocked,
                              bool starved, bool inTransfer, bool prod, bool grr, bool dry, bool master, bool noMode, bool manual,
                              bool schedNonProd, bool maintanenceCall, bool materialCall, bool supervisorCall,
                              bool qualityCall, bool engineeringCall)
        {
            this.AreaName        = areaName;
            this.SerialNumber    = serialNumber;
            this.PartNumber      = partNumber;
            this.Accept          = accept;
            this.Reject          = reject;
            this.RejectCode      = rejectCode;
            this.EndOfCycle      = endOfCycle;
            this.PartPresent     = partPresent;
            this.Faulted         = faulted;
            this.FaultCode       = faultCode;
            this.InCycle         = inCycle;
            this.Blocked         = blocked;
            this.Starved         = starved;
            this.InTransfer      = inTransfer;
            this.Prod            = prod;
            this.Grr             = grr;
            this.Dry             = dry;
            this.Master          = master;
            this.NoMode          = noMode;
            this.Manual          = manual;
            this.SchedNonProd    = schedNonProd;
            this.MaintanenceCall = maintanenceCall;
            this.MaterialCall    = materialCall;
            this.SupervisorCall  = supervisorCall;
            this.QualityCall     = qualityCall;
            this.EngineeringCall = engineeringCall;
        }

        /// <summary>
        /// Keys must stay unique within the type. AN, SN and PN are also used by
        /// ForcePositionEntity and PolarPlotEntity, so all three types name their identifying
        /// fields alike in JSON.
        /// </summary>
        [JsonProperty("AN")]
        public string AreaName { get; }

        [JsonProperty("SN")]
        public string SerialNumber { get; }

        [JsonProperty("PN")]
        public string PartNumber { get; }

        [JsonProperty("A")]
        public bool Accept { get; }

        [JsonProperty("R")]
        public bool Reject { get; }

        [JsonProperty("RC")]
        public int RejectCode { get; }

        [JsonProperty("PP")]
        public bool PartPresent { get; }

        [JsonProperty("F")]
        public bool Faulted { get; }

        [JsonProperty("FC")]
        public int FaultCode { get; }

        /// <summary>
        /// Keys do not always take the first letter of the name: InCycle is C, EndOfCycle is E,
        /// Manual is U and MaterialCall is PC, so check the whole set before adding or changing a
        /// key.
        /// </summary>
        [JsonProperty("C")]
        public bool InCycle { get; }

        [JsonProperty("B")]
        public bool Blocked { get; }

        [JsonProperty("S")]
        public bool Starved { get; }

        [JsonProperty("T")]
        public bool InTransfer { get; }

        [JsonProperty("E")]
        public bool EndOfCycle { get; }

        [JsonProperty("P")]
        public bool Prod { get; }

        [JsonProperty("G")]
        public bool Grr { get; }

        [JsonProperty("D")]
        public bool Dry { get; }

        [JsonProperty("M")]
        public bool Master { get; }

        [JsonProperty("N")]
        public bool NoMode { get; }

        [JsonProperty("U")]
        public bool Manual { get; }

        [JsonProperty("SNP")]
        public bool SchedNonProd { get; }

        [JsonProperty("MC")]
        public bool MaintanenceCall { get; }

        [JsonProperty("PC")]
        public bool MaterialCall { get; }

        [JsonProperty("SC")]
        public bool SupervisorCall { get; }

        [JsonProperty("QC")]
        public bool QualityCall { get; }

        [JsonProperty("EC")]
        public bool EngineeringCall { get; }

        /// <summary>
        /// The pattern match rejects null and anything that is not a FisWriteEntity, though a
        /// derived instance still passes. Strings compare with ==, which is ordinal and
        /// case-sensitive and treats two nulls as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FisWriteEntity entity &&
                   AreaName == entity.AreaName &&
                   SerialNumber == entity.SerialNumber &&
                   PartNumber == entity.PartNumber &&
                   Accept == entity.Accept &&
                   Reject == entity.Reject &&
                   RejectCode == entity.RejectCode &&
                   PartPresent == entity.PartPresent &&
                   Faulted == entity.Faulted &&
                   FaultCode == entity.FaultCode &&
                   InCycle == entity.InCycle &&
                   Blocked == entity.Blocked &&
                   Starved == entity.Starved &&
                   InTransfer == entity.InTransfer &&
                   EndOfCycle == entity.EndOfCycle &&
                   Prod == entity.Prod &&
                   Grr == entity.Grr &&
                   Dry == entity.Dry &&
                   Master == entity.Master &&
                   NoMode == entity.NoMode &&
                   Manual == entity.Manual &&
                   SchedNonProd == entity.SchedNonProd &&
                   MaintanenceCall == entity.MaintanenceCall &&
                   MaterialCall == entity.MaterialCall &&
                   SupervisorCall == entity.SupervisorCall &&
                   QualityCall == entity.QualityCall &&
                   EngineeringCall == entity.EngineeringCall;
        }

        /// <summary>
        /// Folds the properties in a fixed order: each step multiplies the running value by the
        /// same odd constant and adds the next property's hash, wrapping on overflow under C#'s
        /// default unchecked arithmetic. A bool adds 1 for true and 0 for false, and multiplying by
        /// an odd number keeps a difference from vanishing, so flipping a single flag always
        /// changes the result. The properties here match Equals exactly; a new property must go
        /// into both.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -497682286;
            // EqualityComparer<string>.Default hashes a null string as 0 instead of throwing,
            // which matches Equals treating two nulls as equal.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(AreaName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SerialNumber);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PartNumber);
            hashCode = hashCode * -1521134295 + Accept.GetHashCode();
            hashCode = hashCode * -1521134295 + Reject.GetHashCode();
            hashCode = hashCode * -1521134295 + RejectCode.GetHashCode();
            hashCode = hashCode * -1521134295 + PartPresent.GetHashCode();
            hashCode = hashCode * -1521134295 + Faulted.GetHashCode();
            hashCode = hashCode * -1521134295 + FaultCode.GetHashCode();
            hashCode = hashCode * -1521134295 + InCycle.GetHashCode();
            hashCode = hashCode * -1521134295 + Blocked.GetHashCode();
            hashCode = hashCode * -1521134295 + Starved.GetHashCode();
            hashCode = hashCode * -1521134295 + InTransfer.GetHashCode();
            hashCode = hashCode * -1521134295 + EndOfCycle.GetHashCode();
            hashCode = hashCode * -1521134295 + Prod.GetHashCode();
            hashCode = hashCode * -1521134295 + Grr.GetHashCode();
            hashCode = hashCode * -1521134295 + Dry.GetHashCode();
            hashCode = hashCode * -1521134295 + Master.GetHashCode();
            hashCode = hashCode * -1521134295 + NoMode.GetHashCode();
            hashCode = hashCode * -1521134295 + Manual.GetHashCode();
            hashCode = hashCode * -1521134295 + SchedNonProd.GetHashCode();
            hashCode = hashCode * -1521134295 + MaintanenceCall.GetHashCode();
            hashCode = hashCode * -1521134295 + MaterialCall.GetHashCode();
            hashCode = hashCode * -1521134295 + SupervisorCall.GetHashCode();
            hashCode = hashCode * -1521134295 + QualityCall.GetHashCode();
            hashCode = hashCode * -1521134295 + EngineeringCall.GetHashCode();
            return hashCode;
        }
    }
}
