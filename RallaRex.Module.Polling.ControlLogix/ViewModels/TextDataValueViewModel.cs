namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    #region Usings



    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model.Core;
    using RallaRex.Module.Polling.ControlLogix.UserControl;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;

    using AutomatedSolutions.Win.Comm.AB.Logix;

    using RallaRex.Polling.Interfaces;
    using RallaRex.View.Interfaces;

    using ReactiveUI;

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using Telerik.Windows.Controls.Data.PropertyGrid;

    #endregion

    /// <summary>The text data value view model.</summary>
    public class TextDataValueViewModel : BaseViewModel<TextDataValueEntity>
    {
        #region Fields

        /// <summary>The _std char name data access.</summary>
        private readonly ISimpleSaveDataAccess<TextStdChar>
            _textStdCharDataAccess;

        /// <summary>Backing value for the <see cref="StdCharName" /> property</summary>
        private string _stdCharName;

        /// <summary>
        /// Backing field for GlobalScopeTag
        /// </summary>
        private bool _globalScopeTag;

        /// <summary>
        /// Backing value for the <see cref="BaseTag"/> property
        /// </summary>
        private string _baseTag;

        /// <summary>
        /// Backing value for the <see cref="Tag"/> property
        /// </summary>
        private string _tag;

        /// <summary>
        /// Backing value for the <see cref="TagType"/> property
        /// </summary>
        private TagType _tagType;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="TextDataValueViewModel"/> class.</summary>
        /// <param name="copyPasteService">The copy Paste Service.</param>
        /// <param name="workflowService">The workflow service.</param>
        /// <param name="textStdCharDataAccess">The std char name data access.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="generateNewIdentifier">if set to <c>true</c> [generate new identifier].</param>
        public TextDataValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar>
                textStdCharDataAccess,
            TextDataValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Fails fast on a missing data access so the error surfaces at construction rather
            // than later inside Saving, where the insert would otherwise hit a null reference.
            _textStdCharDataAccess = textStdCharDataAccess
                                        ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));
            // Copies the stored entity into the bound properties so the property grid opens on the
            // saved values; InitializeModel reads these same properties back, so a field left out
            // here is lost on the next save.
            this.StdCharName = entity.StdCharName;
            this.BaseTag = entity.BaseTag;
            this.Tag = entity.Tag;
            this.TagType = entity.TagType;
            this.GlobalScopeTag = entity.GlobalScopeTag;
            
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets the std char name.</summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(TextStdCharEditor), nameof(TextStdCharEditor.SelectedItem))]
        public string StdCharName
        {
            get => _stdCharName;
            // RaiseAndSetIfChanged only notifies when the value differs, so reassigning the same
            // characteristic name raises no change event.
            set { this.RaiseAndSetIfChanged(ref _stdCharName, value); }
        }

        /// <summary>
        /// Unlike the press screen, the tag settings here sit in the "Output" group while the
        /// characteristic name stays under "Input".
        /// </summary>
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

        #endregion

        #region Methods

        /// <summary>The saving.</summary>
        /// <param name="areaId">The area id.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        protected override Task Saving(short? areaId = null)
        {
            // Saving registers a default text characteristic under the chosen name; the tag fields
            // are not written here but through InitializeModel.
            var stdC = TextStdChar.Default(this.StdCharName);
            // The completion callback is empty and the result type is object, so nothing from the
            // insert is kept; the returned task is what callers await for completion or failure.
            return _textStdCharDataAccess.InsertAsync<object>(stdC, d => { }, false);
        }

        /// <summary>
        /// Builds a fresh entity from the current property values; each property copied in the
        /// constructor must also appear here, or edits to it are dropped.
        /// </summary>
        protected override TextDataValueEntity InitializeModel()
        {
            return new TextDataValueEntity()
            {
                StdCharName = StdCharName,
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType,
                GlobalScopeTag = GlobalScopeTag,
            };
        }

        #endregion
    }
}
