/*
 * Edits a step that names a characteristic and the output tag it is written to: base tag, tag, tag
 * type and global scope. The constructor loads these from the given entity into change-notifying
 * properties, and InitializeModel packs the current values into a new entity. Saving inserts a
 * default characteristic named by StdCharName, into the text store when TagType is String and into
 * the numeric store otherwise. The name is edited through an editor covering both characteristic
 * kinds, matching the fact that either store may receive it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

using AutomatedSolutions.Win.Comm.AB.Logix;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;

using ReactiveUI;

using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class DivorceSecondaryDataValueViewModel : BaseViewModel<DivorceSecondaryDataValueEntity> {
        /// <summary>
        /// Both stores are held because the record kind depends on TagType, and TagType can change
        /// at any time before saving.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        private string _stdCharName;

        private bool _globalScopeTag;

        private string _baseTag;

        private string _tag;

        private TagType _tagType;

        public DivorceSecondaryDataValueViewModel(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            DivorceSecondaryDataValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier) {
            // Null stores are rejected at construction, so Saving never has to check them.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));

            // Assigning through the setters raises change notifications for every loaded value
            // that differs from the field default.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
        }

        /// <summary>
        /// The Editor attribute binds this property to BothStdCharEditor's SelectedItem, so the
        /// chosen name can come from either characteristic kind.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(BothStdCharEditor), nameof(BothStdCharEditor.SelectedItem))]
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
            // String tags produce a text characteristic. Every other TagType value produces a
            // numeric one, so a Real or DInt tag goes to the numeric store.
            if (TagType == TagType.String) {
                var obj = TextStdChar.Default(StdCharName);
                // The task from InsertAsync is returned directly, so its result and any exception
                // reach the caller of Saving.
                return _textStdCharDataAccess.InsertAsync<object>(obj, d => {
                }, false);
            } else {
                var obj = NumericStdChar.Default(StdCharName);
                return _numericStdCharDataAccess.InsertAsync<object>(obj, d => {
                }, false);
            }
        }

        /// <summary>
        /// Each call returns a new entity snapshot of the current properties. Later edits do not
        /// change an entity that was already returned.
        /// </summary>
        protected override DivorceSecondaryDataValueEntity InitializeModel() {
            return new DivorceSecondaryDataValueEntity {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType
            };
        }
    }
}
