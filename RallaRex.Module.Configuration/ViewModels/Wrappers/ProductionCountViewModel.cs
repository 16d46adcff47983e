/*
 * Wraps a production-count record for editing: the constructor copies the entity's keys, the part
 * number, description and sync-master flag from its PartType, and its three flags into
 * change-notifying properties, then derives IsDirty from later changes. The reject-paypoint,
 * good-paypoint and bottleneck flags are the editable values, and GetModel writes them back with
 * the keys. Synchronize, IsSyncMaster and IsReadOnly let GroupedConfigurationViewModel copy flag
 * edits from one row into the other rows of a synchronized group and lock the rows that are not
 * sync masters.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class ProductionCountViewModel : ReactiveObject, IModelWrapper<ProductionCount>, ISynchronize
    {
        private short _areaId;
        private short _partTypeFamilyId;
        private short _partTypeId;
        private string _partNumber;
        private string _partTypeDesc;
        private bool _isRejectPaypoint;
        private bool _isGoodPaypoint;
        private bool _isBottleneck;
        private bool _isSyncMaster;
        private bool _isReadOnly;

        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        public ProductionCountViewModel(ProductionCount productionCount)
        {
            // A null entity is rejected here; a null PartType on a non-null entity throws a
            // NullReferenceException when the part fields are read below.
            if (productionCount == null)
            {
                throw new ArgumentNullException(nameof(productionCount));
            }

            // The initial copy runs with change notifications suppressed, so loading raises no
            // property-change events.
            using (SuppressChangeNotifications())
            {
                AreaId = productionCount.AreaId;
                PartTypeFamilyId = productionCount.PartTypeFamilyId;
                PartTypeId = productionCount.PartTypeId;
                PartNumber = productionCount.PartType.PartNumber;
                PartTypeDesc = productionCount.PartType.PartDesc;
                IsRejectPaypoint = productionCount.IsRejectPaypoint;
                IsGoodPaypoint = productionCount.IsGoodPaypoint;
                IsBottleneck = productionCount.IsBottleneck;
                IsSyncMaster = productionCount.PartType.IsSyncMaster;
            }

            // Skip(1) drops the IsDirty notification that ToProperty raises for the initial value;
            // from the first edit on, IsDirty is true and it never goes back to false.
            Changed.Skip(1).Select(x => true).ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper);
        }

        [Display(Name = "Area Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short AreaId
        {
            get { return _areaId; }
            set { this.RaiseAndSetIfChanged(ref _areaId, value); }
        }

        [Display(Name = "Part Type Family Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short PartTypeFamilyId
        {
            get { return _partTypeFamilyId; }
            set { this.RaiseAndSetIfChanged(ref _partTypeFamilyId, value); }
        }

        [Display(Name = "Part Type Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short PartTypeId
        {
            get { return _partTypeId; }
            set { this.RaiseAndSetIfChanged(ref _partTypeId, value); }
        }

        [Display(Name = "Part Number")]
        [ReadOnly(true)]
        public string PartNumber
        {
            get { return _partNumber; }
            set { this.RaiseAndSetIfChanged(ref _partNumber, value); }
        }

        [Display(Name = "Part Description")]
        [ReadOnly(true)]
        public string PartTypeDesc
        {
            get { return _partTypeDesc; }
            set { this.RaiseAndSetIfChanged(ref _partTypeDesc, value); }
        }

        /// <summary>
        /// The three flags are set independently; nothing in this class makes IsRejectPaypoint and
        /// IsGoodPaypoint exclude each other.
        /// </summary>
        [Display(Name = "Reject Paypoint")]
        public bool IsRejectPaypoint
        {
            get { return _isRejectPaypoint; }
            set { this.RaiseAndSetIfChanged(ref _isRejectPaypoint, value); }
        }

        [Display(Name = "Good Paypoint")]
        public bool IsGoodPaypoint
        {
            get { return _isGoodPaypoint; }
            set { this.RaiseAndSetIfChanged(ref _isGoodPaypoint, value); }
        }

        [Display(Name = "Bottleneck")]
        public bool IsBottleneck
        {
            get { return _isBottleneck; }
            set { this.RaiseAndSetIfChanged(ref _isBottleneck, value); }
        }

        /// <summary>
        /// Carries the keys and all three flags; PartType is not assigned, so part number,
        /// description and IsSyncMaster are not written back.
        /// </summary>
        public ProductionCount GetModel()
        {
            return new ProductionCount
            {
                AreaId = AreaId,
                PartTypeFamilyId = PartTypeFamilyId,
                PartTypeId = PartTypeId,
                IsRejectPaypoint = IsRejectPaypoint,
                IsGoodPaypoint = IsGoodPaypoint,
                IsBottleneck = IsBottleneck
            };
        }

        /// <summary>
        /// Read by the grouping view model: rows where this is false become read-only while their
        /// group is synchronized.
        /// </summary>
        [Browsable(false)]
        public bool IsSyncMaster
        {
            get { return _isSyncMaster; }
            set { this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }
        }

        /// <summary>
        /// Only stored and raised here; this class does not consult it before accepting flag
        /// changes.
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { this.RaiseAndSetIfChanged(ref _isReadOnly, value); }
        }

        [Browsable(false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        /// <summary>
        /// Copies the three flags, in order, from another ProductionCountViewModel and ignores null
        /// or any other type. Each setter raises only on a real change: syncing from a row with
        /// (true, false, false) into one with (false, false, false) changes just IsRejectPaypoint,
        /// which is enough to make this row dirty.
        /// </summary>
        public void Synchronize(object obj)
        {
            var productionCountViewModel = obj as ProductionCountViewModel;
            if (productionCountViewModel != null)
            {
                IsRejectPaypoint = productionCountViewModel.IsRejectPaypoint;
                IsGoodPaypoint = productionCountViewModel.IsGoodPaypoint;
                IsBottleneck = productionCountViewModel.IsBottleneck;
            }
        }
    }
}
