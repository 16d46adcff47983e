/*
 * Edits a MarrySecondaryDataValueEntity: a characteristic name chosen through BothStdCharEditor
 * plus the Logix output tag it maps to (scope flag, base tag, tag and TagType). The constructor
 * loads these five values into notifying properties and InitializeModel rebuilds an entity from
 * them. Saving uses TagType to decide whether the characteristic name is inserted as a text or a
 * numeric standard characteristic, so the two data-access services are only used there.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class MarrySecondaryDataValueViewModel : BaseViewModel<MarrySecondaryDataValueEntity>
    {
        #region Fields

        /// <summary>
        /// Both are required at construction so that either branch of Saving can run.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;
        private string _stdCharName;
        private bool _globalScopeTag;
        private string _baseTag;
        private string _tag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _tagType;

        #endregion

        #region Ctors

        public MarrySecondaryDataValueViewModel(
            RallaRex.View.Interfaces.ICopyPasteService copyPasteService,
            RallaRex.Polling.Interfaces.IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            MarrySecondaryDataValueEntity entity,
            bool generateNewIdentifier) :
            base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // These null checks run after the base constructor, so a missing service fails
            // construction with ArgumentNullException naming the parameter.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));

            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The property grid edits this value with BothStdCharEditor, binding it to the editor's
        /// SelectedItem; the name chosen here is the one Saving inserts.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(BothStdCharEditor), "SelectedItem")]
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

        /// <summary>
        /// Besides describing the output tag, this value selects which data-access service Saving
        /// uses.
        /// </summary>
        [Display(Name = "Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType TagType
        {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// STRING inserts TextStdChar.Default(StdCharName) through the text service; every other
        /// TagType inserts NumericStdChar.Default(StdCharName) through the numeric service. For
        /// example, StdCharName "Torque" with a non-STRING type ends in the numeric insert. The
        /// insert task is returned without awaiting, so its failure reaches whoever awaits Saving,
        /// and the empty callback does nothing with what it receives.
        /// </summary>
        protected override Task Saving(short? areaId = null)
        {
            if (TagType == AutomatedSolutions.Win.Comm.AB.Logix.TagType.STRING)
            {
                var tsc = TextStdChar.Default(StdCharName);

                return _textStdCharDataAccess.InsertAsync<object>(tsc, d => { }, false);
            }
            else
            {
                var nsc = NumericStdChar.Default(StdCharName);

                return _numericStdCharDataAccess.InsertAsync<object>(nsc, d => { }, false);
            }
        }

        /// <summary>
        /// Mirrors the constructor's five assignments; a member added to one must be added to the
        /// other.
        /// </summary>
        protected override MarrySecondaryDataValueEntity InitializeModel()
        {
            return new MarrySecondaryDataValueEntity
            {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType
            };
        }

        #endregion
    }
}
