namespace RallaRex.View.Infrastructure.ViewModels
{
    using RallaRex.View.Infrastructure.Views;
    using RallaRex.View.Interfaces;
    using Prism.Regions;
    using ReactiveUI;

    /// <summary>
    /// Represents a scanner status bar item view model.
    /// </summary>
    public class ScannerHistoryStatusBarItemViewModel : ReactiveObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerHistoryStatusBarItemViewModel" /> class.
        /// </summary>
        /// <param name="windowManager">The window manager.</param>
        public ScannerHistoryStatusBarItemViewModel(IWindowManager windowManager)
        {
            // Each execution requests navigation of ScannerHistoryView into DocumentsRegion again,
            // with no parameters.
            this.NavigateCommand =
                ReactiveCommand.Create(() =>
                {
                    windowManager.ViewNavigation<ScannerHistoryView>("DocumentsRegion", new NavigationParameters());
                });
        }

        /// <summary>
        /// Gets the navigate command.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> NavigateCommand { get; }
    }
}
