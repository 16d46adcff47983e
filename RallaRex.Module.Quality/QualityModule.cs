/*
 * Prism module that declares dependencies on AuthorizationModule and ConnectionModule, so it loads
 * after both. Prism calls RegisterTypes first, which registers six views for region navigation.
 * OnInitialized then adds five menu screens keyed by view model type.
 */
using Prism.Ioc;
using Prism.Modularity;
using RallaRex.Module.Quality.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using RallaRex.Module.Quality.ViewModels;

namespace RallaRex.Module.Quality
{
    [ModuleDependency("AuthorizationModule")] 
    [ModuleDependency("ConnectionModule")] 
    public class QualityModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<CollectedFileUploadView>();
            containerRegistry.RegisterForNavigation<DataOverrideView>();
            // IdentifierStatusView is registered for navigation, but no menu entry is added for it
            // below.
            containerRegistry.RegisterForNavigation<IdentifierStatusView>();
            containerRegistry.RegisterForNavigation<DataEntryView>();
            containerRegistry.RegisterForNavigation<SecondaryOverrideView>();
            containerRegistry.RegisterForNavigation<RoutingResetView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // IMenuService is resolved from the container at this point, so it has to be
            // registered before this module initializes.
            var menuService = containerProvider.Resolve<IMenuService>();

            // Each call passes a dotted label, the group string "5" and a glyph reference string.
            menuService.AddMenuScreen<CollectedFileUploadViewModel>("Quality.File Upload", "5", "&#xf574;");
            menuService.AddMenuScreen<DataOverrideViewModel>("Quality.Data Modification", "5", "&#xf044;");
            menuService.AddMenuScreen<SecondaryOverrideViewModel>("Quality.Marriage / Divorce", "5", "&#xf70b;");
            menuService.AddMenuScreen<DataEntryViewModel>("Quality.Data Entry", "5", "&#xf573;");
            // This entry passes only two arguments and omits the glyph string.
            menuService.AddMenuScreen<RoutingResetViewModel>("Quality.Teardown Reset", "5");
        }
    }
}
