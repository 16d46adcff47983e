/*
 * Checks a typed password against a PBKDF2 record stored in the database. It prompts for the
 * password, loads the Core.AppCfg row whose AppName is Authorization, and reads that row's
 * AppParameters JSON as a HashAuthorization holding Iterations and Hash. It then hands the
 * password and the record to the hashing service. Every path that returns false shows an alert
 * first.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;

namespace RallaRex.Module.Authorization
{
    /// <inheritdoc cref="IAuthorizationService" />
    public class AuthorizationService : IAuthorizationService
    {
        private readonly IDbService _databaseService;
        private readonly IDialogService _dialogService;
        private readonly IHashingService _hashingService;
 
        /// <inheritdoc />
        public AuthorizationService(IDbService databaseService, IDialogService dialogService, IHashingService hashingService)
        {
            // All three dependencies are required, so a missing registration fails here rather
            // than inside Authorize.
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _hashingService = hashingService ?? throw new ArgumentNullException(nameof(hashingService));
        }
        /// <inheritdoc />
        public async Task<bool> Authorize()
        {
            var (result, promptResult) = _dialogService.PromptDialog("Credentials Required", "Enter Password", "Save", "Cancel");

            // Any prompt result other than false goes on to the lookup; false goes straight to the
            // invalid-credentials alert.
            if (result != false)
            {
                var authorizationCfg = await _databaseService.SingleOrDefaultAsync<AppCfg>(
                    "SELECT * FROM Core.AppCfg WHERE AppName = @AppName",
                    new { AppName = "Authorization" }, CommandType.Text);

                // A missing row gets its own alert and returns here, so the invalid-credentials
                // alert is not shown as well.
                if (authorizationCfg == null)
                {
                    _dialogService.AlertDialog("Missing Authorization Configuration", "Authorization has not been configured.\r\n\r\nPlease contact local IT support.");
                    return false;
                }

                var authorization = JsonConvert.DeserializeObject<HashAuthorization>(authorizationCfg.AppParameters);

                // Verify returns false for a null record, for example when AppParameters holds the
                // JSON null.
                if (_hashingService.Verify(promptResult, authorization))
                {
                    // Valid password.
                    return true;
                }
            }

            _dialogService.AlertDialog("Invalid Credentials", "Credentials are missing or invalid. Please try again.");
            return false;
        }
    }
}
