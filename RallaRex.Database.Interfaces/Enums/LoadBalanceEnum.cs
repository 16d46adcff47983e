/*
 * Holds four load-balancing choices numbered from 1, so zero, the default value, matches no
 * member.
 */
namespace RallaRex.Database.Interfaces.Enums
{
    public enum LoadBalanceEnum
    {
        All = 1,
        Evens = 2,
        Odds = 3,
        None = 4,
    }
}
