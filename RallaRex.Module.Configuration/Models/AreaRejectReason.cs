/*
 * Plain data holder linking an area to a reject reason, its text, description and maximum rework
 * attempts.
 */
namespace RallaRex.Module.Configuration.Models
{
    public class AreaRejectReason
    {
        public short AreaId { get; set; }

        public byte RejectReasonId { get; set; }

        public string RejectReason { get; set; }

        public string RejectReasonDesc { get; set; }

        public byte MaxReworkAttempts { get; set; }
    }
}
