/*
 * Edits one high/low limit data value through a property grid. The constructor copies each field
 * of a HighLowLimitDataValueEntity into a reactive property, the user edits those properties, and
 * InitializeModel copies them back into a new entity. Each tag address is a string paired with its
 * own TagType, and every property sits in the grid's "Input" group. Saving inserts a default
 * numeric characteristic named by StdCharName through the injected data access. Saving and
 * InitializeModel override BaseViewModel members, so the base class decides when they run.
 */
using System;
using System.Threading.Tasks;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.View.Interfaces;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.Interfaces;
using Telerik.Windows.Controls.Data.PropertyGrid;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class HighLowLimitDataValueViewModel : BaseViewModel<HighLowLimitDataValueEntity>
    {
        /// <summary>
        /// Store for numeric characteristics. It is set once in the constructor and used only by
        /// Saving to insert the characteristic named by StdCharName.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private string _stdCharName;
        /// <summary>
        /// The Editor attribute makes the property grid show a NumericStdCharEditor for this value
        /// and bind it through the editor's SelectedItem property. The Display Name is the row
        /// label, and GroupName "Input" places it with every other property here.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        public string StdCharName
        {
            get => _stdCharName;
            // RaiseAndSetIfChanged stores the value and raises PropertyChanged only when it
            // differs from the current one, so assigning the same name twice notifies once. Every
            // property below follows this pattern.
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        private bool _globalScopeTag;
        /// <summary>
        /// The only flag in the Input group. It travels to and from the entity like the tag strings
        /// but has no paired TagType.
        /// </summary>
        [Display(Name = "Global Scope Tag", GroupName = "Input")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        private string _baseTag;
        [Display(Name = "Base Tag", GroupName = "Input")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        private string _acceptTag;
        [Display(Name = "Accept Status Tag", GroupName = "Input")]
        public string AcceptTag
        {
            get => _acceptTag;
            set => this.RaiseAndSetIfChanged(ref _acceptTag, value);
        }

        private TagType _acceptTagType;
        [Display(Name = "Accept Status Tag Type", GroupName = "Input")]
        public TagType AcceptTagType
        {
            get => _acceptTagType;
            set => this.RaiseAndSetIfChanged(ref _acceptTagType, value);
        }

        private string _rejectTag;
        [Display(Name = "Reject Status Tag", GroupName = "Input")]
        public string RejectTag
        {
            get => _rejectTag;
            set => this.RaiseAndSetIfChanged(ref _rejectTag, value);
        }

        private TagType _rejectTagType;
        [Display(Name = "Reject Status Tag Type", GroupName = "Input")]
        public TagType RejectTagType
        {
            get => _rejectTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectTagType, value);
        }

        private string _cycleCountTag;
        [Display(Name = "Cycle Count Tag", GroupName = "Input")]
        public string CycleCountTag
        {
            get => _cycleCountTag;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTag, value);
        }

        private TagType _cycleCountTagType;
        [Display(Name = "Cycle Count Tag Type", GroupName = "Input")]
        public TagType CycleCountTagType
        {
            get => _cycleCountTagType;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTagType, value);
        }

        private string _highLimitTag;
        [Display(Name = "High Limit Tag", GroupName = "Input")]
        public string HighLimitTag
        {
            get => _highLimitTag;
            set => this.RaiseAndSetIfChanged(ref _highLimitTag, value);
        }

        private TagType _highLimitTagType;
        [Display(Name = "High Limit Tag Type", GroupName = "Input")]
        public TagType HighLimitTagType
        {
            get => _highLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _highLimitTagType, value);
        }

        private string _lowLimitTag;
        [Display(Name = "Low Limit Tag", GroupName = "Input")]
        public string LowLimitTag
        {
            get => _lowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _lowLimitTag, value);
        }

        private TagType _lowLimitTagType;
        [Display(Name = "Low Limit Tag Type", GroupName = "Input")]
        public TagType LowLimitTagType
        {
            get => _lowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _lowLimitTagType, value);
        }

        private string _resultTag;
        [Display(Name = "Result Tag", GroupName = "Input")]
        public string ResultTag
        {
            get => _resultTag;
            set => this.RaiseAndSetIfChanged(ref _resultTag, value);
        }

        private TagType _resultTagType;
        [Display(Name = "Result Tag Type", GroupName = "Input")]
        public TagType ResultTagType
        {
            get => _resultTagType;
            set => this.RaiseAndSetIfChanged(ref _resultTagType, value);
        }

        public HighLowLimitDataValueViewModel(ICopyPasteService copyPasteService, IPollingViewService workflowService, 
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess, HighLowLimitDataValueEntity entity, bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // The check runs after the base constructor but before any property is copied, so a
            // null store throws ArgumentNullException with no values set.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));

            // Values go through the setters rather than into the backing fields, so each
            // assignment that changes a value raises PropertyChanged while the object is still
            // being built.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            AcceptTag = entity.AcceptTag;
            AcceptTagType = entity.AcceptTagType;
            RejectTag = entity.RejectTag;
            RejectTagType = entity.RejectTagType;
            CycleCountTag = entity.CycleCountTag;
            CycleCountTagType = entity.CycleCountTagType;
            HighLimitTag = entity.HighLimitTag;
            HighLimitTagType = entity.HighLimitTagType;
            LowLimitTag = entity.LowLimitTag;
            LowLimitTagType = entity.LowLimitTagType;
            ResultTag = entity.ResultTag;
            ResultTagType = entity.ResultTagType;
        }

        protected override Task Saving(short? areaId = null)
        {
            // The characteristic is built from StdCharName alone, and NumericStdChar.Default
            // supplies the rest, so the tag settings never affect what is inserted.
            var stdChar = NumericStdChar.Default(StdCharName);
            // The task is returned rather than awaited, so the caller awaits the insert and
            // receives any exception it raises. The empty callback discards whatever InsertAsync
            // passes to it.
            return _numericStdCharDataAccess.InsertAsync<object>(stdChar, o => { }, false);
        }

        protected override HighLowLimitDataValueEntity InitializeModel()
        {
            // Builds a fresh entity on each call instead of updating the one given to the
            // constructor, copying all fifteen properties. A property added to this class must
            // also be added here and in the constructor, or its value is lost on one side of the
            // round trip.
            return new HighLowLimitDataValueEntity
            {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                AcceptTag = AcceptTag,
                AcceptTagType = AcceptTagType,
                RejectTag = RejectTag,
                RejectTagType = RejectTagType,
                CycleCountTag = CycleCountTag,
                CycleCountTagType = CycleCountTagType,
                HighLimitTag = HighLimitTag,
                HighLimitTagType = HighLimitTagType,
                LowLimitTag = LowLimitTag,
                LowLimitTagType = LowLimitTagType,
                ResultTag = ResultTag,
                ResultTagType = ResultTagType
            };
        }
    }
}
