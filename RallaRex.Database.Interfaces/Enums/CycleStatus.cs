/*
 * Holds six cycle states as single letters, each with a Description. Each member's integer value
 * is its letter's character code, so a cast converts a member to or from that one character.
 */
using System.ComponentModel;

namespace RallaRex.Database.Interfaces.Enums
{
    public enum CycleStatus
    {
        [Description("Empty")] E = 'E',
        [Description("Transfer")] T = 'T',
        [Description("Repair")] R = 'R',
        [Description("In-Process")] I = 'I',
        [Description("Accept")] A = 'A',
        [Description("Reject")] X = 'X',
    }
}
