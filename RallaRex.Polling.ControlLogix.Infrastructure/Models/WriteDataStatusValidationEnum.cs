/*
 * Lists two write-data status validation modes, each with a Description attribute holding its
 * display text.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System.ComponentModel;

    public enum WriteDataStatusValidationEnum
    {
        [Description("In-Process Allowed")]
        InProcessAllowed,
        [Description("Accept / Reject Only")]
        AcceptRejectOnly
    }
}
