/*
 * Holds the latest cycle result for one area: a fixed area name, serial and part numbers, accept
 * and reject flags, a reject code and an end-of-cycle flag. Every settable property raises change
 * notification only when its value differs. The Display attributes supply the column labels.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;

namespace RallaRex.Module.Stream.ViewModels
{
    public class CycleViewModel : ReactiveObject
    {
        /// <summary>
        /// The serial and part numbers are null until the first record for the area is applied.
        /// </summary>
        private string _serialNumber;
        private string _partNumber;
        private bool _accept;
        private bool _reject;
        /// <summary>
        /// The reject code defaults to 0 before any record has been applied.
        /// </summary>
        private int _rejectCode;
        private bool _endOfCycle;

        public CycleViewModel(string areaName)
        {
            // Whitespace-only names throw too, since the area name is the row's lookup key.
            if (string.IsNullOrWhiteSpace(areaName)) throw new ArgumentNullException(nameof(areaName));
            AreaName = areaName;
        }

        [Display(Name = "Area")]
        public string AreaName { get; }

        [Display(Name = "Serial Number")]
        public string SerialNumber
        {
            get => _serialNumber;
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        [Display(Name = "Part Number")]
        public string PartNumber
        {
            get => _partNumber;
            set => this.RaiseAndSetIfChanged(ref _partNumber, value);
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

        [Display(Name = "Reject Code")]
        public int RejectCode
        {
            get => _rejectCode;
            set => this.RaiseAndSetIfChanged(ref _rejectCode, value);
        }

        [Display(Name = "End of Cycle")]
        public bool EndOfCycle
        {
            get => _endOfCycle;
            set => this.RaiseAndSetIfChanged(ref _endOfCycle, value);
        }
    }
}
