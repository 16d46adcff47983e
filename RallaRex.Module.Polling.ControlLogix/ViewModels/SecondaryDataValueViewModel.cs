/*
 * Edits a step that names a text characteristic and the output tag it is written to: base tag,
 * tag, tag type and global scope. The constructor copies the entity's values into change-notifying
 * properties, and InitializeModel builds a new entity from them. Saving always inserts a default
 * text characteristic named by StdCharName, whatever TagType holds, so only the text store is
 * needed.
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
    public class SecondaryDataValueViewModel : BaseViewModel<SecondaryDataValueEntity> {
        /// <summary>
        /// Only the text store is injected, because Saving never creates a numeric record.
        /// </summary>
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        private string _stdCharName;

        private bool _globalScopeTag;

        private string _baseTag;

        private string _tag;

        private TagType _tagType;

        public SecondaryDataValueViewModel(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            SecondaryDataValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier) {
            // A null store is rejected at construction rather than at the first save.
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));
            // Values go through the setters, so each one that differs from the default raises a
            // change notification.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
        }

        /// <summary>
        /// The name is picked through TextStdCharEditor, which fits Saving always creating a text
        /// characteristic.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(TextStdCharEditor), nameof(TextStdCharEditor.SelectedItem))]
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

        /// <summary>
        /// TagType is not consulted: a Real tag still produces TextStdChar.Default(StdCharName).
        /// The insert task is returned for the caller to await.
        /// </summary>
        protected override Task Saving(short? areaId = null) {
            var obj = TextStdChar.Default(StdCharName);
            return _textStdCharDataAccess.InsertAsync<object>(obj, d => {
            }, false);
        }

        /// <summary>
        /// A new entity built from the current property values on each call.
        /// </summary>
        protected override SecondaryDataValueEntity InitializeModel() {
            return new SecondaryDataValueEntity {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType
            };
        }
    }
}
