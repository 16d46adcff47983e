/*
 * Names four aggregation kinds with fixed values 0 to 3, each carrying a Description text.
 */
using System.ComponentModel;

namespace RallaRex.Database.Interfaces.Enums
{
    public enum AggregationEnum
    {
        [Description("Average")] Average = 0,
        [Description("Minimum")] Min = 1,
        [Description("Maximum")] Max = 2,
        [Description("Sumation")] Sum = 3,
    }
}
