/*
 * After the authorization and connection modules load, this Prism module makes its log and scanner
 * views reachable by navigation and places the shell and status bar views into their regions. It
 * also fills the File and Help menus through the shared menu service. Prism calls RegisterTypes
 * before OnInitialized, so the views registered for navigation can already be resolved by the time
 * the menu entries built in OnInitialized open them.
 */
using RallaRex.DataStream.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Infrastructure.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System.IO;
using RallaRex.Infrastructure.Services;
using RallaRex.View.Interfaces;
using Prism.Commands;
using System.Diagnostics;
using System.Windows;
using RallaRex.DataStream.ViewModels;

namespace RallaRex.DataStream
{
    /// <summary>
    /// Prism loads this module only after both named modules; App repeats the same two names when
    /// it adds this module to the catalog.
    /// </summary>
    [ModuleDependency("AuthorizationModule")]
    [ModuleDependency("ConnectionModule")]
    public class DataStreamModule : IModule
    {
        /// <summary>
        /// Registers each view under navigation, so a region can request it by name and the
        /// container builds a new instance on each request.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<ApplicationStatusView>(containerRegistry);
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<EventLogView>(containerRegistry);
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<GetBuildLogView>(containerRegistry);
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<TransactionLogView>(containerRegistry);
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<WriteDataLogView>(containerRegistry);

            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<ScannerConfigurationView>(containerRegistry);
            RallaRex.View.Infrastructure.ContainerRegistryExtensions.RegisterForNavigation<ScannerHistoryView>(containerRegistry);
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IEventAggregator>().GetEvent<WindowTitleEvent>().Publish("Data Stream");

            var regionManager = containerProvider.Resolve<IRegionManager>();
            // RegisterViewWithRegion waits for the named region to exist, so it does not matter
            // that the shell has not yet built these regions.
            regionManager.RegisterViewWithRegion("ShellRegion", typeof(ShellView));
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(ScannerStatusBarItemView));
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(ScannerHistoryStatusBarItemView));
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(VersionStatusBarItemView));
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(EmptyStatusBarItemView));
            
            var menuService = containerProvider.Resolve<IMenuService>();
            var exitCommand = new DelegateCommand(() =>
            {
                // Exit code 0; shutting down raises App.OnExit, which disposes the container and
                // flushes the log.
                Application.Current.Shutdown(0);
            });
            menuService.AddMenuItem("File.Exit", "1.100", exitCommand, "&#xf52a;");
            var documentationCommand = new DelegateCommand(() =>
            {
                // UseShellExecute is set to true so the operating system opens the address with
                // its default handler instead of trying to run it as a program.
                Process.Start(new ProcessStartInfo("http://help.vendor.example") { UseShellExecute = true });
            });
            menuService.AddMenuItem("Help.Documentation", "10", documentationCommand, "&#xf05a;");
            var getSupportCommand = new DelegateCommand(() =>
            {
                Process.Start(new ProcessStartInfo("http://help.vendor.example/support/contact-us") { UseShellExecute = true });
            });
            menuService.AddMenuItem("Help.Get Support", "10", getSupportCommand, "&#xf086;");
            var logsCommand = new DelegateCommand(() =>
            {
                // The log path is handed to the shell the same way, so it opens in whatever
                // program the system associates with it.
                Process.Start(new ProcessStartInfo(LoggingService.LogPath) { UseShellExecute = true });
            });
            menuService.AddMenuItem("Help.Logs.Application Logs", "10", logsCommand, "&#xf15b;");
            // These entries pass a view model type instead of a command; the menu service decides
            // how that screen is shown.
            menuService.AddMenuScreen<ApplicationStatusViewModel>("Help.Logs.Application Status", "10");
            menuService.AddMenuScreen<EventLogViewModel>("Help.Logs.Event Log", "10");
            menuService.AddMenuScreen<GetBuildLogViewModel>("Help.Logs.Get Build Log", "10");
            menuService.AddMenuScreen<WriteDataLogViewModel>("Help.Logs.Write Data Log", "10");
        }
    }
}
