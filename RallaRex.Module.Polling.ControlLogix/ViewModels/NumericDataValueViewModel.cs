/*
 * Edits one numeric data value: a characteristic name, chosen through a custom editor, and the
 * output tag it goes to (global scope flag, base tag, tag and type). The constructor requires a
 * NumericStdChar data access object and copies the entity's five settings into change-notifying
 * properties, and InitializeModel copies them back into a new entity. Saving inserts a default
 * NumericStdChar record named after the chosen characteristic and returns the task of that insert.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Telerik.Windows.Controls.Data.PropertyGrid;
using AbTagType = AutomatedSolutions.Win.Comm.AB.Logix.TagType;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class NumericDataValueViewModel : BaseViewModel<NumericDataValueEntity>
    {
        /// <summary>
        /// Used by Saving to insert the characteristic record.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;

        public NumericDataValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            NumericDataValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // A missing data access object fails here with ArgumentNullException instead of later,
            // when Saving runs.
            _numericStdCharDataAccess = numericStdCharDataAccess ??
                                        throw new ArgumentNullException(nameof(numericStdCharDataAccess));

            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
        }

        /// <summary>
        /// The Editor attribute uses NumericStdCharEditor for this property and binds the property
        /// to the editor's SelectedItem.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(UserControl.NumericStdCharEditor), "SelectedItem")]
        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }
        private string _stdCharName;

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }
        private bool _globalScopeTag;

        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }
        private string _baseTag;

        [Display(Name = "Tag", GroupName = "Output")]
        public string Tag
        {
            get => _tag;
            set => this.RaiseAndSetIfChanged(ref _tag, value);
        }
        private string _tag;

        [Display(Name = "Tag Type", GroupName = "Output")]
        public AbTagType TagType
        {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }
        private AbTagType _tagType;

        /// <summary>
        /// Builds the record with NumericStdChar.Default from the current StdCharName, and the
        /// callback given to InsertAsync does nothing. The task is returned without being awaited,
        /// so any error inside the insert reaches whoever awaits Saving.
        /// </summary>
        protected override Task Saving(short? areaId = null)
        {
            var model = NumericStdChar.Default(StdCharName);
            return _numericStdCharDataAccess.InsertAsync<object>(model, _ => { }, false);
        }

        /// <summary>
        /// Creates a new entity from the five current values, and the constructor's entity is not
        /// modified here.
        /// </summary>
        protected override NumericDataValueEntity InitializeModel()
        {
            return new NumericDataValueEntity
            {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType
            };
        }
    }
}
