using Prism.Ioc;

namespace RallaRex.View.Infrastructure
{
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        /// Registers the view for navigation under its full type name, the URI every navigation
        /// request uses.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<T>(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.Register(typeof(object), typeof(T), typeof(T).FullName);
        }
    }
}
