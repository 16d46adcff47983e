/*
 * Exposes a trigger base tag and whether it is global-scoped.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    public interface ITriggerEntity
    {
        bool GlobalTriggerTag { get; set; }
        string TriggerBaseTag { get; set; }
    }
}
