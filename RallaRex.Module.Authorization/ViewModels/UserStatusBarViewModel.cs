using System;
using System.Reactive.Linq;
using System.Security.Claims;
using System.Security.Principal;
using ReactiveUI;
using RallaRex.Module.Authorization.Prism.Events;
using Prism.Events;

namespace RallaRex.Module.Authorization.ViewModels
{
    /// <summary>
    ///     A ViewModel which exposes the current logged in ClaimsPrincipal, and a UserName.
    ///     The UserName property is derived from the ClaimsPrincipal when a user logs in.
    /// </summary>
    public class UserStatusBarViewModel : ReactiveObject, IDisposable
    {
        private readonly SubscriptionToken _loginToken;

        private ClaimsPrincipal _claimsPrincipal;
        private readonly ObservableAsPropertyHelper<string> _userNamePropertyHelper;

        public UserStatusBarViewModel(IEventAggregator eventAggregator)
        {
            if (eventAggregator is null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            // Delivered on the UI thread because setting ClaimsPrincipal raises bound property
            // changes.
            _loginToken = eventAggregator.GetEvent<LoginEvent>().Subscribe(cp => { ClaimsPrincipal = cp; },
                ThreadOption.UIThread);

            var guestIdentity = new GenericIdentity("Guest");
            // Set before the WhenAnyValue pipeline so the first value has an identity and UserName
            // starts as "Guest".
            ClaimsPrincipal = new ClaimsPrincipal(guestIdentity);

            // A null principal or identity would throw here; login must publish a principal with
            // an Identity.
            this.WhenAnyValue(x => x.ClaimsPrincipal)
                .Select(x => x.Identity.Name).ToProperty(this, model => model.UserName, out _userNamePropertyHelper);
        }

        /// <summary>
        /// Exposes the ClaimsPrincipal of the authorized user.
        /// </summary>
        public ClaimsPrincipal ClaimsPrincipal
        {
            get => _claimsPrincipal;
            set => this.RaiseAndSetIfChanged(ref _claimsPrincipal, value);
        }

        /// <summary>
        /// Gets the current user name. This value will change when the user logs in.
        /// </summary>
        public string UserName => _userNamePropertyHelper.Value;

        /// <inheritdoc />
        public void Dispose()
        {
            _loginToken?.Dispose();
            // Disposing the helper stops UserName from following further ClaimsPrincipal changes.
            _userNamePropertyHelper?.Dispose();
        }
    }
}
