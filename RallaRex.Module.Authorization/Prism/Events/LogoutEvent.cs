using Prism.Events;

namespace RallaRex.Module.Authorization.Prism.Events
{
    /// <inheritdoc />
    public class LogoutEvent : PubSubEvent<bool> { }
}
