/*
 * Holds the andon state of one area: a fixed area name plus five boolean call flags. Each flag
 * raises a property-change notification only when its value changes. The Display attributes give
 * the labels a generated grid or form shows for each property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;

namespace RallaRex.Module.Stream.ViewModels
{
    public class AndonViewModel : ReactiveObject
    {
        private bool _maintanenceCall;
        private bool _materialCall;
        private bool _supervisorCall;
        private bool _qualityCall;
        private bool _engineeringCall;

        public AndonViewModel(string areaName)
        {
            // Blank or whitespace-only names are rejected as well as null, because rows are looked
            // up by this name. The exception type is ArgumentNullException even for a non-null
            // blank string.
            if (string.IsNullOrWhiteSpace(areaName)) throw new ArgumentNullException(nameof(areaName));
            AreaName = areaName;
        }

        /// <summary>
        /// AreaName has no setter, so it stays fixed for the row's lifetime and acts as its lookup
        /// key.
        /// </summary>
        [Display(Name = "Area")]
        public string AreaName { get; }

        [Display(Name = "Maintanence Call")]
        public bool MaintanenceCall
        {
            get => _maintanenceCall;
            // Assigning the current value again raises no PropertyChanged. Repeated stream records
            // with the same flag therefore cost no UI update.
            set => this.RaiseAndSetIfChanged(ref _maintanenceCall, value);
        }

        [Display(Name = "Material Call")]
        public bool MaterialCall
        {
            get => _materialCall;
            set => this.RaiseAndSetIfChanged(ref _materialCall, value);
        }

        [Display(Name = "Supervisor Call")]
        public bool SupervisorCall
        {
            get => _supervisorCall;
            set => this.RaiseAndSetIfChanged(ref _supervisorCall, value);
        }

        [Display(Name = "Quality Call")]
        public bool QualityCall
        {
            get => _qualityCall;
            set => this.RaiseAndSetIfChanged(ref _qualityCall, value);
        }

        [Display(Name = "Engineering Call")]
        public bool EngineeringCall
        {
            get => _engineeringCall;
            set => this.RaiseAndSetIfChanged(ref _engineeringCall, value);
        }
    }
}
