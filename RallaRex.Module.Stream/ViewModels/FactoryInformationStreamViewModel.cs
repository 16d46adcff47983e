/*
 * Keeps one row per area for the machine status arriving on a stream of FIS write records. Each
 * record is matched to an existing FactoryInformationViewModel by area name, or a new row is
 * appended. The row's part-present, fault, cycle, transfer, blocked/starved, end-of-cycle and
 * accept/reject values are then overwritten. The subscription is disposed with the base class's
 * CompositeDisposable.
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
    public class FactoryInformationStreamViewModel : ReactiveScreen
    {
        private ObservableCollection<FactoryInformationViewModel> _collection;

        public FactoryInformationStreamViewModel(
            IStreamService<FisWriteEntity> fisWriteStreamService,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Factory Stream", logger, dialogService, desktopAlertService)
        {
            _collection = new ObservableCollection<FactoryInformationViewModel>();

            // The check comes before the subscription, so a null stream fails here with
            // ArgumentNullException.
            if (fisWriteStreamService == null) throw new ArgumentNullException(nameof(fisWriteStreamService));

            fisWriteStreamService.StreamObservable.Subscribe(OnReceiveFisWrite).DisposeWith(CompositeDisposable);
        }

        private void OnReceiveFisWrite(FisWriteEntity obj)
        {
            // An exact, case-sensitive area-name match keeps at most one row per area, because
            // rows are only added when no match exists.
            var model = Collection.FirstOrDefault(x => x.AreaName == obj.AreaName);

            if (model == null)
            {
                // A null or whitespace area name in the record makes this constructor throw inside
                // the stream callback.
                model = new FactoryInformationViewModel(obj.AreaName);
                Collection.Add(model);
            }

            // All ten values are copied on every record. Only the ones that differ raise
            // PropertyChanged, so a record that repeats the current state causes no UI refresh.
            model.PartPresent = obj.PartPresent;
            model.Faulted = obj.Faulted;
            model.FaultCode = obj.FaultCode;
            model.InCycle = obj.InCycle;
            model.Blocked = obj.Blocked;
            model.Starved = obj.Starved;
            model.InTransfer = obj.InTransfer;
            model.EndOfCycle = obj.EndOfCycle;
            model.Accept = obj.Accept;
            model.Reject = obj.Reject;
        }

        public ObservableCollection<FactoryInformationViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
