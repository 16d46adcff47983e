/*
 * Runs the OpenID Connect sign-in inside the view's own WebBrowser. The Auth0Client receives the
 * view as its IBrowser, so LoginAsync, started when the view loads, calls InvokeAsync. InvokeAsync
 * navigates to the start URL and waits on a semaphore until a loaded page's URL begins with the
 * end URL. On success the user principal is published as a LoginEvent and the shell region
 * activates its first other view. A LogoutEvent logs out and, when its payload is true,
 * reactivates this view.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Auth0.OidcClient;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using RallaRex.Module.Authorization.Prism.Events;
using RallaRex.View.Interfaces;
using Prism.Events;
using Prism.Regions;

namespace RallaRex.Module.Authorization.Views
{
    /// <summary>
    /// Interaction logic for AuthorizationViewView.xaml
    /// </summary>
    [ViewSortHint("777")]
    public partial class AuthorizationViewView : IBrowser, IAuthorizationView
    {
        /// <summary>
        /// Starts at zero, so WaitAsync blocks until the navigation listener releases it; its
        /// maximum count is one.
        /// </summary>
        private readonly SemaphoreSlim _signal = new SemaphoreSlim(0, 1);

        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        private readonly Auth0Client _client;
        private readonly SubscriptionToken _logoutToken;

        /// <inheritdoc />
        public AuthorizationViewView(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

            _client = new Auth0Client(new Auth0ClientOptions
            {
                Browser = this,
                ClientId = "YOUR_AUTH0_CLIENT_ID",
                Domain = "login-tenant.example",
                Scope = "openid profile"
            });

            // The event payload becomes Logout's navigate flag.
            _logoutToken = eventAggregator.GetEvent<LogoutEvent>().Subscribe(Logout);
        }

        /// <inheritdoc />
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            // The local listener mutates this same instance, so the awaited result carries Success
            // and the callback URL.
            var result = new BrowserResult
            {
                ResultType = BrowserResultType.UserCancel
            };

            void NavigationListener(object sender, NavigationEventArgs args)
            {
                // A prefix match on the full URL, so a callback URL with query parameters added
                // still counts as the end page; every other page load is ignored.
                if (!args.Uri.ToString().StartsWith(options.EndUrl))
                {
                    return;
                }

                result.ResultType = BrowserResultType.Success;
                result.Response = args.Uri.ToString();

                // This wakes the WaitAsync call in InvokeAsync.
                _signal.Release();
            }

            WebBrowser.LoadCompleted += NavigationListener;
            WebBrowser.Navigate(options.StartUrl);

            await _signal.WaitAsync();

            // Detaching the listener stops later page loads from touching this result or releasing
            // the semaphore again.
            WebBrowser.LoadCompleted -= NavigationListener;

            return result;
        }

        /// <summary>
        /// An async void handler for the view's Loaded event, so exceptions raised after an await
        /// are not returned to any caller.
        /// </summary>
        private async void AuthorizationView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The Auth0Client handles authentication of the authorization token, we attempt to login here.
            var result = await _client.LoginAsync();

            if (result.IsError)
            {
                // On error the client is logged out and the view stays active, so no LoginEvent is
                // published.
                await _client.LogoutAsync();
                return;
            }

            // Publish the login event application wide.
            _eventAggregator.GetEvent<LoginEvent>().Publish(result.User);

            var region = _regionManager.Regions["ShellRegion"];

            // Picks the first view in the shell region that is not this sign-in view; with none
            // present the method throws.
            var nextView = region.Views.FirstOrDefault(x => !Equals(x, this));

            if (nextView == null)
            {
                throw new ArgumentNullException(nameof(nextView));
            }

            region.Activate(nextView);
        }
        /// <inheritdoc />
        public async void Logout(bool navigate)
        {
            // Always logout - this will remove the tokens and cached authorization token.
            await _client.LogoutAsync();

            // With false the tokens are cleared, but the region is left unchanged.
            if (!navigate)
            {
                return;
            }

            _regionManager.Regions["ShellRegion"].Activate(this);
        }
        /// <inheritdoc />
        public void Dispose()
        {
            _signal?.Dispose();
            _logoutToken?.Dispose();
        }
    }
}
