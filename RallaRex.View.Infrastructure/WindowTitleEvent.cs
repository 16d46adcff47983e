namespace RallaRex.View.Infrastructure
{
    using Prism.Events;

    /// <summary>
    /// Window title event.
    /// </summary>
    public class WindowTitleEvent : PubSubEvent<string>
    {
    }
}
