/*
 * Pairs feature column names with the per-feature permutation importance statistics; the
 * constructor stores both as given and does not check that their lengths match.
 */
using Microsoft.ML;
using Microsoft.ML.Data;
using System.Collections.Immutable;

namespace RallaRex.Module.Prediction.Models
{
  public class FeatureImportanceModel
  {
    public string[] Columns { get; }

    public ImmutableArray<RegressionMetricsStatistics> Statistics { get; }

    public FeatureImportanceModel(string[] columns, ImmutableArray<RegressionMetricsStatistics> statistics)
    {
      Columns = columns;
      Statistics = statistics;
    }
  }
}
