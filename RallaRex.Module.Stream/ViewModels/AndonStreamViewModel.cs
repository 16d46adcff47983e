/*
 * Keeps one row per area for the andon call state arriving on a stream of FIS write records. Each
 * record is matched to an existing AndonViewModel by area name, or a new row is appended, and then
 * the row's five call flags are overwritten with the record's values. The stream subscription is
 * added to the base class's CompositeDisposable, so it ends when that is disposed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Stream.ViewModels
{
    public class AndonStreamViewModel : ReactiveScreen
    {
        private ObservableCollection<AndonViewModel> _collection;

        public AndonStreamViewModel(
            IStreamService<FisWriteEntity> fisWriteStreamService,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Andon Stream", logger, dialogService, desktopAlertService)
        {
            _collection = new ObservableCollection<AndonViewModel>();

            // The check runs before the subscription, so a missing stream fails at construction
            // with ArgumentNullException instead of a NullReferenceException on the next line.
            if (fisWriteStreamService == null) throw new ArgumentNullException(nameof(fisWriteStreamService));

            fisWriteStreamService.StreamObservable.Subscribe(OnReceiveFisWrite).DisposeWith(CompositeDisposable);
        }

        private void OnReceiveFisWrite(FisWriteEntity obj)
        {
            // The match is an exact, case-sensitive string comparison on area name. Because rows
            // are only added when no match exists, the collection holds at most one row per area.
            var model = Collection.FirstOrDefault(x => x.AreaName == obj.AreaName);

            if (model == null)
            {
                // A null or whitespace area name in the record makes the AndonViewModel
                // constructor throw inside this stream callback.
                model = new AndonViewModel(obj.AreaName);
                Collection.Add(model);
            }
            // Every flag is copied on each record. RaiseAndSetIfChanged notifies only for flags
            // whose value actually differs, so unchanged flags cause no UI refresh.
            model.MaintanenceCall = obj.MaintanenceCall;
            model.MaterialCall = obj.MaterialCall;
            model.SupervisorCall = obj.SupervisorCall;
            model.QualityCall = obj.QualityCall;
            model.EngineeringCall = obj.EngineeringCall;
        }

        public ObservableCollection<AndonViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
