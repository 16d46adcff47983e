/*
 * Shows which operating modes each area is in, one row per area. The constructor subscribes to the
 * FIS-write stream once and ties that subscription to the base class's CompositeDisposable. Every
 * message finds or creates the row for its area, then copies all seven mode flags onto it.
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
    public class ModeStreamViewModel : ReactiveScreen
    {
        public ModeStreamViewModel(IStreamService<FisWriteEntity> fisWriteStreamService, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Mode Stream", logger, dialogService, desktopAlertService)
        {
            if (fisWriteStreamService == null)
            {
                throw new System.ArgumentNullException(nameof(fisWriteStreamService));
            }

            // StreamObservable is read once here, so later replacements by the service go unseen.
            fisWriteStreamService
               .StreamObservable
               .Subscribe(OnReceiveFisWrite)
               .DisposeWith(CompositeDisposable);
        }

        private void OnReceiveFisWrite(FisWriteEntity obj)
        {
            // Lookup is by exact AreaName. The first match wins, and a new area is appended at the
            // end.
            var item = Collection.FirstOrDefault(x => x.AreaName == obj.AreaName);
            if(item == null)
            {
                item = new ModeViewModel(obj.AreaName);
                Collection.Add(item);
            }
            // All flags are copied on every message, so a flag absent from the message state
            // becomes false again.
            item.Prod = obj.Prod;
            item.Grr = obj.Grr;
            item.Dry = obj.Dry;
            item.Master = obj.Master;
            item.NoMode = obj.NoMode;
            item.Manual = obj.Manual;
            item.SchedNonProd = obj.SchedNonProd;
        }

        public ObservableCollection<ModeViewModel> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }

        ObservableCollection<ModeViewModel> _collection = new ObservableCollection<ModeViewModel>();
    }
}
