/*
 * Immutable tile for one status figure: a label, a boxed int or bool value, and a healthy-state
 * flag.
 */
namespace RallaRex.DataStream.ViewModels.Wrappers
{
  public class ApplicationStatusTileViewModel
  {
    public string DisplayName { get; }

    public object Value { get; }

    public bool Status { get; }

    public ApplicationStatusTileViewModel(string displayName, object value, bool status)
    {
      DisplayName = displayName;

      Value = value;

      Status = status;
    }
  }
}
