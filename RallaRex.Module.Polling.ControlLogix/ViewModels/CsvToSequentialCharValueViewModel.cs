/*
 * Holds the editable settings of a step that takes a characteristic name and describes one output
 * tag: its base tag, tag, tag type and whether it has global scope. The constructor copies these
 * values from the supplied entity into properties that raise change notifications. InitializeModel
 * turns the current property values back into a new entity. Saving inserts a default
 * characteristic record named by StdCharName into one of two stores, chosen by TagType at the
 * moment of the call, so TagType decides which table receives the record.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

using AutomatedSolutions.Win.Comm.AB.Logix;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;

using RallaRex.View.Interfaces;

using ReactiveUI;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class CsvToSequentialCharValueViewModel : BaseViewModel<CsvToSequentialCharValueEntity> {
        /// <summary>
        /// The numeric and text characteristic stores. Each call to Saving uses exactly one of
        /// them, picked by TagType.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        private string _stdCharName;

        private bool _globalScopeTag;

        private string _baseTag;

        private string _tag;

        private TagType _tagType;

        public CsvToSequentialCharValueViewModel(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            CsvToSequentialCharValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier) {
            // Both stores are required when the view model is built, so a missing store fails here
            // instead of on the first save.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new System.ArgumentNullException(nameof(numericStdCharDataAccess));
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new System.ArgumentNullException(nameof(textStdCharDataAccess));
            // Values are assigned through the setters, so each one that differs from its field's
            // default raises a property change notification.
            StdCharName = entity.StdCharName;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
            GlobalScopeTag = entity.GlobalScopeTag;
        }

        /// <summary>
        /// Unlike the sibling value view models in this folder, this property has no Editor
        /// attribute, so no characteristic editor type is attached to it.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        public string StdCharName {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Tag", GroupName = "Output")]
        public string Tag {
            get => _tag;
            set => this.RaiseAndSetIfChanged(ref _tag, value);
        }

        [Display(Name = "Tag Type", GroupName = "Output")]
        public TagType TagType {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }

        protected override Task Saving(short? areaId = null) {
            // Only TagType.String routes to the text store. Every other tag type creates a numeric
            // characteristic: for example, a Real tag yields NumericStdChar.Default(StdCharName).
            if (TagType == TagType.String) {
                var obj = TextStdChar.Default(StdCharName);
                // The insert task is returned as is, so completion and faults surface to whoever
                // awaits Saving.
                return _textStdCharDataAccess.InsertAsync<object>(obj, d => {
                }, false);
            } else {
                var obj = NumericStdChar.Default(StdCharName);
                return _numericStdCharDataAccess.InsertAsync<object>(obj, d => {
                }, false);
            }
        }

        /// <summary>
        /// Builds a fresh entity from the current property values on each call, so the result
        /// reflects edits made since construction rather than the entity that was passed in.
        /// </summary>
        protected override CsvToSequentialCharValueEntity InitializeModel() {
            return new CsvToSequentialCharValueEntity {
                StdCharName = StdCharName,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType,
                GlobalScopeTag = GlobalScopeTag
            };
        }
    }
}
