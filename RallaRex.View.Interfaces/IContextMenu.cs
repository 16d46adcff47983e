/*
 * Contract for objects that expose their context menu entries as a collection view.
 */
using System.ComponentModel;

namespace RallaRex.View.Interfaces
{
  public interface IContextMenu
  {
    ICollectionView ContextMenuItems { get; }
  }
}
