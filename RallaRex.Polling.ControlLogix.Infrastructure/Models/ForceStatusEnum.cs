/*
 * Lists three force-status choices, each with a Description attribute giving its display text; the
 * underlying values run 0 to 2 in declaration order.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System.ComponentModel;

    public enum ForceStatusEnum
    {
        [Description("Always OK to Build")]
        AlwaysOkToBuild,
        [Description("Always NOK to Build")]
        AlwaysNokToBuild,
        [Description("OK to Build if Empty Secondary")]
        OkToBuildIfEmpty
    }
}
