/*
 * Contract for building a menu: entries are added either with a command or by a screen type
 * constrained to IScreen, each with text, a rank string and an optional icon, and the menu is read
 * back as a read-only collection.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace RallaRex.View.Interfaces
{
  public interface IMenuService
  {
    void AddMenuItem(string text, string rank, ICommand command);
    void AddMenuItem(string text, string rank, ICommand command, string icon);
    void AddMenuScreen<T>(string text, string rank) where T : IScreen;
    void AddMenuScreen<T>(string text, string rank, string icon) where T : IScreen;
    IReadOnlyCollection<IMenuItem> Menu { get; }
  }
}
