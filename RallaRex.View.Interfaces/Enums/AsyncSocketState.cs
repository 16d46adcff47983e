/*
 * Enumerates the connection states an asynchronous socket reports through its state stream.
 */
namespace RallaRex.View.Interfaces.Enums
{
  public enum AsyncSocketState
  {
    Close,
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    Stopping,
    Stopped,
    Idle
  }
}
