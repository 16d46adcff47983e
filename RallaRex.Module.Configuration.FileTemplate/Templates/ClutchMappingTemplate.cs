/*
 * Builds the clutch mapping template: a fixed list of standard characteristic names, each tied to
 * a worksheet cell. The constructor merges in any cell locations saved earlier under the settings
 * file name, wraps every entry in a view model and adds it to the inherited mappings collection.
 * Save writes the current models back under the same file name, so a later construction reloads
 * them.
 */
#nullable enable
#region New + Using statements

using System;
using System.Collections.Generic;
using System.Linq;

using Prism.Events;
using RallaRex.Interfaces;
using RallaRex.FileManager.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.ViewModels;
using RallaRex.Module.Configuration.FileTemplate.Prism.Events;
using RallaRex.Module.Configuration.FileTemplate.ViewModels.Wrappers;

#endregion

namespace RallaRex.Module.Configuration.FileTemplate.Templates
{
    public class ClutchMappingTemplate : BaseTemplate
    {
        #region Private Fields

        /// <summary>
        /// Used both as the key read in the constructor and the key written in Save; the two must
        /// match for saved cell locations to come back.
        /// </summary>
        private const string FileName = "ClutchMappingTemplate.json";
        private readonly ISettingsService _settingsService;
        #endregion

        #region Constructors

        public ClutchMappingTemplate(ISettingsService settingsService)
        {
            // A null service fails here rather than at the later Get or Save call.
            this._settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));

            // Thirty fixed names: 12 left positions, 12 left forces, the kiss point, three
            // calibration values, serial number and part type. Their order here is the order of
            // the mappings the template exposes.
            var mappings = new List<StdCharSelectionMapping>() 
            {
                // Left Clutch
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_01" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_02" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_03" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_04" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_05" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_06" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_07" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_08" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_09" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_10" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_11" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_POSITIONS_LEFT_12" },

                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_01" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_02" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_03" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_04" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_05" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_06" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_07" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_08" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_09" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_10" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_11" },
                new StdCharSelectionMapping() { StdCharName = "CURVE_FORCES_LEFT_12" },

                new StdCharSelectionMapping() { StdCharName = "KISSPOINT_LEFT" },

                new StdCharSelectionMapping() { StdCharName = "CAL_VALUE_01" },
                new StdCharSelectionMapping() { StdCharName = "CAL_VALUE_02" },
                new StdCharSelectionMapping() { StdCharName = "CAL_VALUE_03" },

                new StdCharSelectionMapping() { StdCharName = "SERIAL_NUMBER" },

                new StdCharSelectionMapping() { StdCharName = "PART_TYPE" }
            };
            
            var savedMappings = _settingsService.Get<List<StdCharSelectionMapping>>(ClutchMappingTemplate.FileName);

            foreach (var mapping in mappings)
            {
                // Matching is by exact name. If the saved list holds the same name twice, the
                // first entry wins. Saved names not in the fixed list are dropped, and fixed
                // entries with no match keep their default location.
                var savedMapping = savedMappings.FirstOrDefault(x => x.StdCharName == mapping.StdCharName);
                
                if (!(savedMapping is null))
                {
                    // Only the location is taken from the saved entry. The name always comes from
                    // the fixed list above.
                    mapping.WorksheetName = savedMapping.WorksheetName;
                    mapping.RowIndex = savedMapping.RowIndex;
                    mapping.ColumnIndex = savedMapping.ColumnIndex;
                }
            }

            // Wrapping happens after the merge, so each view model is created from a model that
            // already holds its loaded location.
            this._mappings.AddRange(mappings.Select(x => new StdCharSelectionMappingViewModel(x)));
        }
        #endregion
        #region Properties

        public override string Name => "Clutch Mapper Template";

        #endregion
        #region Methods
        public override void Save()
        {
            // Writes every entry, including ones never assigned a cell, as the model each view
            // model returns from GetModel.
            this._settingsService.Save(ClutchMappingTemplate.FileName, this.Mappings.Select(x => x.GetModel()));
        }
        #endregion
    }
}
