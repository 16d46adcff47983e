/*
 * Contract for objects that expose a single cleanup step for callers to invoke.
 */
namespace RallaRex.View.Interfaces
{
  public interface ICleanup
  {
    void Cleanup();
  }
}
