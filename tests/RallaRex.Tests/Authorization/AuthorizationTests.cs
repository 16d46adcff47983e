/*
 * Tests the authorization module in three parts. The first is the hash round trip and its
 * rejection of a changed password or hash. The second is AuthorizationService checking a prompted
 * password against a stored AppCfg row, through a recording fake database and a scripted dialog.
 * The third is the user status bar view model reacting to a published LoginEvent. The helper at
 * the end stores the JSON of a known password's hash as the row's AppParameters, so each service
 * test knows the right answer.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Events;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Infrastructure.Services;
using RallaRex.Module.Authorization;
using RallaRex.Module.Authorization.Prism.Events;
using RallaRex.Module.Authorization.ViewModels;
using Xunit;

namespace RallaRex.Tests.Authorization
{
    public class AuthorizationTests
    {
        [Fact]
        public void Hashing_verifies_its_own_hash_and_rejects_a_wrong_password_or_a_tampered_hash()
        {
            var hashing = new HashingService();
            var stored = hashing.Hash("s3cret", 1000);

            Assert.True(hashing.Verify("s3cret", stored));
            // Differs from the stored password only in the case of one letter, so this checks that
            // verification is case-sensitive.
            Assert.False(hashing.Verify("S3cret", stored));

            var bytes = Convert.FromBase64String(stored.Hash);
            // Flips the lowest bit of the last hash byte, then re-encodes it with the same
            // iteration count, so only the hash bytes differ from a valid pair.
            bytes[bytes.Length - 1] ^= 1;
            Assert.False(hashing.Verify("s3cret", Convert.ToBase64String(bytes), stored.Iterations));
        }

        [Fact]
        public async Task The_prompted_password_is_checked_against_the_stored_authorization_row()
        {
            var (service, dialog, database) = NewAuthorizationService("s3cret");
            dialog.PromptAnswer = (true, "s3cret");

            Assert.True(await service.Authorize());
            // Pins the exact query text, so rewording the SQL in the service breaks this test.
            Assert.Equal("SELECT * FROM Core.AppCfg WHERE AppName = @AppName", database.LastSql);
            Assert.Empty(dialog.Alerts);
        }

        [Fact]
        public async Task A_wrong_password_or_a_cancelled_prompt_is_refused_with_the_same_alert()
        {
            var (service, dialog, database) = NewAuthorizationService("s3cret");

            dialog.PromptAnswer = (true, "guess");
            Assert.False(await service.Authorize());
            // A fresh fake database is built per test, so this one call is the lookup for the
            // wrong password.
            Assert.Equal(1, database.Calls);

            dialog.PromptAnswer = (false, null);
            Assert.False(await service.Authorize());
            // The count is unchanged, so a cancelled prompt is refused without querying the
            // database.
            Assert.Equal(1, database.Calls);

            Assert.Equal(new[] {"Invalid Credentials", "Invalid Credentials"}, dialog.Alerts);
        }

        [Fact]
        public void The_status_bar_shows_a_guest_until_a_user_signs_in()
        {
            // Built outside xunit's context, so UI-thread subscribers run on the publishing thread.
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            var events = new EventAggregator();
            // Puts the test runner's context back as soon as the aggregator exists, so only its
            // construction sees a null context.
            SynchronizationContext.SetSynchronizationContext(previous);
            using (var viewModel = new UserStatusBarViewModel(events))
            {
                Assert.Equal("Guest", viewModel.UserName);

                // A non-empty authentication type makes the identity authenticated, and the
                // ClaimTypes.Name claim supplies the name the view model should show.
                var user = new ClaimsPrincipal(new ClaimsIdentity(new[] {new Claim(ClaimTypes.Name, "operator")}, "Test"));
                events.GetEvent<LoginEvent>().Publish(user);

                // Checked right after Publish with no waiting, which relies on the subscriber
                // having run synchronously on this thread.
                Assert.Equal("operator", viewModel.UserName);
            }
        }

        private static (AuthorizationService, ScriptedDialog, RecordingDbService) NewAuthorizationService(string password)
        {
            var hashing = new HashingService();
            // The row's AppName matches the value the service is expected to query for, and
            // AppParameters holds the hash result serialized with Json.NET, as the service reads
            // it back.
            var database = new RecordingDbService(new AppCfg
            {
                AppName = "Authorization",
                AppParameters = JsonConvert.SerializeObject(hashing.Hash(password, 1000))
            });
            var dialog = new ScriptedDialog();
            var dialogService = new DialogService {View = dialog};
            return (new AuthorizationService(database, dialogService, hashing), dialog, database);
        }
    }
}
