/*
 * Contract for raising desktop alerts, either from a header, content, optional icon and command or
 * from an exception, and for receiving window position changes as window settings.
 */
using System;
using System.Windows.Input;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.View.Interfaces
{
  public interface IDesktopAlertService
  {
    void AddDesktopAlert(string header, object content, string icon = "", ICommand command = null);
    void AddDesktopAlert(Exception exception, bool log = false);
    void PositionChanged(WindowSettings windowSettings);
  }
}
