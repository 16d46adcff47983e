/*
 * Contract for marking an object busy with a content text and clearing that state.
 */
namespace RallaRex.View.Interfaces
{
  public interface IBusyIndicator
  {
    bool IsBusy { get; }
    string IsBusyContent { get; }

    void SetBusy(string busyContent);
    void RemoveBusy();
  }
}
