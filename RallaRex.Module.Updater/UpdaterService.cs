/*
 * Checks for and installs application updates through Squirrel, tracking progress in four
 * change-notifying private properties. The constructor turns those properties into observables
 * that say when checking, updating and restarting are allowed. Create starts a background loop
 * that calls Check at a fixed interval. Check and Update each create and dispose their own
 * manager, log and swallow errors, and clear their busy flag in finally.
 */
using Serilog;
using Squirrel;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;

namespace RallaRex.Module.Updater
{
    public class UpdaterService : ReactiveObject, IUpdaterService
    {
        private readonly ILogger _logger;
        private readonly IUpdateManagerFactory _factory;
        private readonly IUpdaterSettingsService _updaterSettingsService;
        private bool _updating;
        private bool _checking;
        private int _numberOfPendingUpdates;
        private bool _updatesApplied;

        public UpdaterService(
            ILogger logger,
            IUpdateManagerFactory factory,
            IUpdaterSettingsService updaterSettingsService
        )
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _updaterSettingsService = updaterSettingsService ?? throw new ArgumentNullException(nameof(updaterSettingsService));

            // WhenAnyValue emits the current value on subscribe, so subscribers see true straight
            // away when no check is running.
            CanCheckObservable = this.WhenAnyValue(x => x.Checking, b => !b);
            // Updating is allowed only when idle, at least one release is pending and nothing has
            // been applied yet. Example: a check finds 2 releases, which emits true. Starting
            // Update sets Updating, which emits false. After apply succeeds, UpdatesApplied keeps
            // it false.
            CanUpdateObservable = this.WhenAnyValue(
                x => x.Updating, 
                x => x.NumberOfPendingUpdates, 
                x => x.UpdatesApplied, 
                (b,  i, ua) => !b && i > 0 && !ua
            );
            // Nothing in this class sets UpdatesApplied back to false, so restart stays allowed
            // once updates are applied.
            CanRestartObservable = this.WhenAnyValue(x => x.UpdatesApplied);
            NumberOfPendingUpdatesObservable = this.WhenAnyValue(x => x.NumberOfPendingUpdates);
        }

        public string Icon => "&#xf0ed;";
        public IObservable<bool> CanCheckObservable { get; }
        public IObservable<bool> CanRestartObservable { get; }
        public IObservable<bool> CanUpdateObservable { get; }
        public IObservable<int> NumberOfPendingUpdatesObservable { get; }
        /// <summary>
        /// Setters go through RaiseAndSetIfChanged so the WhenAnyValue observables above see each
        /// change. Assigning the backing fields directly would bypass them.
        /// </summary>
        private bool Updating { get => _updating; set => this.RaiseAndSetIfChanged(ref _updating, value); }
        private bool Checking { get => _checking; set => this.RaiseAndSetIfChanged(ref _checking, value); }
        private int NumberOfPendingUpdates { get => _numberOfPendingUpdates; set => this.RaiseAndSetIfChanged(ref _numberOfPendingUpdates, value); }
        private bool UpdatesApplied { get => _updatesApplied; set => this.RaiseAndSetIfChanged(ref _updatesApplied, value); }

        public void Create(CancellationToken token)
        {
            Task.Run(() =>
            {
                while (true)
                {
                    if (token.IsCancellationRequested)
                    {
                        _logger.Information("Updater cancellation requested, automatic update checking will now stop.");
                        return;
                    }

                    // Once releases are applied there is nothing left to poll for before a
                    // restart.
                    if (UpdatesApplied)
                    {
                        _logger.Information("Updater has applied updates, restart required. Automatic update checking will now stop.");
                        return;
                    }

                    // Waits for the check to finish, so the sleep interval starts after each check
                    // ends.
                    Check().Wait(token);
                    _logger.Information($"Updater sleeping, next check at {DateTime.Now.AddSeconds(_updaterSettingsService.UpdaterSettings.UpdateFrequency)}");
                    // Example: the default UpdateFrequency of 3600 seconds becomes 3,600,000 ms,
                    // one hour between checks.
                    Thread.Sleep(_updaterSettingsService.UpdaterSettings.UpdateFrequency * 1000);
                }
            }, token);
        }

        public async Task Check()
        {
            try
            {
                if (Checking)
                {
                    _logger.Information("Checking already in progress.");
                    return;
                }

                Checking = true;
                // Cleared before querying, so a failed check leaves zero pending updates and
                // updating stays disabled.
                NumberOfPendingUpdates = 0;

                using (var mgr = _factory.Create())
                {
                    _logger.Information("Checking for application updates.");
                    UpdateInfo updateInfo = await mgr.CheckForUpdate();
                    // Example: a count of 0 keeps CanUpdateObservable false, and a count of 3 can
                    // make it true.
                    NumberOfPendingUpdates = updateInfo.ReleasesToApply.Count;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error checking for application updates.");
            }
            finally
            {
                Checking = false;
            }
        }

        public async Task Update()
        {
            try
            {
                if (Updating)
                {
                    _logger.Warning("Updating already in progress.");
                    return;
                }

                Updating = true;

                using (var mgr = _factory.Create())
                {
                    _logger.Information("Applying application updates.");
                    // Queries the feed again rather than reusing Check's result, then downloads
                    // and applies exactly the releases found here.
                    UpdateInfo updateInfo = await mgr.CheckForUpdate();
                    await mgr.DownloadReleases(updateInfo.ReleasesToApply);
                    await mgr.ApplyReleases(updateInfo);
                    // Reached only after apply succeeds. It enables restart, disables further
                    // updates and ends the polling loop on its next pass.
                    UpdatesApplied = true;
                    _logger.Information("Application download and apply completed.");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error updating application.");
            }
            finally
            {
                // Cleared in every outcome, so after a failed update, updating becomes allowed
                // again while releases remain pending.
                Updating = false;
            }
        }

        public void Restart()
        {
            _logger.Information("Restarting application.");
            _factory.RestartApp();
        }
    }
}
