/*
 * Contract for navigating a named region to a view type with parameters, or to a view-model type.
 */
using Prism.Regions;

namespace RallaRex.View.Interfaces
{
  public interface IWindowManager
  {
    void ViewNavigation<T>(string regionName, NavigationParameters navigationParameters);
    void ViewModelNavigation<T>(string regionName);
  }
}
