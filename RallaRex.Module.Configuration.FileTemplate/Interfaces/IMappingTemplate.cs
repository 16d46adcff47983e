#nullable enable
using System.Collections.Generic;
using RallaRex.Module.Configuration.FileTemplate.ViewModels.Wrappers;

namespace RallaRex.Module.Configuration.FileTemplate.Interfaces
{
    /// <summary>
    /// An interface for the system to support.
    /// </summary>
    public interface IMappingTemplate
    {
        /// <summary>Gets the name of the template.</summary>
        string Name { get; }
        /// <summary>
        /// The standard characteristic mappings that the template exposes for cell selection.
        /// </summary>
        IEnumerable<StdCharSelectionMappingViewModel> Mappings { get; }
        /// <summary>
        /// Tells callers whether Save may be invoked in the template's current state.
        /// </summary>
        bool CanSave { get; }

        /// <summary>
        /// Saves the mapping template.
        /// </summary>
        void Save();
        /// <summary>
        /// Clears any <see cref="Mappings"/> that are already configured.
        /// </summary>
        void Clear();
    }
}
