/*
 * Contract for objects that carry a settable Prism region manager.
 */
using Prism.Regions;

namespace RallaRex.View.Interfaces
{
  public interface IRegionManagerAware
  {
    IRegionManager RegionManager { get; set; }
  }
}
