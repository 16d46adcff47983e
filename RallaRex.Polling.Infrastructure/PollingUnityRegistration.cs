/*
 * Registers services in a Unity container by convention. RegisterCommon adds three singletons,
 * then scans the classes in the assemblies of the application base path for four interfaces. It
 * registers each match under its type name with a container-controlled lifetime. RegisterView and
 * RegisterService run the same kind of scan for the two wrapping-factory interfaces. They map each
 * factory only to the non-generic interface, named by full type name, so that ResolveAll can later
 * return every registered factory. Callers choose which of these methods to run, and each one
 * works on its own.
 */
using System.Linq;
using JetBrains.Annotations;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using Unity;
using Unity.RegistrationByConvention;

namespace RallaRex.Polling.Infrastructure
{
    [PublicAPI]
    public class PollingUnityRegistration
    {
        public static void RegisterCommon(IUnityContainer container)
        {
            container.RegisterSingleton<IStrategyResolver, StrategyResolver>();
            container.RegisterSingleton<IImpersonation, Impersonation>();
            container.RegisterSingleton<IImpersonationService, ImpersonationService>();
            // Mapping each class to both IExportableFile and its own type lets it be resolved
            // either by interface plus type name or directly by class.
            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(IExportableFile).IsAssignableFrom(x)),
                type => new[] {typeof(IExportableFile), type},
                WithName.TypeName,
                WithLifetime.ContainerControlled);

            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(IExportableFileFormat).IsAssignableFrom(x)),
                type => new[] {typeof(IExportableFileFormat), type},
                WithName.TypeName,
                WithLifetime.ContainerControlled);

            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(IPrintableLabel).IsAssignableFrom(x)),
                type => new[] {typeof(IPrintableLabel), type},
                WithName.TypeName,
                WithLifetime.ContainerControlled);

            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(ISqlCommand).IsAssignableFrom(x)),
                type => new[] {typeof(ISqlCommand), type},
                WithName.TypeName,
                WithLifetime.ContainerControlled);
        }

        public static void RegisterView(IUnityContainer container)
        {
            // Naming by FullName rather than the short name keeps two factories with the same
            // class name in different namespaces from replacing each other's registration.
            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(IViewWrappingFactory).IsAssignableFrom(x)),
                type => new[] {typeof(IViewWrappingFactory)},
                type => type.FullName,
                WithLifetime.ContainerControlled);
        }

        public static void RegisterService(IUnityContainer container)
        {
            container.RegisterTypes(
                AllClasses.FromAssembliesInBasePath()
                    .Where(x => x.IsClass && typeof(IServiceWrappingFactory).IsAssignableFrom(x)),
                type => new[] {typeof(IServiceWrappingFactory)},
                type => type.FullName,
                WithLifetime.ContainerControlled);
        }
    }
}
