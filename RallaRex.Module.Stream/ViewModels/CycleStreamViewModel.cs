/*
 * Keeps one row per area for the latest cycle result from a stream of FIS write records. Each
 * record is matched to an existing CycleViewModel by area name, or a new row is appended, and then
 * serial number, part number, accept/reject, reject code and end-of-cycle are overwritten. The
 * subscription is disposed with the base class's CompositeDisposable.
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
    public class CycleStreamViewModel : ReactiveScreen
    {
        private ObservableCollection<CycleViewModel> _collection;

        public CycleStreamViewModel(
            IStreamService<FisWriteEntity> fisWriteStreamService,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Cycle Stream", logger, dialogService, desktopAlertService)
        {
            _collection = new ObservableCollection<CycleViewModel>();

            // The check comes before the subscription, so a null stream fails here rather than
            // with a NullReferenceException.
            if (fisWriteStreamService == null) throw new ArgumentNullException(nameof(fisWriteStreamService));

            fisWriteStreamService.StreamObservable.Subscribe(OnReceiveFisWrite).DisposeWith(CompositeDisposable);
        }

        private void OnReceiveFisWrite(FisWriteEntity obj)
        {
            // The exact area-name match keeps at most one row per area, because new rows are only
            // added when no match exists.
            var model = Collection.FirstOrDefault(x => x.AreaName == obj.AreaName);

            if (model == null)
            {
                model = new CycleViewModel(obj.AreaName);
                Collection.Add(model);
            }

            // Each property raises its own notification, so a bound view is updated field by field
            // rather than once per record.
            model.SerialNumber = obj.SerialNumber;
            model.PartNumber = obj.PartNumber;
            model.Accept = obj.Accept;
            model.Reject = obj.Reject;
            model.RejectCode = obj.RejectCode;
            model.EndOfCycle = obj.EndOfCycle;
        }

        public ObservableCollection<CycleViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
