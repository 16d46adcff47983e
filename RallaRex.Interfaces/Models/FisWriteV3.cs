/*
 * Holds an immutable, wider snapshot of an area's state: identifying strings, a timestamp, fault
 * and reject codes, and flags for motion, modes, calls, accept or reject and spares. Unlike
 * FisWriteEntity it has a Timestamp and no JSON attributes. Equality is by value over every
 * property and is split in two: a typed protected Equals does the comparisons, and the object
 * override screens null, identity and exact runtime type before calling it. GetHashCode folds the
 * same properties with multiply-by-397 and XOR, so equal instances always hash alike.
 */
using System;

namespace RallaRex.Interfaces.Models
{
    public class FisWriteV3
    {
        /// <summary>
        /// Takes one argument per property, in the same order the properties are declared, and
        /// stores each unchanged with no null or range checks. Apart from the leading strings,
        /// timestamp and two codes, every parameter is a bool, so two flag arguments swapped by
        /// position still compile; naming the arguments at the call site makes this easier to
        /// check.
        /// </summary>
        public FisWriteV3(string areaName, string serialNumber, string partNumber, DateTime timestamp,
                          int faultCode, int rejectCode, bool partPresent, bool okToBuild, bool nokToBuild,
                          bool inCycle, bool inMotion1, bool inMotion2, bool inMotion3, bool inMotion4, bool inMotion5,
                          bool inMotion6, bool inMotion7, bool inMotion8, bool inMotion, bool faulted, bool blocked,
                          bool starved, bool inTransfer, bool inLightCurtain, bool endOfCycle, bool prodMode, bool noMode,
                          bool manualMode, bool grrMode, bool dryMode, bool masterMode, bool eStopMode, bool maintenanceCall,
                          bool materialCall, bool supervisorCall, bool qualityCall, bool engineeringCall, bool accept,
                          bool reject, bool scheduledNonProd, bool spare1, bool spare2, bool spare3, bool spare4,
                          bool spare5, bool spare6, bool spare7, bool spare8)
        {
            this.AreaName        = areaName;
            this.SerialNumber    = serialNumber;
            this.PartNumber      = partNumber;
            this.Timestamp       = timestamp;
            this.FaultCode       = faultCode;
            this.RejectCode      = rejectCode;
            this.PartPresent     = partPresent;
            this.OkToBuild       = okToBuild;
            this.NokToBuild      = nokToBuild;
            this.InCycle         = inCycle;
            this.InMotion1       = inMotion1;
            this.InMotion2       = inMotion2;
            this.InMotion3       = inMotion3;
            this.InMotion4       = inMotion4;
            this.InMotion5       = inMotion5;
            this.InMotion6       = inMotion6;
            this.InMotion7       = inMotion7;
            this.InMotion8       = inMotion8;
            this.InMotion        = inMotion;
            this.Faulted         = faulted;
            this.Blocked         = blocked;
            this.Starved         = starved;
            this.InTransfer      = inTransfer;
            this.InLightCurtain  = inLightCurtain;
            this.EndOfCycle      = endOfCycle;
            this.ProdMode        = prodMode;
            this.NoMode          = noMode;
            this.ManualMode      = manualMode;
            this.GrrMode         = grrMode;
            this.DryMode         = dryMode;
            this.MasterMode      = masterMode;
            this.EStopMode       = eStopMode;
            this.MaintenanceCall = maintenanceCall;
            this.MaterialCall    = materialCall;
            this.SupervisorCall  = supervisorCall;
            this.QualityCall     = qualityCall;
            this.EngineeringCall = engineeringCall;
            this.Accept          = accept;
            this.Reject          = reject;
            this.ScheduledNonProd = scheduledNonProd;
            this.Spare1          = spare1;
            this.Spare2          = spare2;
            this.Spare3          = spare3;
            this.Spare4          = spare4;
            this.Spare5          = spare5;
            this.Spare6          = spare6;
            this.Spare7          = spare7;
            this.Spare8          = spare8;
        }

