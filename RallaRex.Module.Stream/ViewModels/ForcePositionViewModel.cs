/*
 * Holds the latest force and position reading for one area. Each field raises change notifications
 * so bound views update. AreaName is fixed at construction and acts as the row key in the stream
 * screen. The other values are overwritten on each reading, and Display attributes give each
 * property its label.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;

namespace RallaRex.Module.Stream.ViewModels
{
    public class ForcePositionViewModel : ReactiveObject
    {
        private string _serialNumber;
        private string _partNumber;
        /// <summary>
        /// Numeric fields start at zero and strings at null until the first assignment.
        /// </summary>
        private int _programNumber;
        private decimal _position;
        private decimal _force;

        public ForcePositionViewModel(string areaName)
        {
            // Empty or whitespace names are rejected as well as null. For example, " " throws
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(areaName))
            {
                throw new System.ArgumentNullException(nameof(areaName));
            }

            AreaName = areaName;
        }

        [Display(Name = "Area Name")]
        public string AreaName { get; }

        [Display(Name = "Serial Number")]
        public string SerialNumber
        {
            get { return _serialNumber; }
            // RaiseAndSetIfChanged stores the value and raises a notification only when it
            // differs. A repeated reading with equal values therefore raises nothing.
            set { this.RaiseAndSetIfChanged(ref _serialNumber, value); }
        }

        [Display(Name = "Part Number")]
        public string PartNumber
        {
            get { return _partNumber; }
            set { this.RaiseAndSetIfChanged(ref _partNumber, value); }
        }

        [Display(Name = "Program Number")]
        public int ProgramNumber
        {
            get { return _programNumber; }
            set { this.RaiseAndSetIfChanged(ref _programNumber, value); }
        }

        [Display(Name = "Position")]
        public decimal Position
        {
            get { return _position; }
            set { this.RaiseAndSetIfChanged(ref _position, value); }
        }

        [Display(Name = "Force")]
        public decimal Force
        {
            get { return _force; }
            set { this.RaiseAndSetIfChanged(ref _force, value); }
        }
    }
}
