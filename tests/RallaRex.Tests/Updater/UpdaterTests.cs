/*
 * Tests for the updater run against a throwaway release folder. WithReleases saves any existing
 * UpdaterSettings.json from the shared application data folder and writes a RELEASES file into a
 * new temporary directory. It then saves settings whose update location is that directory and
 * builds an UpdaterService from those settings before running the test body. Afterwards it
 * restores or deletes the settings file and removes the folder. One test reads pending counts
 * after each Check, and the other lets the auto-updater view model apply a release and counts
 * restart requests.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Updater;
using RallaRex.Module.Updater.Models;
using RallaRex.Module.Updater.ViewModels;
using RallaRex.Tests.Authorization;
using Serilog.Core;
using Squirrel;
using Unity;
using Xunit;

namespace RallaRex.Tests.Updater
{
    /// <summary>
    /// Points UpdaterSettings.json at a temporary folder holding a RELEASES list; the file is put back afterwards.
    /// </summary>
    public class UpdaterTests
    {
        /// <summary>
        /// An entry in the RELEASES line format for version 999.0.0, which the tests expect to be
        /// newer than the running program. The 0.0.1 entry below is expected not to be.
        /// </summary>
        private const string NewerRelease = "94689fede03fed7ab59c24337673a27837f0c3ec RallaRex-999.0.0-full.nupkg 1004502";
        private const string OlderRelease = "5a46f1e3a2b4c6d8e0f1a2b3c4d5e6f7a8b9c0d1 RallaRex-0.0.1-full.nupkg 1004502";

        [Fact]
        public async Task A_check_counts_the_releases_newer_than_the_program_at_the_configured_location()
        {
            await WithReleases(OlderRelease, async (service, settings) =>
            {
                // Starting at -1 lets the first assertion tell a published zero apart from no
                // publication at all.
                var pending = -1;
                service.NumberOfPendingUpdatesObservable.Subscribe(x => pending = x);

                await service.Check();
                Assert.Equal(0, pending);

                // The leading newline keeps the new entry on its own line. The next Check rereads
                // the folder and should now find one newer release.
                File.AppendAllText(Path.Combine(settings.UpdaterSettings.UpdateLocation, "RELEASES"), "\n" + NewerRelease);
                await service.Check();
                Assert.Equal(1, pending);
            });
        }

        [Fact]
        public async Task The_auto_updater_applies_a_pending_release_then_alerts_and_restarts()
        {
            await WithReleases(NewerRelease, async (service, settings) =>
            {
                // RestartRequests is a static counter, so the test compares against this baseline
                // rather than against zero.
                var restarts = UpdateManager.RestartRequests;
                var dialog = new ScriptedDialog();
                using (new AutoUpdaterStatusBarItemViewModel(service, new DialogService {View = dialog}))
                {
                    // Polls up to 100 times at 50 ms, about five seconds, and stops as soon as the
                    // counter moves. Leaving the using block disposes the view model.
                    for (var i = 0; i < 100 && UpdateManager.RestartRequests == restarts; i++)
                    {
                        await Task.Delay(50);
                    }
                }

                Assert.Equal(restarts + 1, UpdateManager.RestartRequests);
                Assert.Equal(new[] {"Application Restart Required"}, dialog.Alerts);
            });
        }

        /// <summary>
        /// Runs the test body with services whose settings point at a fresh folder containing the
        /// given RELEASES text.
        /// </summary>
        private static async Task WithReleases(string releases, Func<UpdaterService, UpdaterSettingsService, Task> test)
        {
            var settingsService = new SettingsService(Logger.None, new DirectoryWrapper(), new FileWrapper(),
                new PathWrapper(), new JsonSettings(new UnityContractResolver(new UnityContainer())));
            var settingsPath = Path.Combine(FolderNames.SharedApplicationDataPath, "UpdaterSettings.json");
            // A null value records that no settings file existed, so cleanup deletes the file
            // instead of rewriting it.
            var saved = File.Exists(settingsPath) ? File.ReadAllText(settingsPath) : null;
            var folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllText(Path.Combine(folder, "RELEASES"), releases);
                settingsService.Save("UpdaterSettings.json", new UpdaterSettings {UpdateLocation = folder});

                var settings = new UpdaterSettingsService(settingsService);
                await test(new UpdaterService(Logger.None, new UpdateManagerFactory(settings), settings), settings);
            }
            finally
            {
                if (saved == null)
                {
                    File.Delete(settingsPath);
                }
                else
                {
                    File.WriteAllText(settingsPath, saved);
                }

                Directory.Delete(folder, true);
            }
        }
    }
}
