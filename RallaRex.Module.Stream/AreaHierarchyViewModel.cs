/*
 * Wraps an AreaHierarchy record in a reactive view model that copies its fields once and adds a
 * visibility flag that can change later.
 */
using ReactiveUI;

namespace RallaRex.Module.Stream
{
    public class AreaHierarchyViewModel : ReactiveObject
    {
        /// <summary>
        /// Items start visible, and the setter raises a change notification only when the new value
        /// differs.
        /// </summary>
        private bool _isVisible = true;

        public AreaHierarchyViewModel(AreaHierarchy area)
        {
            using (DelayChangeNotifications())
            {
                OperationId = area.OperationId;
                AreaId = area.AreaId;
                AreaName = area.AreaName;
                Level = area.Level;
            }
        }

        public short OperationId { get; }
        public short AreaId { get; }
        public string AreaName { get; }
        public int Level { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set => this.RaiseAndSetIfChanged(ref _isVisible, value);
        }
    }
}
