/*
 * Holds a window's position, size and state, with the state set to maximized until it is assigned.
 */
using System.Windows;

namespace RallaRex.View.Interfaces.Models
{
  public class WindowSettings
  {
    public double WindowLeft { get; set; }
    public double WindowHeight { get; set; }
    public double WindowTop { get; set; }
    public double WindowWidth { get; set; }
    public WindowState WindowState { get; set; } = WindowState.Maximized;
  }
}
