/*
 * Wraps a NumericStdChar for a feature grid. It keeps only the StdCharName and adds two user-set
 * flags, Selected and Predict, which raise change notification when set.
 */
using System.ComponentModel.DataAnnotations;
using JetBrains.Annotations;
using RallaRex.Database.Interfaces.Model.Core;
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    /// <inheritdoc />
    /// <summary>
    /// A wrapper for the numeric std chars.
    /// </summary>
    public class FeatureWrapperViewModel : ReactiveObject
    {
        private bool _predict;

        /// <summary>
        /// New features start as selected, so each loaded feature is a model input until it is
        /// unchecked.
        /// </summary>
        private bool _isSelected = true;

        public FeatureWrapperViewModel([NotNull] NumericStdChar numericStdChar)
        {
            FeatureName = numericStdChar.StdCharName;
        }

        [Display(Name = "Feature")]
        public string FeatureName { get; }


        [Display(Name = "Selected")]
        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        /// <summary>
        /// The prediction screen needs exactly one feature with this flag set, and that feature is
        /// left out of the inputs.
        /// </summary>
        [Display(Name = "Predict")]
        public bool Predict
        {
            get => _predict;
            set => this.RaiseAndSetIfChanged(ref _predict, value);
        }
    }
}
