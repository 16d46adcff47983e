// Stands in for Prism.Unity.Wpf's PrismApplication: the application start over a Unity container.
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    /// <summary>
    /// Starts the application: container, module catalog, required services, the application's
    /// registrations, catalog, region adapters and behaviours, shell (wired, with the region
    /// manager attached and its regions created), modules in dependency order, then
    /// <see cref="OnInitialized"/>.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        private IContainerExtension _containerExtension;
        private IModuleCatalog _moduleCatalog;

        protected IContainerProvider Container => _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
        }

        private void Initialize()
        {
            // Prism lets a subclass supply the container through an overridable
            // CreateContainerExtension; here a new Unity container is always made.
            _containerExtension = new UnityContainerExtension(new UnityContainer());
            ContainerLocation.Current = _containerExtension;
            _moduleCatalog = CreateModuleCatalog();

            RegisterRequiredTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            ConfigureModuleCatalog(_moduleCatalog);
            ConfigureRegionAdapterMappings(_containerExtension.Resolve<RegionAdapterMappings>());
            ConfigureDefaultRegionBehaviors(_containerExtension.Resolve<IRegionBehaviorFactory>());

            var shell = CreateShell();
            if (shell != null)
            {
                ViewModelLocator.WireIfNeeded(shell);
                RegionManager.SetRegionManager(shell, _containerExtension.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                MainWindow = shell;
            }

            new ModuleManager(_moduleCatalog, _containerExtension).Run();
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        private void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            var container = containerRegistry.GetContainer();
            container.RegisterInstance<IContainerExtension>(_containerExtension);
            container.RegisterInstance<IContainerProvider>(_containerExtension);
            container.RegisterInstance<IContainerRegistry>(_containerExtension);
            container.RegisterInstance(_moduleCatalog);

            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterSingleton<IRegionViewRegistry, RegionViewRegistry>();
            containerRegistry.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            containerRegistry.RegisterSingleton<IRegionNavigationContentLoader, RegionNavigationContentLoader>();
            containerRegistry.Register<IRegionNavigationService, RegionNavigationService>();
            container.RegisterType<RegionAdapterMappings>(new ContainerControlledLifetimeManager());
            container.RegisterType<ContentControlRegionAdapter>(new ContainerControlledLifetimeManager());
            container.RegisterType<ItemsControlRegionAdapter>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            // Prism also maps Selector to its own SelectorRegionAdapter; this stub maps only
            // ContentControl and ItemsControl.
            regionAdapterMappings.RegisterMapping(typeof(System.Windows.Controls.ContentControl), Container.Resolve<ContentControlRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(System.Windows.Controls.ItemsControl), Container.Resolve<ItemsControlRegionAdapter>());
        }

        protected virtual void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
            // Prism registers several more default behaviors, such as region-active awareness,
            // member lifetime and delayed region creation; this stub adds only auto-populate.
            regionBehaviors.AddIfMissing(AutoPopulateRegionBehavior.BehaviorKey, typeof(AutoPopulateRegionBehavior));
        }

        /// <summary>
        /// Shows the shell.
        /// </summary>
        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
