/*
 * Shared base for mapping templates. It holds the list of mapping wrappers, derives from their
 * validation state whether the template can be saved, and can reset every mapping's location.
 * Subclasses supply Name and Save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;
using ReactiveUI.Legacy;
using RallaRex.Module.Configuration.FileTemplate.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.ViewModels.Wrappers;

namespace RallaRex.Module.Configuration.FileTemplate.Templates
{
    public abstract class BaseTemplate: ValidatingReactiveObject, IMappingTemplate
    {
        /// <summary>
        /// Change tracking makes ItemChanged fire when a property of a contained mapping changes,
        /// and that event drives CanSave.
        /// </summary>
        protected readonly ReactiveList<StdCharSelectionMappingViewModel>  _mappings = new ReactiveList<StdCharSelectionMappingViewModel> {ChangeTrackingEnabled = true};
        private readonly ObservableAsPropertyHelper<bool> _canSavePropertyHelper;
        
        protected BaseTemplate()
        {
            // CanSave becomes true only when every mapping reports no errors. It is recomputed on
            // item changes alone, so it stays false until the first change.
            _mappings.ItemChanged.Select(x => _mappings.All(y => !y.HasErrors))
                .ToProperty(this, model => model.CanSave, out _canSavePropertyHelper);
        }
        public abstract string Name { get; }

        public IEnumerable<StdCharSelectionMappingViewModel> Mappings => _mappings;

        public bool CanSave => _canSavePropertyHelper?.Value ?? false;

        public void Clear()
        {
            using (_mappings.SuppressChangeNotifications())
            {
                foreach (var mapping in _mappings)
                {
                    mapping.WorksheetName = string.Empty;
                    // The default for an int? is null, so a cleared mapping has no location.
                    mapping.ColumnIndex = default;
                    mapping.RowIndex = default;
                }
            }
        }

        public abstract void Save();
    }
}
