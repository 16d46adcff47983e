/*
 * Wraps a cycle-time record for editing: the constructor copies the entity's three keys, the part
 * number, description and sync-master flag from its PartType, and the cycle time into
 * change-notifying properties, then derives IsDirty from later changes. Only CycleTime is meant
 * for editing, since the other shown properties carry ReadOnly or Browsable(false). GetModel
 * writes back just the keys and the cycle time. Synchronize, IsSyncMaster and IsReadOnly serve
 * GroupedConfigurationViewModel, which copies an edited cycle time into the other rows of a
 * synchronized group and locks the rows that are not sync masters.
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
    public class CycleTimeViewModel : ReactiveObject, IModelWrapper<CycleTimeEntity>, ISynchronize
    {
        private short _areaId;
        private short _partTypeFamilyId;
        private short _partTypeId;
        private string _partNumber;
        private string _partTypeDesc;
        private double _cycleTime;
        private bool _isSyncMaster;
        private bool _isReadOnly;

        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        public CycleTimeViewModel(CycleTimeEntity cycleTime)
        {
            // A null entity is rejected up front, but a non-null entity with a null PartType still
            // fails below with a NullReferenceException.
            if (cycleTime == null)
            {
                throw new ArgumentNullException(nameof(cycleTime));
            }

            using (SuppressChangeNotifications())
            {
                AreaId = cycleTime.AreaId;
                PartTypeFamilyId = cycleTime.PartTypeFamilyId;
                PartTypeId = cycleTime.PartTypeId;
                PartNumber = cycleTime.PartType.PartNumber;
                PartTypeDesc = cycleTime.PartType.PartDesc;
                CycleTime = cycleTime.CycleTime;
                IsSyncMaster = cycleTime.PartType.IsSyncMaster;
            }

            // Skip(1) drops the IsDirty notification that ToProperty raises for the initial value,
            // so any later property change, the first edit included, latches IsDirty to true.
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

        [Display(Name = "Cycle Time")]
        public double CycleTime
        {
            get { return _cycleTime; }
            set { this.RaiseAndSetIfChanged(ref _cycleTime, value); }
        }

        /// <summary>
        /// Builds a fresh entity from the keys and CycleTime only; PartType is not assigned here,
        /// so part number, description and IsSyncMaster are not carried back.
        /// </summary>
        public CycleTimeEntity GetModel()
        {
            return new CycleTimeEntity
            {
                AreaId = AreaId,
                PartTypeFamilyId = PartTypeFamilyId,
                PartTypeId = PartTypeId,
                CycleTime = CycleTime
            };
        }

        /// <summary>
        /// Read by the grouping view model: a row with this set to false becomes read-only while
        /// its group is synchronized.
        /// </summary>
        [Browsable(false)]
        public bool IsSyncMaster
        {
            get { return _isSyncMaster; }
            set { this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }
        }

        /// <summary>
        /// Set from outside by the grouping view model; nothing in this class reads it, so it does
        /// not by itself block writes to CycleTime.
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
        /// Copies only CycleTime, and only from another CycleTimeViewModel; any other object or
        /// null is ignored. RaiseAndSetIfChanged raises a change only when the value differs, so a
        /// row that already holds the same cycle time stays clean, while one whose value changes
        /// becomes dirty for good.
        /// </summary>
        public void Synchronize(object obj)
        {
            var cycleTimeViewModel = obj as CycleTimeViewModel;
            if (cycleTimeViewModel != null)
            {
                CycleTime = cycleTimeViewModel.CycleTime;
            }
        }
    }
}
