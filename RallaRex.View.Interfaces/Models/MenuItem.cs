/*
 * Immutable menu entry that is either a separator or a text entry with a command and parameter;
 * child entries, when given, are copied into an observable collection whose default view sorts
 * them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace RallaRex.View.Interfaces.Models
{
  public class MenuItem
  {
    /// <summary>
    /// Text, Command, CommandParameter and MenuItems stay null with this constructor.
    /// </summary>
    public MenuItem(bool isSeparator, int sorting = 0)
    {
      IsSeparator = isSeparator;
      Sorting = sorting;
    }

    /// <summary>
    /// Sorting defaults to int.MaxValue, so children given no rank sort after ranked ones.
    /// </summary>
    public MenuItem(string text, ICommand command, object commandParameter = null, IEnumerable<MenuItem> menuItems = null, int sorting = int.MaxValue)
    {
      Text = text;
      Command = command;
      CommandParameter = commandParameter;
      Sorting = sorting;

      // Without children, MenuItems stays null rather than empty.
      if (menuItems == null)
      {
        return;
      }
      MenuItems = new ObservableCollection<MenuItem>(menuItems);
      // The sort lives on the shared default view, so bindings see children ordered by Sorting,
      // then Text: (1,"Save") comes before (2,"Copy"), which comes before (2,"Open").
      var groupView = CollectionViewSource.GetDefaultView(MenuItems);
      groupView.SortDescriptions.Add(new SortDescription("Sorting", ListSortDirection.Ascending));
      groupView.SortDescriptions.Add(new SortDescription("Text", ListSortDirection.Ascending));
    }

    public string Text { get; }
    public bool IsSeparator { get; }
    public ICommand Command { get; }
    public object CommandParameter { get; }
    public int Sorting { get; }
    public ObservableCollection<MenuItem> MenuItems { get; }
  }
}
