/*
 * Edits and saves a defining value step. The constructor copies five values from a
 * DefiningValueEntity into change-notifying properties: characteristic name, global-scope flag,
 * base tag, tag and tag type. The property grid lays these out by their Display attributes, and
 * InitializeModel copies them back into a fresh entity. Saving builds a default characteristic
 * named by StdCharName and marks it as defining. It then inserts the characteristic through the
 * numeric or the text data access, chosen by TagType.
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
    public class DefiningValueViewModel : BaseViewModel<DefiningValueEntity> {
        /// <summary>
        /// Both stores are injected and both are required, because Saving writes to exactly one of
        /// them, picked by TagType at save time.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        private string _stdCharName;
        private bool _globalScopeTag;
        private string _baseTag;
        private string _tag;
        private TagType _tagType;

        public DefiningValueViewModel(ICopyPasteService copyPasteService,
                                      IPollingViewService workflowService,
                                      ISimpleSaveDataAccess<NumericStdChar>
                                          numericStdCharDataAccess,
                                      ISimpleSaveDataAccess<TextStdChar>
                                          textStdCharDataAccess,
                                      DefiningValueEntity entity,
                                      bool generateNewIdentifier) : base(entity,
            copyPasteService,
            workflowService,
            generateNewIdentifier) {
            // Both data accesses are null-checked here, so a missing dependency fails at
            // construction rather than at the first save. Entity, in contrast, is dereferenced
            // below without a check.
            _numericStdCharDataAccess = numericStdCharDataAccess ??
                                        throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _textStdCharDataAccess = textStdCharDataAccess ??
                                     throw new ArgumentNullException(nameof(textStdCharDataAccess));

            // Assigning through the property setters rather than the fields runs
            // RaiseAndSetIfChanged. That raises a change notification for every value that differs
            // from the field default.
            StdCharName    = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag        = entity.BaseTag;
            Tag            = entity.Tag;
            TagType        = entity.TagType;
        }

        /// <summary>
        /// The Editor attribute makes the property grid edit this value with BothStdCharEditor,
        /// bound through that editor's SelectedItem property.
        /// </summary>
        [Display(Name = "Characteristic Name" , GroupName = "Input" ), Editor( typeof ( BothStdCharEditor ), nameof ( BothStdCharEditor.SelectedItem ) )]
        public string StdCharName {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged( ref _stdCharName , value );
        }

        [Display(Name = "Global Scope Tag" , GroupName = "Output" )]
        public bool GlobalScopeTag {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged( ref _globalScopeTag , value );
        }

        [Display(Name = "Base Tag" , GroupName = "Output" )]
        public string BaseTag {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged( ref _baseTag , value );
        }

        [Display(Name = "Tag" , GroupName = "Output" )]
        public string Tag {
            get => _tag;
            set => this.RaiseAndSetIfChanged( ref _tag , value );
        }

        [Display(Name = "Tag Type" , GroupName = "Output" )]
        public TagType TagType {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }
        
        /// <summary>
        /// AreaId is not used in this save. Every TagType value except String takes the numeric
        /// path, and only String takes the text path. The insert task is returned unawaited, so its
        /// failures reach whoever awaits Saving.
        /// </summary>
        protected override Task Saving ( short? areaId = null ) {
            var definingStdChar = TagType != TagType.String
                                      ? NumericStdChar.Default ( StdCharName )
                                      : TextStdChar.Default ( StdCharName );
            // The flag is set before either insert so that the stored record carries it.
            definingStdChar.IsDefiningStdChar = true;
            // The same test as above picks the store, so the numeric branch casts back to the
            // NumericStdChar built in that case. The empty callback discards whatever the insert
            // reports back.
            return TagType != TagType.String
                       ? _numericStdCharDataAccess.InsertAsync<object>( ( NumericStdChar ) definingStdChar , d => { } , false )
                       : _textStdCharDataAccess.InsertAsync<object>( definingStdChar , d => { } , false );
        }

        /// <summary>
        /// Copies the five current property values into a new entity, the reverse of the
        /// constructor, so edits made in the grid are what reach the model.
        /// </summary>
        protected override DefiningValueEntity InitializeModel()
            => new DefiningValueEntity {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType
            };
    }
}
