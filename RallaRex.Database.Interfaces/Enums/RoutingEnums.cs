/*
 * Holds two letter-coded enums, each member's value being its letter's character code. The routing
 * cycle states reuse CycleStatus letters and add S and Q, but describe T as In-Transit rather than
 * Transfer. The enforcement levels are Bypassed, Required or Optional.
 */
using System.ComponentModel;

namespace RallaRex.Database.Interfaces.Enums
{
    public enum RoutingCycleStatus
    {
        [Description("Empty")] E = 'E',
        [Description("In-Transit")] T = 'T',
        [Description("In-Process")] I = 'I',
        [Description("Accept")] A = 'A',
        [Description("Reject")] X = 'X',
        [Description("Repair")] R = 'R',
        [Description("Scrap")] S = 'S',
        [Description("Quality Accept")] Q = 'Q',
    }

    public enum RoutingEnforcement
    {
        [Description("Bypassed")] B = 'B',
        [Description("Required")] R = 'R',
        [Description("Optional")] O = 'O',
    }
}
