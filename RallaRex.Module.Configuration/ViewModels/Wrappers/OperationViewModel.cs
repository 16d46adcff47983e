/*
 * Edits one operation and the areas under it. Areas are held in a DynamicData SourceCache keyed by
 * AreaId and bound into Children, while two filtered views, kept current by AutoRefresh, collect
 * the areas with validation errors and those with unsaved edits. ErrorsObservable and
 * DirtyObservable turn those views into booleans. AddCommand appends a new area under a negative
 * temporary id, and GetModel returns the operation's own fields without its areas.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class OperationViewModel : ValidatingReactiveObject, IModelWrapper<Operation>
    {
        private readonly SourceCache<AreaViewModel, short> _cache;
        private short _operationId;
        private string _operationName;
        private string _operationDesc;
        private short _seqOrder;
        private ReadOnlyObservableCollection<AreaViewModel> _children;
        private ReadOnlyObservableCollection<AreaViewModel> _errorsCollection;
        private ReadOnlyObservableCollection<AreaViewModel> _dirtyCollection;

        /// <summary>
        /// Every constructor chains here first, because _cache and the pipelines must exist before
        /// any area is added.
        /// </summary>
        public OperationViewModel()
        {
            AddCommand = ReactiveCommand.Create(Add);

            // Keyed by AreaId, so adding an area whose id is already present replaces the existing
            // entry instead of adding a duplicate; each unsaved area has an id of its own (-1, -2, ...).
            _cache = new SourceCache<AreaViewModel, short>(x => x.AreaId).DisposeWith(CompositeDisposable);
            // Each pipeline below subscribes to Connect separately and first receives the cache's
            // current contents, then later changes.
            var cacheObservable = _cache.Connect();

            // DisposeMany disposes an AreaViewModel when it leaves the cache or when this
            // subscription ends.
            cacheObservable.Bind(out _children).DisposeMany().Subscribe().DisposeWith(CompositeDisposable);

            // The observable is cold: nothing is bound into ErrorsCollection until something
            // subscribes. The Return value is computed here, while the cache is still empty, so it
            // is false.
            ErrorsObservable = cacheObservable
                .AutoRefresh(x => x.HasErrors)
                .Filter(x => x.HasErrors)
                .Bind(out _errorsCollection)
                .Select(x => _errorsCollection.Any())
                .Merge(Observable.Return(_errorsCollection.Any()));

            DirtyObservable = cacheObservable
                .AutoRefresh(x=>x.IsDirty)
                .Filter(x=>x.IsDirty)
                .Bind(out _dirtyCollection)
                .Select(x=>_dirtyCollection.Any())
                .Merge(Observable.Return(_dirtyCollection.Any()));
        }

        public OperationViewModel(short seqOrder) : this()
        {
            SeqOrder = seqOrder;
        }

        public OperationViewModel(short operationId, string operationName, string operationDesc, short seqOrder,
            System.Collections.Generic.IEnumerable<Area> children)
            : this()
        {
            using (SuppressChangeNotifications())
            {
                OperationId = operationId;
                OperationName = operationName;
                OperationDesc = operationDesc;
                SeqOrder = seqOrder;
            }

            // children must not be null, as Select would throw; areas sharing an AreaId collapse
            // to the last one.
            _cache.AddOrUpdate(children.Select(x => new AreaViewModel(x)));
        }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        private void Add()
        {
            // The temporary id is one below the lowest negative key: with keys 5, -1 and -3 it is
            // -4; with no negative keys DefaultIfEmpty supplies 0, giving -1.
            var vm = new AreaViewModel(OperationId) { AreaId = (short)(_cache.Keys.Where(x => x < 0).DefaultIfEmpty().Min() - 1) };
            // Validating before the add lets the errors view pick up the new area's HasErrors as
            // soon as it enters the cache.
            vm.ValidateProperties();
            _cache.AddOrUpdate(vm);
        }


        [Display(Name = "Operation Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short OperationId
        {
            get { return _operationId; }
            set { this.RaiseAndSetIfChanged(ref _operationId, value); }
        }

        /// <summary>
        /// With AllowEmptyStrings false, a null, empty or whitespace-only name fails the Required
        /// check.
        /// </summary>
        [Display(Name = "Operation Name")]
        [Required(AllowEmptyStrings = false)]
        public string OperationName
        {
            get { return _operationName; }
            set { this.RaiseAndSetIfChanged(ref _operationName, value); }
        }

        [Display(Name = "Operation Description")]
        [Required(AllowEmptyStrings = false)]
        public string OperationDesc
        {
            get { return _operationDesc; }
            set { this.RaiseAndSetIfChanged(ref _operationDesc, value); }
        }

        [Display(Name = "Sequence Order")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short SeqOrder
        {
            get { return _seqOrder; }
            set { this.RaiseAndSetIfChanged(ref _seqOrder, value); }
        }
        

        [Browsable(false)]
        public ReadOnlyObservableCollection<AreaViewModel> Children
        {
            get { return _children; }
            set { this.RaiseAndSetIfChanged(ref _children, value); }              
        }

        [Browsable(false)]
        public ReadOnlyObservableCollection<AreaViewModel> ErrorsCollection
        {
            get { return _errorsCollection; }
            set { this.RaiseAndSetIfChanged(ref _errorsCollection, value); }              
        }

        [Browsable(false)]
        public ReadOnlyObservableCollection<AreaViewModel> DirtyCollection
        {
            get { return _dirtyCollection; }
            set { this.RaiseAndSetIfChanged(ref _dirtyCollection, value); }              
        }

        public IObservable<bool> ErrorsObservable { get; }

        public IObservable<bool> DirtyObservable { get; }

        /// <summary>
        /// LastTimestamp is the local time of this call, not of the last edit, so two calls give
        /// different models.
        /// </summary>
        public Operation GetModel()
        {
            return new Operation
            {
                OperationId = OperationId,
                OperationName = OperationName,
                OperationDesc = OperationDesc,
                SeqOrder = SeqOrder,
                LastTimestamp = DateTime.Now
            };
        }

        /// <summary>
        /// Returns null while OperationDesc is unset.
        /// </summary>
        public override string ToString()
        {
            return OperationDesc;
        }
    }
}
