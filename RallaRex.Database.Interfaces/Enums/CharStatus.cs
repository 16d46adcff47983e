/*
 * Holds three status codes, each with a Description, whose integer values are the character codes
 * of their own letters.
 */
using System.ComponentModel;

namespace RallaRex.Database.Interfaces.Enums
{
    public enum CharStatus
    {
        [Description("In-Process")] I = 'I',
        [Description("Accept")] A = 'A',
        [Description("Reject")] X = 'X',
    }
}
