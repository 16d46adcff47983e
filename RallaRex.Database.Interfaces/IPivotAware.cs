/*
 * Lets an implementer report through one flag whether it supports pivoting.
 */
namespace RallaRex.Database.Interfaces
{
    public interface IPivotAware
    {
        bool SupportsPivot { get; }
    }
}
