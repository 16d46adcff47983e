/*
 * Registers this module's services with Prism's Unity container and adds its screen to the
 * application menu. RegisterTypes runs first and makes every concrete IMappingTemplate in the
 * base-path assemblies resolvable, so the screen's view model receives them as a collection.
 * OnInitialized then resolves the menu service and adds the entry.
 */
using System.Linq;
using Prism.Ioc;
using Prism.Modularity;
using RallaRex.Module.Configuration.FileTemplate.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.ViewModels;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Prism.Unity;
using Unity.RegistrationByConvention;

namespace RallaRex.Module.Configuration.FileTemplate
{
    public class FileTemplateModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each template is registered under its full type name so the registrations do not
            // replace one another, and each is a single instance owned by the container.
            containerRegistry.GetContainer()
                .RegisterTypes(AllClasses.FromAssembliesInBasePath()
                        .Where(x => !x.IsAbstract && !x.IsInterface && typeof(IMappingTemplate).IsAssignableFrom(x)),
                        t => new[] { typeof(IMappingTemplate) },
                        t => t.FullName,
                        WithLifetime.ContainerControlled);

            containerRegistry.RegisterForNavigation<Views.FileTemplatesView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IMenuService>()
                .AddMenuScreen<FileTemplatesViewModel>("Configuration.File Templates", "4", "&#xf15b;");
        }
    }
}
