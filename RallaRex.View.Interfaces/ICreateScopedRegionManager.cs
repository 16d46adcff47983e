/*
 * Contract exposing a flag for whether a scoped region manager should be created.
 */
namespace RallaRex.View.Interfaces
{
  public interface ICreateScopedRegionManager
  {
    bool CreateScopedRegionManager { get; }
  }
}
