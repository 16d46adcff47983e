/*
 * Contract whose single method initializes the service with an untyped source object.
 */
namespace RallaRex.View.Interfaces
{
  public interface IMenuSortService
  {
    void Initialize(object source);
  }
}
