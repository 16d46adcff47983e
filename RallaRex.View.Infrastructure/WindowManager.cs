/*
 * Opens views in Prism regions by navigating to a view type's full name as a relative URI. Each
 * navigation is recorded as a telemetry page view, and navigation errors are shown as desktop
 * alerts. When a region already holds a view of the requested type, a dialog lets the user open
 * another tab or switch to the existing one.
 */
using System;
using System.Linq;
using System.Windows;
using Prism.Regions;
using Telerik.Windows.Controls;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    public class WindowManager : IWindowManager
    {
        private readonly IRegionManager _regionManager;
        private readonly IDialogService _dialogService;
        private readonly ITelemetryClient _telemetryClient;
        private readonly IDesktopAlertService _desktopAlertService;

        public WindowManager(IRegionManager regionManager, IDialogService dialogService,ITelemetryClient telemetryClient,IDesktopAlertService desktopAlertService)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;
            _telemetryClient = telemetryClient;
            _desktopAlertService = desktopAlertService;
        }

        private void Navigate(string regionName, Type navigationType)
        {
            _telemetryClient.TrackPageView(navigationType);
            // The type's full name is the navigation target, so views must be registered under
            // that name. HandleNavigationResult receives the outcome when it completes.
            _regionManager.RequestNavigate(regionName, new Uri(navigationType.FullName, UriKind.Relative), HandleNavigationResult);
        }

        private void HandleNavigationResult(NavigationResult result)
        {
            if (result.Error == null) return;
            _desktopAlertService.AddDesktopAlert(result.Error);
        }

        private void Navigate(string regionName, Type navigationType, NavigationParameters navigationParameters)
        {
            _telemetryClient.TrackPageView(navigationType);
            _regionManager.RequestNavigate(regionName, new Uri(navigationType.FullName, UriKind.Relative), HandleNavigationResult,navigationParameters);
        }

        public void ViewNavigation<T>(string regionName, NavigationParameters navigationParameters)
        {
            Navigate(regionName,typeof(T),navigationParameters);
        }

        public void ViewModelNavigation<T>(string regionName)
        {
            // Replaces every occurrence of "ViewModel" in the type's full name. For example,
            // App.ViewModels.OrdersViewModel becomes App.Views.OrdersView, which is then looked up
            // in the same assembly.
            var viewTypeName = typeof(T).FullName?.Replace("ViewModel", "View");
            if (string.IsNullOrWhiteSpace(viewTypeName)) throw new ArgumentNullException(nameof(viewTypeName));

            var viewType = typeof(T).Assembly.GetType(viewTypeName);
            ConfirmNavigation(regionName, viewType);
        }

        private void ConfirmNavigation(string regionName,Type navigationType)
        {
            // Searches only the named region and takes the most recently added view of that exact
            // type.
            var lastView = _regionManager.Regions[regionName].Views.LastOrDefault(x => x.GetType() == navigationType);
            if (lastView != null)
            {
                var frameworkElement = (FrameworkElement) lastView;
                // Assumes the existing view is a FrameworkElement whose DataContext implements
                // IScreen, whose Title is used in the prompt.
                var screen = (IScreen) frameworkElement.DataContext;
                var result = _dialogService.ConfirmDialog("Open Tab", $"There is already an open tab '{screen.Title}'.","Open New Tab","Select Existing Tab");
                // A null result means the dialog was dismissed, so nothing happens. True opens a
                // new tab, and false selects the existing one.
                if (!result.HasValue) return;
                if (result.Value)
                {
                    Navigate(regionName,navigationType);
                    return;
                }
                ActiveNavigation(navigationType, screen, frameworkElement);
                return;
            }
            Navigate(regionName, navigationType);
        }

        private void ActiveNavigation(Type navigationType, IScreen screen, DependencyObject frameworkElement)
        {
            _telemetryClient.TrackPageView(navigationType);
            screen.IsSelected = true;
            // Focus moves to the Telerik pane group that contains the existing view, so the
            // selected tab becomes active.
            frameworkElement.ParentOfType<Telerik.Windows.Controls.RadPaneGroup>().Focus();
        }
    }
}
