/*
 * Wraps an untyped sequence of rows and keeps the reference it was given.
 */
using System.Collections;

namespace RallaRex.Module.Prediction.Models
{
  public class CorrelationDataModel
  {
    public IEnumerable Data { get; }

    public CorrelationDataModel(IEnumerable data)
    {
      Data = data;
    }
  }
}
