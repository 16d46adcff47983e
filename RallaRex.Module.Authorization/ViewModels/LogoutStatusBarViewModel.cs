using System.Reactive;
using ReactiveUI;
using RallaRex.Module.Authorization.Prism.Events;
using RallaRex.View.Interfaces;
using Prism.Events;

namespace RallaRex.Module.Authorization.ViewModels
{
    /// <summary>
    /// A ViewModel which provides a ReactiveCommand to log the current user out.
    /// </summary>
    public class LogoutStatusBarViewModel
    {
        /// <inheritdoc />
        public LogoutStatusBarViewModel(IEventAggregator eventAggregator, IMenuService menuService)
        {
            // Publishes true so the authorization view also returns the shell to the login screen.
            LogoutCommand = ReactiveCommand.Create(() =>
            {
                eventAggregator.GetEvent<LogoutEvent>().Publish(true);
            });
            
            // Registers the command under File.Logout with sort key 1.1 and a glyph for the menu
            // icon.
            menuService.AddMenuItem("File.Logout", "1.1", LogoutCommand, "&#xf08b;");
        }

        /// <summary>
        /// The command which, when executed, will publish the logout event.
        /// </summary>
        public ReactiveCommand<Unit, Unit> LogoutCommand { get; }
    }
}
