namespace RallaRex.View.Infrastructure
{
    using Prism.Events;

    /// <summary>
    /// Splash Progress event.
    /// </summary>
    public class SplashProgressEvent : PubSubEvent<string>
    {
    }
}
