using System;
using Microsoft.ML;
using Microsoft.ML.Transforms;

namespace RallaRex.Module.Prediction
{
  /// <summary>
  /// The normalizers offered on the prediction screen; MinMax is the default.
  /// </summary>
  public enum NormalizerMode
  {
    MinMax,
    MeanVariance,
    LogMeanVariance,
    Binning,
    SupervisedBinning
  }

  public static class NormalizerModeExtensions
  {
    /// <summary>
    /// Normalizes the column in place with the chosen normalizer; supervised binning bins by the
    /// "Label" column.
    /// </summary>
    public static NormalizingEstimator Normalize(this TransformsCatalog catalog, string outputColumnName, NormalizerMode mode)
    {
      switch (mode)
      {
        case NormalizerMode.MinMax:
          return catalog.NormalizeMinMax(outputColumnName);
        case NormalizerMode.MeanVariance:
          return catalog.NormalizeMeanVariance(outputColumnName);
        case NormalizerMode.LogMeanVariance:
          return catalog.NormalizeLogMeanVariance(outputColumnName);
        case NormalizerMode.Binning:
          return catalog.NormalizeBinning(outputColumnName);
        case NormalizerMode.SupervisedBinning:
          return catalog.NormalizeSupervisedBinning(outputColumnName, labelColumnName: "Label");
        default:
          throw new ArgumentOutOfRangeException(nameof(mode));
      }
    }
  }
}
