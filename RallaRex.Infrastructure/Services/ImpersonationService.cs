using System;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;

namespace RallaRex.Infrastructure.Services
{
    /// <summary>
    /// Runs actions under the account saved in the Impersonate settings file; with no user name
    /// saved, the action runs as the current user.
    /// </summary>
    public class ImpersonationService : IImpersonationService
    {
        public const string FileName = "Impersonate.json";

        private readonly ISettingsService _settingsService;
        private readonly IImpersonation _impersonation;

        public ImpersonationService(ISettingsService settingsService, IImpersonation impersonation)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _impersonation = impersonation ?? throw new ArgumentNullException(nameof(impersonation));
        }

        public void Impersonate(Action action)
        {
            var credentials = _settingsService.Get<Impersonate>(FileName);

            if (string.IsNullOrWhiteSpace(credentials?.UserName))
            {
                action();
                return;
            }

            _impersonation.Impersonate(credentials.Domain, credentials.UserName, credentials.Password, action);
        }
    }
}
