using System.Security.Claims;
using Prism.Events;

namespace RallaRex.Module.Authorization.Prism.Events
{
    /// <inheritdoc />
    public class LoginEvent : PubSubEvent<ClaimsPrincipal> { }
}
