/*
 * Holds the mode flags reported for one area. The row is keyed by an AreaName that cannot change
 * after construction. Each flag is a separate bindable property raising change notifications.
 * Nothing here keeps the flags mutually exclusive, so several can be true at once. Display
 * attributes supply the column labels.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;

namespace RallaRex.Module.Stream.ViewModels
{
    public class ModeViewModel : ReactiveObject
    {
        /// <summary>
        /// Every flag starts false until the first message sets it.
        /// </summary>
        private bool _prod;
        private bool _grr;
        private bool _dry;
        private bool _master;
        private bool _noMode;
        private bool _manual;
        private bool _schedNonProd;

        public ModeViewModel(string areaName)
        {
            // A null, empty or whitespace name throws ArgumentNullException, so each row always
            // has a usable key.
            if(string.IsNullOrWhiteSpace(areaName))
            {
                throw new System.ArgumentNullException(nameof(areaName));
            }

            AreaName = areaName;
        }

        [Display(Name = "Area Name")]
        public string AreaName { get;  }

        [Display(Name = "Auto Prod")]
        public bool Prod
        {
            get { return _prod; }
            // The notification fires only when the value changes. Re-sending true for an already
            // true flag raises nothing.
            set { this.RaiseAndSetIfChanged(ref _prod, value); }
        }

        [Display(Name = "GRR")]
        public bool Grr
        {
            get { return _grr; }
            set { this.RaiseAndSetIfChanged(ref _grr, value); }
        }

        [Display(Name = "Dry")]
        public bool Dry
        {
            get { return _dry; }
            set { this.RaiseAndSetIfChanged(ref _dry, value); }
        }

        [Display(Name = "Master")]
        public bool Master
        {
            get { return _master; }
            set { this.RaiseAndSetIfChanged(ref _master, value); }
        }

        [Display(Name = "No Mode")]
        public bool NoMode
        {
            get { return _noMode; }
            set { this.RaiseAndSetIfChanged(ref _noMode, value); }
        }

        [Display(Name = "Manual")]
        public bool Manual
        {
            get { return _manual; }
            set { this.RaiseAndSetIfChanged(ref _manual, value); }
        }

        /// <summary>
        /// The label differs from the property name, which views relying on Display show instead.
        /// </summary>
        [Display(Name = "Scheduled Non Prod")]
        public bool SchedNonProd
        {
            get { return _schedNonProd; }
            set { this.RaiseAndSetIfChanged(ref _schedNonProd, value); }
        }
    }
}
