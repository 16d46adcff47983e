/*
 * Exposes a base tag and a flag saying whether it is global-scoped.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    public interface IReadableEntity
    {
        bool GlobalScopeTag { get; set; }
        string BaseTag { get; set; }
    }
}
