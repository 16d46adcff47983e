/*
 * Value type pairing a non-null object with a timestamp and a scheduled-production flag, with
 * equality and hashing over all three fields.
 */
using System;

namespace RallaRex.Database.Interfaces.Model
{
    public struct ProductionMapping
    {
        public object Obj { get; }
        public DateTime TransactionTimestamp { get; }
        public bool ScheduledProduction { get; }

        public ProductionMapping(object obj, DateTime transactionTimestamp, bool scheduledProduction)
        {
            // Equals and GetHashCode call members on Obj directly, which is why the constructor
            // refuses null.
            Obj = obj ?? throw new ArgumentNullException(nameof(obj));
            TransactionTimestamp = transactionTimestamp;
            ScheduledProduction = scheduledProduction;
        }

        public bool Equals(ProductionMapping other)
        {
            // Obj is compared through its own Equals, so for a reference type without an override
            // two mappings match only when they wrap the same instance.
            return Obj.Equals(other.Obj) && TransactionTimestamp.Equals(other.TransactionTimestamp) && ScheduledProduction == other.ScheduledProduction;
        }

        public override bool Equals(object obj)
        {
            return obj is ProductionMapping other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Obj.GetHashCode();
                // Unchecked lets the multiply by 397 wrap on overflow instead of throwing, and XOR
                // mixes in each field in turn.
                hashCode = hashCode * 397 ^ TransactionTimestamp.GetHashCode();
                hashCode = hashCode * 397 ^ ScheduledProduction.GetHashCode();
                return hashCode;
            }
        }
    }
}
