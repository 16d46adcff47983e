/*
 * Holds four heatmap kinds numbered 0 to 3, with display descriptions. A label read from
 * Description can differ from the member name: CycleTimeHeatmap reads Cycle Efficiency Heatmap.
 */
using System.ComponentModel;

namespace RallaRex.Database.Interfaces.Enums
{
    public enum HeatmapEnum
    {
        [Description("Blocked Heatmap")] BlockedHeatmap = 0,
        [Description("Starved Heatmap")] StarvedHeatmap = 1,
        [Description("Cycle Efficiency Heatmap")] CycleTimeHeatmap = 2,
        [Description("Downtime Heatmap")] DowntimeHeatmap = 3,
    }
}
