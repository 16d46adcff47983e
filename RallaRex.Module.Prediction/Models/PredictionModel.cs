/*
 * Holds one row's actual value and the model's predicted score for it.
 */
using Microsoft.ML.Data;

namespace RallaRex.Module.Prediction.Models
{
  public class PredictionModel
  {
    public float Original { get; set; }

    /// <summary>
    /// Binds to ML.NET's "Score" output column when predictions are read back.
    /// </summary>
    [ColumnName("Score")]
    public float Predicted { get; set; }

    /// <summary>
    /// Predicted 12 against actual 10 gives 2, so a positive value means an overestimate.
    /// </summary>
    public float Delta { get => Predicted - Original; }
  }
}