        public string AreaName { get; }

        public string SerialNumber { get; }

        public string PartNumber { get; }

        /// <summary>
        /// Included in equality and the hash, so snapshots with identical flags but different times
        /// are distinct. DateTime equality compares ticks only, so two values that differ only in
        /// Kind count as equal.
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// FaultCode and RejectCode are raw ints with no range rule in this class.
        /// </summary>
        public int FaultCode { get; }

        public int RejectCode { get; }

        public bool PartPresent { get; }

        public bool OkToBuild { get; }

        public bool NokToBuild { get; }

        public bool InCycle { get; }

        /// <summary>
        /// InMotion1 to InMotion8 are separate from the overall InMotion flag. Nothing here derives
        /// one from the others, so InMotion may be false while an indexed flag is true.
        /// </summary>
        public bool InMotion1 { get; }

        public bool InMotion2 { get; }

        public bool InMotion3 { get; }

        public bool InMotion4 { get; }

        public bool InMotion5 { get; }

        public bool InMotion6 { get; }

        public bool InMotion7 { get; }

        public bool InMotion8 { get; }

        public bool InMotion { get; }

        public bool Faulted { get; }

        public bool Blocked { get; }

        public bool Starved { get; }

        public bool InTransfer { get; }

        public bool InLightCurtain { get; }

        public bool EndOfCycle { get; }

        public bool ProdMode { get; }

        public bool NoMode { get; }

        public bool ManualMode { get; }

        public bool GrrMode { get; }

        public bool DryMode { get; }

        public bool MasterMode { get; }

        public bool EStopMode { get; }

        public bool MaintenanceCall { get; }

        public bool MaterialCall { get; }

        public bool SupervisorCall { get; }

        public bool QualityCall { get; }

        public bool EngineeringCall { get; }

        public bool Accept { get; }

        public bool Reject { get; }

        public bool ScheduledNonProd { get; }

        /// <summary>
        /// Spare1 to Spare8 are stored, compared and hashed like every other flag, so changing one
        /// of them changes equality and the hash.
        /// </summary>
        public bool Spare1 { get; }

        public bool Spare2 { get; }

        public bool Spare3 { get; }

        public bool Spare4 { get; }

        public bool Spare5 { get; }

        public bool Spare6 { get; }

        public bool Spare7 { get; }

        public bool Spare8 { get; }


        /// <summary>
        /// Compares the properties pairwise and stops at the first mismatch because &amp;&amp;
        /// short-circuits. It assumes other is non-null, which the object override guarantees
        /// before calling it. Strings use ordinal ==, so null equals null and case matters. Because
        /// it is protected, only this class and derived classes can call it directly; outside
        /// callers go through Equals(object).
        /// </summary>
        protected bool Equals(FisWriteV3 other)
        {
            return this.AreaName == other.AreaName && this.SerialNumber == other.SerialNumber &&
                   this.PartNumber == other.PartNumber && this.Timestamp.Equals(other.Timestamp) &&
                   this.FaultCode == other.FaultCode && this.RejectCode == other.RejectCode &&
                   this.PartPresent == other.PartPresent && this.OkToBuild == other.OkToBuild &&
                   this.NokToBuild == other.NokToBuild && this.InCycle == other.InCycle &&
                   this.InMotion1 == other.InMotion1 && this.InMotion2 == other.InMotion2 &&
                   this.InMotion3 == other.InMotion3 && this.InMotion4 == other.InMotion4 &&
                   this.InMotion5 == other.InMotion5 && this.InMotion6 == other.InMotion6 &&
                   this.InMotion7 == other.InMotion7 && this.InMotion8 == other.InMotion8 &&
                   this.InMotion == other.InMotion && this.Faulted == other.Faulted &&
                   this.Blocked == other.Blocked && this.Starved == other.Starved &&
                   this.InTransfer == other.InTransfer && this.InLightCurtain == other.InLightCurtain &&
                   this.EndOfCycle == other.EndOfCycle && this.ProdMode == other.ProdMode &&
                   this.NoMode == other.NoMode && this.ManualMode == other.ManualMode &&
                   this.GrrMode == other.GrrMode && this.DryMode == other.DryMode &&
                   this.MasterMode == other.MasterMode && this.EStopMode == other.EStopMode &&
                   this.MaintenanceCall == other.MaintenanceCall && this.MaterialCall == other.MaterialCall &&
                   this.SupervisorCall == other.SupervisorCall && this.QualityCall == other.QualityCall &&
                   this.EngineeringCall == other.EngineeringCall && this.Accept == other.Accept &&
                   this.Reject == other.Reject && this.ScheduledNonProd == other.ScheduledNonProd &&
                   this.Spare1 == other.Spare1 && this.Spare2 == other.Spare2 && this.Spare3 == other.Spare3 &&
                   this.Spare4 == other.Spare4 && this.Spare5 == other.Spare5 && this.Spare6 == other.Spare6 &&
                   this.Spare7 == other.Spare7 && this.Spare8 == other.Spare8;
        }

