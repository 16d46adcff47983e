/*
 * Edits the settings of a PreviouslyStoredValueEntity in a property grid and, on save, registers
 * its characteristic name in the database. The constructor copies each entity field into a
 * notifying property, the grid edits those properties, and InitializeModel builds a fresh entity
 * from them, so a value survives a round trip only if it is handled in both places. Saving picks
 * the text or the numeric characteristic store from TagType alone.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class PreviouslyStoredValueViewModel : BaseViewModel<PreviouslyStoredValueEntity>
    {
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;
        private string _stdCharName;
        private bool _globalScopeTag;
        private string _baseTag;
        private string _tag;
        private TagType _tagType;

        public PreviouslyStoredValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            PreviouslyStoredValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Both data-access objects are checked here because Saving may use either one,
            // depending on TagType; a null fails at construction rather than at save time.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));
            // Assigning through the properties goes through RaiseAndSetIfChanged, which raises a
            // change notification only when the incoming value differs from the field's current
            // default.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
        }

        /// <summary>
        /// The grid edits this value through the given editor control, bound to that control's
        /// SelectedItem.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(Module.Polling.ControlLogix.UserControl.BothStdCharEditor), "SelectedItem")]
        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Tag", GroupName = "Output")]
        public string Tag
        {
            get => _tag;
            set => this.RaiseAndSetIfChanged(ref _tag, value);
        }

        [Display(Name = "Tag Type", GroupName = "Output")]
        public TagType TagType
        {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }

        protected override Task Saving(short? areaId = null)
        {
            // Only AsciiString goes to the text store, and every other tag type is saved as a
            // numeric characteristic; areaId plays no part here. Example: TagType AsciiString with
            // name Weight inserts a default TextStdChar named Weight.
            if (TagType == TagType.AsciiString)
            {
                var text = TextStdChar.Default(StdCharName);
                // The callback ignores whatever the insert hands back, and the task is returned
                // unawaited, so the caller sees its completion and any failure.
                return _textStdCharDataAccess.InsertAsync<object>(text, d => { }, false);
            }
            else
            {
                var stdChar = NumericStdChar.Default(StdCharName);
                return _numericStdCharDataAccess.InsertAsync<object>(stdChar, d => { }, false);
            }
        }

        /// <summary>
        /// Each property is copied back one for one, so a field added to the entity must be added
        /// here and in the constructor or it is lost.
        /// </summary>
        protected override PreviouslyStoredValueEntity InitializeModel() => new PreviouslyStoredValueEntity
        {
            StdCharName = StdCharName,
            GlobalScopeTag = GlobalScopeTag,
            BaseTag = BaseTag,
            Tag = Tag,
            TagType = TagType
        };
    }
}
