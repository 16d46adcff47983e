/*
 * Holds the status of one area: a fixed area name and nine boolean states (part present, accepted,
 * rejected, faulted, in-cycle, in-transfer, blocked, starved, end of cycle), plus an integer fault
 * code. Every settable property raises change notification only when its value differs. The
 * Display attributes give the column labels.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;

namespace RallaRex.Module.Stream.ViewModels
{
    public class FactoryInformationViewModel : ReactiveObject
    {
        private bool _partPresent;
        private bool _accept;
        private bool _reject;
        private bool _faulted;
        /// <summary>
        /// The fault code defaults to 0 until the first record for the area is applied. It is
        /// stored independently of Faulted, so the two are not kept consistent here.
        /// </summary>
        private int _faultCode;
        private bool _inCycle;
        private bool _inTransfer;
        private bool _blocked;
        private bool _starved;
        private bool _endOfCycle;

        public FactoryInformationViewModel(string areaName)
        {
            // Whitespace-only names are rejected as well as null, since the area name is the row's
            // lookup key.
            if (string.IsNullOrWhiteSpace(areaName)) throw new ArgumentNullException(nameof(areaName));
            AreaName = areaName;
        }

        [Display(Name = "Area")]
        public string AreaName { get; }

        [Display(Name = "Part Present")]
        public bool PartPresent
        {
            get => _partPresent;
            // Repeating the current value raises no PropertyChanged. The same holds for every
            // property below.
            set => this.RaiseAndSetIfChanged(ref _partPresent, value);
        }

        [Display(Name = "Accepted")]
        public bool Accept
        {
            get => _accept;
            set => this.RaiseAndSetIfChanged(ref _accept, value);
        }

        [Display(Name = "Rejected")]
        public bool Reject
        {
            get => _reject;
            set => this.RaiseAndSetIfChanged(ref _reject, value);
        }

        [Display(Name = "Faulted")]
        public bool Faulted
        {
            get => _faulted;
            set => this.RaiseAndSetIfChanged(ref _faulted, value);
        }

        [Display(Name = "Fault Code")]
        public int FaultCode
        {
            get => _faultCode;
            set => this.RaiseAndSetIfChanged(ref _faultCode, value);
        }

        [Display(Name = "In-Cycle")]
        public bool InCycle
        {
            get => _inCycle;
            set => this.RaiseAndSetIfChanged(ref _inCycle, value);
        }

        [Display(Name = "In-Transfer")]
        public bool InTransfer
        {
            get => _inTransfer;
            set => this.RaiseAndSetIfChanged(ref _inTransfer, value);
        }

        [Display(Name = "Blocked")]
        public bool Blocked
        {
            get => _blocked;
            set => this.RaiseAndSetIfChanged(ref _blocked, value);
        }

        [Display(Name = "Starved")]
        public bool Starved
        {
            get => _starved;
            set => this.RaiseAndSetIfChanged(ref _starved, value);
        }

        [Display(Name = "End of Cycle")]
        public bool EndOfCycle
        {
            get => _endOfCycle;
            set => this.RaiseAndSetIfChanged(ref _endOfCycle, value);
        }
    }
}
