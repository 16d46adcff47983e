/*
 * Any is -1, while Accept and Reject take the character codes of 'A' and 'X'.
 */
using System.ComponentModel;

namespace RallaRex.Polling.Interfaces
{
    public enum OverallStatusEnum
    {
        [Description("Any")]
        Any = -1,
        [Description("Accept Only")]
        Accept = (int)'A',
        [Description("Reject Only")]
        Reject = (int)'X'
    }
}
