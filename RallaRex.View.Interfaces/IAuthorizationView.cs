/*
 * Contract for a view that performs logout; the caller passes a navigate flag.
 */
namespace RallaRex.View.Interfaces
{
  public interface IAuthorizationView
  {
    void Logout(bool navigate);
  }
}
