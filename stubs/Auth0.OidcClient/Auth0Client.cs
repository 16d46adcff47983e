// Stand-in for the Auth0 OIDC sign-in client (plain): signs in the local user without a browser or a
// sign-in server, and signs out without anything to clear.
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public IBrowser Browser { get; set; }

        public string ClientId { get; set; }

        public string Domain { get; set; }

        public string Scope { get; set; }
    }

    public class Auth0Client
    {
        private readonly Auth0ClientOptions _options;

        public Auth0Client(Auth0ClientOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        /// <summary>
        /// Signs in the user running the program: an authenticated principal named after Environment.UserName.
        /// </summary>
        public Task<LoginResult> LoginAsync()
        {
            var identity = new ClaimsIdentity(new[] {new Claim(ClaimTypes.Name, Environment.UserName)}, "Local");
            return Task.FromResult<LoginResult>(new LocalLoginResult(new ClaimsPrincipal(identity)));
        }

        public Task LogoutAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// LoginResult's setters are internal to its package, so the signed-in user is returned by an override.
        /// </summary>
        private class LocalLoginResult : LoginResult
        {
            private readonly ClaimsPrincipal _user;

            public LocalLoginResult(ClaimsPrincipal user)
            {
                _user = user;
            }

            public override ClaimsPrincipal User => _user;
        }
    }
}
