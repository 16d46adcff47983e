/*
 * Defines the contract for a regression trainer. CreateModel returns both the unfitted pipeline
 * and its fitted model, Evaluate scores data with that model, and CrossValidate reuses the
 * pipeline.
 */
using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Transforms;
using System.Collections.Generic;
using System.Collections.Immutable;
using static Microsoft.ML.TrainCatalogBase;

namespace RallaRex.Module.Prediction.Interfaces
{
  public interface IModelTrainer
  {
    string DisplayName { get; }

    (IEstimator<ITransformer> pipeline, ITransformer model) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode);
    (RegressionMetrics metrics, ImmutableArray<RegressionMetricsStatistics> statistics) Evaluate(ITransformer model, IDataView dataView, int permutationCount);
    /// <summary>
    /// Takes the unfitted pipeline from CreateModel rather than the fitted model, because
    /// cross-validation fits it again on each fold.
    /// </summary>
    IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds);
  }
}
