/*
 * Contract for a menu entry with text, rank, icon and command, holding child entries in an
 * observable collection so that menus form a tree.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace RallaRex.View.Interfaces
{
  public interface IMenuItem
  {
    string Text { get; set; }
    int Rank { get; set; }
    string Icon { get; set; }
    ICommand Command { get; set; }
    object CommandParameter { get; set; }
    ObservableCollection<IMenuItem> MenuItems { get; }
  }
}
