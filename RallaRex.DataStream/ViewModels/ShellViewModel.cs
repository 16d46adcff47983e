/*
 * Exposes the injected menu service so the shell view can bind to it.
 */
using RallaRex.View.Interfaces;

namespace RallaRex.DataStream.ViewModels
{
  public class ShellViewModel
  {
    public IMenuService MenuService { get; }

    public ShellViewModel(IMenuService menuService)
    {
      MenuService = menuService;
    }
  }
}
