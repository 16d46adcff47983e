namespace RallaRex.View.Interfaces.Enums
{
  /// <summary>
  /// Socket connection states published through state observables.
  /// </summary>
  public enum AsyncSocketState
  {
    Disconnected,
    Connecting,
    Connected,
    Disconnecting
  }
}
