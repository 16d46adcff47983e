/*
 * Contract for a dockable screen that combines region handling, Prism navigation, busy state and
 * cleanup with title, dock state, document, selection and layout-rounding values.
 */
using Prism.Regions;
using Telerik.Windows.Controls.Docking;

namespace RallaRex.View.Interfaces
{
  public interface IScreen : ICreateScopedRegionManager, IRegionManagerAware, INavigationAware, IBusyIndicator, ICleanup
  {
    string Title { get; }
    DockState DockState { get; }
    bool IsDocument { get; }
    bool IsSelected { get; set; }
    bool LayoutRounding { get; }
  }
}
