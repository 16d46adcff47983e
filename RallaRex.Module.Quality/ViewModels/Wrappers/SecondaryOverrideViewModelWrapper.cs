/*
 * Wraps either a numeric or a text standard-characteristic serial-number record in one
 * change-notifying row whose value is always a string. This lets both kinds share the same display
 * columns. Display names supply the captions, and Browsable(false) hides the identifier and name
 * from views that honour that attribute.
 */
using RallaRex.Database.Interfaces.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using ReactiveUI;

namespace RallaRex.Module.Quality.ViewModels.Wrappers
{
    public class SecondaryOverrideViewModelWrapper : ReactiveObject
    {
        private short _cacheId;
        private string _stdCharName;
        private string _stdCharDesc;
        private string _stdCharValue;
        private string _serialNumber;
        /// <summary>
        /// The numeric value is formatted with the invariant culture, so 1.5 reads "1.5" rather
        /// than "1,5" under a comma-decimal culture.
        /// </summary>
        public SecondaryOverrideViewModelWrapper(NumericStdCharSerialNumber obj)
        {
            CacheId = obj.CacheId;
            StdCharName = obj.StdCharName;
            StdCharDesc = obj.StdCharDesc;
            StdCharValue = obj.StdCharValue.ToString(CultureInfo.InvariantCulture);
            SerialNumber = obj.SerialNumber;
        }
        /// <summary>
        /// The text value is copied unchanged. Both constructors assign through the properties, so
        /// no listener can be attached yet when these notifications fire.
        /// </summary>
        public SecondaryOverrideViewModelWrapper(TextStdCharSerialNumber obj)
        {
            CacheId = obj.CacheId;
            StdCharName = obj.StdCharName;
            StdCharDesc = obj.StdCharDesc;
            StdCharValue = obj.StdCharValue;
            SerialNumber = obj.SerialNumber;
        }

        [Display(Name = "Cache Identifier")]
        [Browsable(false)]
        public short CacheId
        {
            get { return _cacheId; }
            // RaiseAndSetIfChanged stores the value and raises a change notification only when the
            // new value differs from the current one.
            set { this.RaiseAndSetIfChanged(ref _cacheId, value); }
        }
        [Display(Name="Name")]
        [Browsable(false)]
        public string StdCharName
        {
            get { return _stdCharName; }
            set { this.RaiseAndSetIfChanged(ref _stdCharName, value); }
        }

        [Display(Name = "Description")]
        public string StdCharDesc
        {
            get { return _stdCharDesc; }
            set { this.RaiseAndSetIfChanged(ref _stdCharDesc, value); }
        }

        /// <summary>
        /// This is a string for both sources, so edits are not checked as numbers here.
        /// </summary>
        [Display(Name = "Value")]
        public string StdCharValue
        {
            get { return _stdCharValue; }
            set { this.RaiseAndSetIfChanged(ref _stdCharValue, value); }
        }

        [Display(Name = "Serial Number")]
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { this.RaiseAndSetIfChanged(ref _serialNumber, value); }
        }

    }
}
