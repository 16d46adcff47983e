/*
 * Holds the main window's size, position, state and title. The constructor restores them from a
 * settings file and saves them again as they change. Each settled change of the five window values
 * becomes one WindowSettings, which is both saved and passed to the desktop alert service. The
 * alert service is also given the restored settings at start, and the title follows the published
 * WindowTitleEvent.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;
using Prism.Events;

namespace RallaRex.View.Infrastructure.ViewModels
{
    public class MainWindowViewModel : ReactiveObject
    {
        private double _windowHeight;
        private double _windowLeft;
        private double _windowTop;
        private double _windowWidth;
        private WindowState _windowState;
        private string _windowTitle = "RallaRex Bootstrapper";

        public MainWindowViewModel(IEventAggregator eventAggregator, ISettingsService settingsService,
            IDesktopAlertService desktopAlertService)
        {
            // The title is updated on the UI thread. The final true makes Prism keep a strong
            // reference to the handler, so the subscription lives as long as the aggregator.
            eventAggregator.GetEvent<WindowTitleEvent>().Subscribe(x => WindowTitle = x, ThreadOption.UIThread, true);

            // Throttle emits only after 500 ms without change, so a drag or resize produces just
            // its final values. Skip(1) drops the first settled value, which here normally
            // combines the initial emission and the restore assignments below, so restored values
            // are not written straight back. Publish().RefCount() shares this one pipeline between
            // the two subscribers.
            var windowPosition = this.WhenAnyValue(x => x.WindowHeight, x => x.WindowLeft, x => x.WindowTop,
                    x => x.WindowWidth, x => x.WindowState)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Skip(1)
                .Select(x => new WindowSettings
                {
                    WindowHeight = x.Item1,
                    WindowLeft = x.Item2,
                    WindowTop = x.Item3,
                    WindowWidth = x.Item4,
                    WindowState = x.Item5
                })
                .Publish()
                .RefCount();

            // The alert service is called on the main thread, while saving runs on whatever thread
            // the throttle emits on.
            windowPosition.ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(desktopAlertService.PositionChanged);

            windowPosition.Subscribe(x => settingsService.Save("WindowSettings.json", x));

            var windowSettings = settingsService.Get<WindowSettings>("WindowSettings.json");
            WindowHeight = windowSettings.WindowHeight;
            WindowLeft = windowSettings.WindowLeft;
            WindowTop = windowSettings.WindowTop;
            WindowWidth = windowSettings.WindowWidth;
            // A restored left edge beyond 90% of the virtual screen width maximizes the window
            // instead of restoring its saved state. For example, on a desktop 1920 wide the limit
            // is 1728, so a left edge of 1800 maximizes.
            WindowState = windowSettings.WindowLeft <= SystemParameters.VirtualScreenWidth * 0.9
                ? windowSettings.WindowState
                : WindowState.Maximized;

            // The restored settings are pushed directly because Skip(1) stops the pipeline from
            // reporting them.
            desktopAlertService.PositionChanged(windowSettings);
        }

        public double WindowHeight
        {
            get => _windowHeight;
            set => this.RaiseAndSetIfChanged(ref _windowHeight, value);
        }

        public double WindowLeft
        {
            get => _windowLeft;
            set => this.RaiseAndSetIfChanged(ref _windowLeft, value);
        }

        public double WindowTop
        {
            get => _windowTop;
            set => this.RaiseAndSetIfChanged(ref _windowTop, value);
        }

        public double WindowWidth
        {
            get => _windowWidth;
            set => this.RaiseAndSetIfChanged(ref _windowWidth, value);
        }

        public WindowState WindowState
        {
            get => _windowState;
            set => this.RaiseAndSetIfChanged(ref _windowState, value);
        }

        public string WindowTitle
        {
            get => _windowTitle;
            set => this.RaiseAndSetIfChanged(ref _windowTitle, value);
        }
    }
}