        /// <summary>
        /// Screens in three steps: null is never equal, the same reference is always equal without
        /// comparing fields, and otherwise the runtime types must match exactly. A derived instance
        /// therefore never equals a plain FisWriteV3, even when every value is the same. Only after
        /// these checks is the cast safe to run.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ( obj is null ) return false;
            if ( ReferenceEquals(this, obj) ) return true;
            return obj.GetType() == this.GetType() && this.Equals((FisWriteV3)obj);
        }

        /// <summary>
        /// Starts from AreaName's hash. For each later property, in declaration order, it
        /// multiplies the running value by 397 and XORs in that property's hash; unchecked lets the
        /// products wrap even in a checked build. A bool hashes to 1 or 0, so a running value of 2
        /// followed by a true flag gives (2 * 397) ^ 1 = 794 ^ 1 = 795. The property set matches
        /// the protected Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // GetHashCode is called directly on AreaName, SerialNumber and PartNumber, so
                // hashing needs all three to be non-null, while Equals accepts nulls.
                var hashCode = this.AreaName.GetHashCode();
                hashCode = (hashCode * 397) ^ this.SerialNumber.GetHashCode();
                hashCode = (hashCode * 397) ^ this.PartNumber.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Timestamp.GetHashCode();
                // An int's hash is its own value, so XORing FaultCode directly gives the same
                // result as XORing FaultCode.GetHashCode().
                hashCode = (hashCode * 397) ^ this.FaultCode;
                hashCode = (hashCode * 397) ^ this.RejectCode;
                hashCode = (hashCode * 397) ^ this.PartPresent.GetHashCode();
                hashCode = (hashCode * 397) ^ this.OkToBuild.GetHashCode();
                hashCode = (hashCode * 397) ^ this.NokToBuild.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InCycle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion1.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion2.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion3.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion4.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion5.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion6.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion7.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion8.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InMotion.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Faulted.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Blocked.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Starved.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InTransfer.GetHashCode();
                hashCode = (hashCode * 397) ^ this.InLightCurtain.GetHashCode();
                hashCode = (hashCode * 397) ^ this.EndOfCycle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.ProdMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.NoMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.ManualMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.GrrMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.DryMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.MasterMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.EStopMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.MaintenanceCall.GetHashCode();
                hashCode = (hashCode * 397) ^ this.MaterialCall.GetHashCode();
                hashCode = (hashCode * 397) ^ this.SupervisorCall.GetHashCode();
                hashCode = (hashCode * 397) ^ this.QualityCall.GetHashCode();
                hashCode = (hashCode * 397) ^ this.EngineeringCall.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Accept.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Reject.GetHashCode();
                hashCode = (hashCode * 397) ^ this.ScheduledNonProd.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare1.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare2.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare3.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare4.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare5.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare6.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare7.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Spare8.GetHashCode();
                return hashCode;
            }
        }
    }
}
