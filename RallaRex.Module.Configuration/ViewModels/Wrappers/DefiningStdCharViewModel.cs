/*
 * Holds one numeric characteristic value for a part type as an editable string and tracks whether
 * that value has been edited. It also exposes the value as a pivot column keyed by the
 * characteristic's description. The string is parsed to decimal only when GetModel builds the
 * database record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class DefiningStdCharViewModel : ReactiveObject , IModelWrapper<DefiningNumericStdChar>, IDynamicPivotColumn
    {
        public DefiningStdCharViewModel(short stdCharId, string stdCharDesc)
        {
            StdCharId = stdCharId;
            StdCharDesc = stdCharDesc;

            // WhenAnyValue emits the current value immediately, and Skip(1) drops that first
            // emission. IsDirty therefore stays false after construction and turns true on the
            // first later change to StdCharValue. Nothing here sets it back to false.
            _isDirtyPropertyHelper = this
                .WhenAnyValue(x => x.StdCharValue)
                .Skip(1)
                .Select(x => true)
                .ToProperty(this, model => model.IsDirty);
        }

        private short _stdCharId;
        [Display (Name = "Characteristic Identifier")]
        [Browsable (true)]
        [ReadOnly(true)]
        public short StdCharId
        {
            get { return _stdCharId; }
            set { this.RaiseAndSetIfChanged(ref _stdCharId, value); }
        }

        private string _stdCharDesc;
        [Display (Name = "Characteristic Description")]
        [ReadOnly (true)]
        public string StdCharDesc
        {
            get { return _stdCharDesc; }
            set { this.RaiseAndSetIfChanged(ref _stdCharDesc, value); }
        }

        /// <summary>
        /// The constructor does not set this, so GetModel passes null unless a caller assigns it.
        /// </summary>
        private short? _partTypeId;
        [Display (Name = "Part Identifier")]
        [Browsable (true)]
        [ReadOnly (true)]
        public short? PartTypeId
        {
            get { return _partTypeId; }
            set { this.RaiseAndSetIfChanged(ref _partTypeId, value); }
        }
        
        private string _stdCharValue;
        [Display (Name = "Characteristic Value")]
        [Required (AllowEmptyStrings = false)]
        public string StdCharValue
        {
            get { return _stdCharValue; }
            set { this.RaiseAndSetIfChanged(ref _stdCharValue, value); }
        }

        readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;
        [Browsable (false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        public DefiningNumericStdChar GetModel()
        {
            // Convert.ToDecimal gives 0 for a null StdCharValue and throws FormatException for
            // text that does not parse as a number under the current culture.
            return new DefiningNumericStdChar
            {
                StdCharId = this.StdCharId,
                StdCharDesc = this.StdCharDesc,
                PartTypeId = this.PartTypeId,
                StdCharValue = Convert.ToDecimal (this.StdCharValue)
            };
        }

        /// <summary>
        /// Returns a one-entry map from StdCharDesc to a DynamicColumn tied to this instance and to
        /// its StdCharValue property, which is found by name through reflection. A null StdCharDesc
        /// makes the dictionary add throw ArgumentNullException.
        /// </summary>
        public Dictionary<string, DynamicColumn> Pivot()
        {
            System.Reflection.PropertyInfo propertyInfo = GetType().GetProperty("StdCharValue");

            var pivot = new Dictionary<string, DynamicColumn>
            {
                { StdCharDesc, new DynamicColumn (propertyInfo, this)}
            };
            
            return pivot;
        }
    }
}
