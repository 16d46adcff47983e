/*
 * Shows force and position readings as one row per area. The constructor subscribes OnReceive to
 * the service's observable once. That subscription lives as long as the base class's
 * CompositeDisposable. A reading for an unseen area appends a row, and a later reading for that
 * area overwrites the row in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Stream.ViewModels
{
    public class ForcePositionStreamViewModel : ReactiveScreen
    {
        public ForcePositionStreamViewModel(IStreamService<ForcePositionEntity> streamService, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Force / Position Stream", logger, dialogService, desktopAlertService)
        {
            if (streamService == null)
            {
                throw new ArgumentNullException(nameof(streamService));
            }

            // The property is read only here, so if the service later replaces it, this
            // subscription does not follow.
            streamService
               .StreamObservable
               .Subscribe(OnReceive)
               .DisposeWith(CompositeDisposable);
        }
        protected void OnReceive(ForcePositionEntity obj)
        {
            // Rows are matched by exact AreaName. For example, two readings for "A1" leave one row
            // holding the second reading's values.
            var item = Collection.FirstOrDefault(x => x.AreaName == obj.AreaName);
            if (item == null)
            {
                item = new ForcePositionViewModel(obj.AreaName);
                Collection.Add(item);
            }
            // Each setter raises a change only when the value differs.
            item.SerialNumber = obj.SerialNumber;
            item.PartNumber = obj.PartNumber;
            item.ProgramNumber = obj.ProgramNumber;
            item.Force = obj.Force;
            item.Position = obj.Position;
        }
        public ObservableCollection<ForcePositionViewModel> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }

        ObservableCollection<ForcePositionViewModel> _collection = new ObservableCollection<ForcePositionViewModel>();
    }
}
