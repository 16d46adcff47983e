/*
 * Fills six read-only collections of productivity figures, one each for in-cycle, blocked,
 * starved, interruption, FTQ and OEE. Each collection is fed by its own SourceCache keyed by
 * AreaDesc, through a pipeline that moves changes onto the dispatcher before binding them. The
 * constructor then adds 106 randomly generated entries to every cache, named "Area Description 0"
 * through "Area Description 105". Each metric draws from its own value range. Because the key is
 * the description, adding an entity with a description already in a cache replaces that entry
 * instead of adding another.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class ProductivityViewModel : ReactiveScreen
    {
        #region Fields
        /// <summary>
        /// This field and the five after it are assigned by Bind(out ...) in the constructor, not
        /// by the property setters, so that first assignment raises no change notification.
        /// </summary>
        private ReadOnlyObservableCollection<ProductivityEntity> _inCycleCollection;

        private ReadOnlyObservableCollection<ProductivityEntity> _blockedCollection;

        private ReadOnlyObservableCollection<ProductivityEntity> _starvedCollection;

        private ReadOnlyObservableCollection<ProductivityEntity> _interruptionCollection;

        private ReadOnlyObservableCollection<ProductivityEntity> _ftqCollection;

        private ReadOnlyObservableCollection<ProductivityEntity> _oeeCollection;
        #endregion

        #region Constructor
        public ProductivityViewModel(ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Productivity",
                logger,
                dialogService,
                desktopAlertService)
        {
            {
                // One Random instance supplies the values for all six metrics.
                var random = new Random();
                var inCycleSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                // Connect emits the cache's change sets, and ObserveOnDispatcher moves them onto
                // the dispatcher before Bind applies them to the read-only collection. DisposeMany
                // disposes items that are removed or replaced, if they implement IDisposable.
                // Subscribe starts the pipeline; without it the bound collection never receives
                // changes.
                inCycleSource.Connect()
                             .ObserveOnDispatcher()
                             .Bind(out _inCycleCollection)
                             .DisposeMany()
                             .Subscribe();

                // Same pipeline as the in-cycle cache, bound to the blocked collection.
                var blockedSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                blockedSource.Connect()
                             .ObserveOnDispatcher()
                             .Bind(out _blockedCollection)
                             .DisposeMany()
                             .Subscribe();

                var starvedSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                starvedSource.Connect()
                             .ObserveOnDispatcher()
                             .Bind(out _starvedCollection)
                             .DisposeMany()
                             .Subscribe();

                var interruptionsSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                interruptionsSource.Connect()
                                   .ObserveOnDispatcher()
                                   .Bind(out _interruptionCollection)
                                   .DisposeMany()
                                   .Subscribe();

                var ftqSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                ftqSource.Connect()
                         .ObserveOnDispatcher()
                         .Bind(out _ftqCollection)
                         .DisposeMany()
                         .Subscribe();

                var oeeSource = new SourceCache<ProductivityEntity, string>(s => s.AreaDesc);
                oeeSource.Connect()
                         .ObserveOnDispatcher()
                         .Bind(out _oeeCollection)
                         .DisposeMany()
                         .Subscribe();

                // Emits 106 values, 0 through 105. Each value produces one entity per metric, all
                // sharing that value's description.
                Observable.Range(0, 106)
                          .Subscribe(
                              x =>
                              { 
                                  // Random.Next excludes its upper bound, so in-cycle values fall
                                  // between 35 and 64.
                                  var entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(35, 65)
                                  };
                                  inCycleSource.AddOrUpdate(entity);
                                  // Blocked values fall between 0 and 14.
                                  entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(0, 15)
                                  };
                                  blockedSource.AddOrUpdate(entity);
                                  // Starved values also fall between 0 and 14.
                                  entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(0, 15)
                                  };
                                  starvedSource.AddOrUpdate(entity);
                                  // Interruption values fall between 0 and 11.
                                  entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(0, 12)
                                  };
                                  interruptionsSource.AddOrUpdate(entity);
                                  // FTQ values fall between 90 and 99, and OEE below uses the same
                                  // range.
                                  entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(90, 100)
                                  };
                                  ftqSource.AddOrUpdate(entity);
                                  entity = new ProductivityEntity
                                  {
                                      AreaDesc = $"Area Description {x}",
                                      Aggregate = random.Next(90, 100)
                                  };
                                  oeeSource.AddOrUpdate(entity);
                              });
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setting this property replaces the field, so the property then returns the new
        /// collection. The constructor's binding keeps updating the collection it was bound to.
        /// </summary>
        public ReadOnlyObservableCollection<ProductivityEntity> InCycleCollection
        {
            get => _inCycleCollection;
            set => this.RaiseAndSetIfChanged(ref _inCycleCollection, value);
        }

        public ReadOnlyObservableCollection<ProductivityEntity> BlockedCollection
        {
            get => _blockedCollection;
            set => this.RaiseAndSetIfChanged(ref _blockedCollection, value);
        }

        public ReadOnlyObservableCollection<ProductivityEntity> StarvedCollection
        {
            get => _starvedCollection;
            set => this.RaiseAndSetIfChanged(ref _starvedCollection, value);
        }

        public ReadOnlyObservableCollection<ProductivityEntity> InterruptionCollection
        {
            get => _interruptionCollection;
            set => this.RaiseAndSetIfChanged(ref _interruptionCollection, value);
        }

        public ReadOnlyObservableCollection<ProductivityEntity> FtqCollection
        {
            get => _ftqCollection;
            set => this.RaiseAndSetIfChanged(ref _ftqCollection, value);
        }

        public ReadOnlyObservableCollection<ProductivityEntity> OeeCollection
        {
            get => _oeeCollection;
            set => this.RaiseAndSetIfChanged(ref _oeeCollection, value);
        }
        #endregion
    }
}
