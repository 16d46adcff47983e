/*
 * Covariant contract for wrappers that hand out the model they wrap.
 */
namespace RallaRex.View.Interfaces
{
  public interface IModelWrapper<out T>
  {
    T GetModel();
  }
}
