/*
 * Holds a StdCharName and StdCharDesc pair as change-notifying properties, set from the
 * constructor and raising ReactiveUI notifications when reassigned later.
 */
using ReactiveUI;

namespace RallaRex.Module.Quality.ViewModels.Wrappers
{
    public class CharacteristicViewModelWrapper : ReactiveObject
    {
        private string _stdCharName;
        private string _stdCharDesc;

        /// <summary>
        /// Values go through the setters, but nothing is subscribed yet, so no notification is
        /// observed.
        /// </summary>
        public CharacteristicViewModelWrapper(string stdCharName, string stdCharDesc)
        {
            StdCharName = stdCharName;
            StdCharDesc = stdCharDesc;
        }

        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        public string StdCharDesc
        {
            get => _stdCharDesc;
            set => this.RaiseAndSetIfChanged(ref _stdCharDesc, value);
        }
    }
}
