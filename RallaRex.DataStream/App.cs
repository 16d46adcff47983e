using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Windows;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using RallaRex.View.Infrastructure;
using RallaRex.View.Infrastructure.Parsers;
using RallaRex.View.Infrastructure.Views;
using RallaRex.View.Interfaces;
using RallaRex.View.Themes;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using Serilog;
using SystemInterface.IO;
using Telerik.Windows.Automation.Peers;
using Telerik.Windows.Controls;
using Unity;
using Unity.Lifetime;
using RallaRex.Interfaces;

namespace RallaRex.DataStream
{
    public class App : PrismApplication
    {
        public App()
        {
            ReactiveUI.RxApp.MainThreadScheduler = new DispatcherScheduler(Dispatcher);
            AutomationManager.AutomationMode = AutomationMode.Disabled;
            ApplicationInsights.Initialize(null);

            ThemeManager.Set(ThemeManager.Themes[0]);
        }

        private SplashWindow _splashWindow;

        private readonly CompositeDisposable _compositeDisposable =
            new CompositeDisposable();

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.GetContainer().DisposeWith(_compositeDisposable);

            var serviceLocator = new UnityServiceLocatorAdapter(containerRegistry.GetContainer());
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => serviceLocator);

            containerRegistry.RegisterInstance<Serilog.ILogger>(LoggingService.Instance.DefaultLogger);

            containerRegistry.RegisterInstance(ApplicationInsightTelemetry.Instance as ITelemetryClient);
            containerRegistry.RegisterSingleton<IObservableAggregator, ObservableAggregator>();
            containerRegistry.RegisterSingleton<IRegionNavigationContentLoader, ScopeRegionNavigationContentLoader>();
            containerRegistry.RegisterInstance(Application.Current.Dispatcher);
            containerRegistry.RegisterSingleton<IReactiveEventAggregator, ReactiveEventAggregator>();
            containerRegistry.RegisterSingleton<ISchedulerProvider, SchedulerProvider>();

            containerRegistry.RegisterSingleton<IDirectory, DirectoryWrapper>();
            containerRegistry.RegisterSingleton<SystemInterface.IO.IPath, PathWrapper>();
            containerRegistry.RegisterSingleton<SystemInterface.IO.IFile, FileWrapper>();

            containerRegistry.RegisterSingleton<IDesktopAlertService, DesktopAlertService>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<IJsonSettings, ViewJsonSettings>();
            containerRegistry.RegisterSingleton<IMenuService, MenuService>();
            containerRegistry.RegisterSingleton<IMenuSortService, MenuSortService>();
            containerRegistry.RegisterSingleton<ISettingsService, SettingsService>();
            containerRegistry.RegisterSingleton<IWindowManager, WindowManager>();

            // Json Settings
            containerRegistry.RegisterSingleton<Newtonsoft.Json.Serialization.IContractResolver, UnityContractResolver>();
            containerRegistry.RegisterSingleton<IJsonSettings, ViewJsonSettings>();

            // Parsers
            containerRegistry.GetContainer().RegisterType(typeof(IParser), typeof(GenericParser), typeof(GenericParser).FullName, new ContainerControlledLifetimeManager());
            containerRegistry.GetContainer().RegisterType(typeof(IParser), typeof(SubstringParser), typeof(SubstringParser).FullName, new ContainerControlledLifetimeManager());
            containerRegistry.GetContainer().RegisterType(typeof(IParser), typeof(DelimiterParser), typeof(DelimiterParser).FullName, new ContainerControlledLifetimeManager());

            // Scanners
            containerRegistry.Register<IAsyncSocket, AsyncSocketService>();
            containerRegistry.RegisterSingleton<IScannerCacheService, ScannerCacheService>();
            containerRegistry.RegisterSingleton<IScannerService, ScannerService>();
            
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new RallaRex.View.Infrastructure.DirectoryModuleCatalog { ModulePath = ".", SearchPattern = "RallaRex*.dll" };
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule(typeof(DataStreamModule), "AuthorizationModule", "ConnectionModule");
        }

        protected override void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
            base.ConfigureDefaultRegionBehaviors(regionBehaviors);

            regionBehaviors.AddIfMissing("CleanupRegionBehavior", typeof(CleanupRegionBehavior));
            regionBehaviors.AddIfMissing("RegionManagerAwareBehavior", typeof(RegionManagerAwareBehavior));
        }

        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            base.ConfigureRegionAdapterMappings(regionAdapterMappings);

            var radDockingRegionAdapter = Container.Resolve<RadDockingRegionAdapter>();
            regionAdapterMappings.RegisterMapping(typeof(RadDocking), radDockingRegionAdapter);
        }

        protected override Window CreateShell()
        {
            _splashWindow = new SplashWindow();
            _splashWindow.Show();
            
            return Container.Resolve<MainWindow>();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _splashWindow?.Close();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _compositeDisposable?.Dispose();
            Log.CloseAndFlush();
            base.OnExit(e);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            var app = new App();
            app.Run();
        }
    }
}
