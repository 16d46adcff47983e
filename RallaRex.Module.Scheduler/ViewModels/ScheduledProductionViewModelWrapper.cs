/*
 * Wraps single group and area records so the view can switch scheduled production on or off for
 * each one. Both wrappers write the choice through stored procedures on the database service. The
 * group wrapper runs a reload callback after each save. The area wrapper keeps its own flag and
 * enables only the command that would change it.
 */
using System;
using System.Data;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Scheduler.ViewModels
{
    public class GroupProductionViewModelWrapper
    {
        private readonly IDbService _databaseService;

        public GroupProductionViewModelWrapper(IDbService databaseService, Func<Task> action, Database.Interfaces.Model.Group group)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            SaveCommand = ReactiveCommand.CreateFromTask<bool>(Save);

            // Each value the command emits after a successful save starts the reload callback.
            // Concat waits for each reload to finish before starting the next, so rapid saves
            // reload in order and never overlap. A failing save emits no value, so no reload
            // follows it.
            SaveCommand
                .Select(x => Observable.FromAsync(async () => { await action(); }))
                .Concat()
                .Subscribe();

            // Only the id and description are copied; this wrapper holds no scheduled state for
            // the group.
            GroupId = group.GroupId;
            GroupDesc = group.GroupDesc;
        }

        public ReactiveCommand<bool, Unit> SaveCommand { get; }
        private async Task Save(bool isScheduledProduction)
        {
            await _databaseService.ExecuteAsync("Schedule.InsertGroupScheduledProduction",
                new { GroupId, IsScheduledProduction = isScheduledProduction }, commandType: CommandType.StoredProcedure);
        }

        public short GroupId { get; set; }

        public string GroupDesc { get; set; }
    }

    public class ScheduledProductionViewModelWrapper : ReactiveObject
    {
        private readonly IDbService _databaseService;

        private bool _isScheduledProduction;

        public ScheduledProductionViewModelWrapper(IDbService databaseService, Database.Interfaces.Model.ScheduledProduction production)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

            // Start is enabled only while the area is not scheduled and Stop only while it is, so
            // each command can be used in just one state.
            StartCommand = ReactiveCommand.CreateFromTask(Start, this.WhenAnyValue(x => x.IsScheduledProduction).Select(x => !x));
            StopCommand = ReactiveCommand.CreateFromTask(Stop, this.WhenAnyValue(x => x.IsScheduledProduction).Select(x => x));

            AreaId = production.AreaId;
            AreaDesc = production.AreaDesc;
            IsScheduledProduction= production.IsScheduledProduction;
        }

        private async Task Save(bool isScheduledProduction)
        {
            // The anonymous object supplies AreaId and the requested flag as the stored
            // procedure's parameters.
            await _databaseService.ExecuteAsync("Schedule.InsertAreaScheduledProduction", new { AreaId, IsScheduledProduction = isScheduledProduction }, commandType: CommandType.StoredProcedure);
        }

       
        public ReactiveCommand<Unit, Unit> StopCommand { get; set; }
        private async Task Stop()
        {
            // The flag changes only after the database call completes; if that call throws, the
            // flag and both commands' enabled states stay as they were.
            await Save(false);
            IsScheduledProduction = false;
        }
        public ReactiveCommand<Unit, Unit> StartCommand { get; }
        private async Task Start()
        {
            await Save(true);
            IsScheduledProduction = true;
        }


        public short AreaId { get; set; }

        public string AreaDesc { get; set; }

        public bool IsScheduledProduction
        {
            get => _isScheduledProduction;
            set => this.RaiseAndSetIfChanged(ref _isScheduledProduction, value);
        }
    }
}
