/*
 * A Prism pub-sub event with no payload, published and subscribed to by type.
 */
using Prism.Events;

namespace RallaRex.Interfaces.Prism.Events
{
    public class BootstrapperInitialized : PubSubEvent { }
}
