// Stands in for Prism.Wpf (with Prism.Unity.Wpf): XAML namespace of the regions and the view-model locator.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]

namespace Prism
{
    using Prism.Ioc;

    /// <summary>
    /// The container the running application created; regions and the view-model locator build
    /// their views, view models, behaviours and navigation services through it.
    /// </summary>
    internal static class ContainerLocation
    {
        public static IContainerProvider Current { get; set; }

        public static object Resolve(System.Type type)
        {
            return Current != null ? Current.Resolve(type) : System.Activator.CreateInstance(type);
        }
    }
}
