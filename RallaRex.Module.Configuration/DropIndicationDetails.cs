/*
 * Reactive holder for the state of a drag-and-drop over a Telerik control: the dragged item, the
 * item under the cursor and the drop position. Bindings get change notifications from these three
 * properties.
 */
using ReactiveUI;
using Telerik.Windows.Controls;

namespace RallaRex.Module.Configuration
{
    public class DropIndicationDetails : ReactiveObject
    {
        private object _currentDraggedOverItem;
        private DropPosition _currentDropPosition;
        private object _currentDraggedItem;

        public object CurrentDraggedOverItem
        {
            get => _currentDraggedOverItem;
            set => this.RaiseAndSetIfChanged(ref _currentDraggedOverItem, value);
        }

        /// <summary>
        /// DropIndex is a plain auto-property, so setting it raises no change notification, unlike
        /// the other three properties.
        /// </summary>
        public int DropIndex { get; set; }

        public DropPosition CurrentDropPosition
        {
            get => _currentDropPosition;
            set => this.RaiseAndSetIfChanged(ref _currentDropPosition, value);
        }

        public object CurrentDraggedItem
        {
            get => _currentDraggedItem;
            set => this.RaiseAndSetIfChanged(ref _currentDraggedItem, value);
        }
    }
}
