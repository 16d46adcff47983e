/*
 * Builds and assesses an ML.NET FastForest regression model through the injected MLContext.
 * CreateModel concatenates the named feature columns into "Features", copies the target column to
 * "Label", normalizes "Features", caches the rows and fits the forest. It returns the unfitted
 * pipeline as well, so that CrossValidate can refit it on each fold. Evaluate accepts only the
 * transformer chain this pipeline produces. It scores the data, then computes regression metrics
 * and permutation feature importance from the final predictor.
 */
using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Transforms;
using RallaRex.Module.Prediction.Interfaces;
using System;
using System.Collections.Immutable;
using System.Linq;
using static Microsoft.ML.TrainCatalogBase;

namespace RallaRex.Module.Prediction.Trainers
{
  public class FastForestModelTrainer : IModelTrainer
  {
    private readonly MLContext _context;

    public FastForestModelTrainer(MLContext context)
    {
      _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    public string DisplayName => "Fast Forest";

    public (IEstimator<ITransformer> pipeline, ITransformer model) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
    {
      var trainer = _context.Regression.Trainers.FastForest();
      // The "Label" copy and the later steps are marked TrainTest, which flags them as needed for
      // training and evaluation but not for scoring. The cache checkpoint keeps the normalized
      // rows in memory, so the trainer's repeated passes reuse them.
      var pipeline = _context.Transforms.Concatenate("Features", features)
          .Append(_context.Transforms.CopyColumns("Label", predict), TransformerScope.TrainTest)
          .Append(_context.Transforms.Normalize("Features", mode: normalizerMode), TransformerScope.TrainTest).AppendCacheCheckpoint(_context)
          .Append(trainer, TransformerScope.TrainTest);
      return (pipeline, pipeline.Fit(dataView));
    }

    public (RegressionMetrics metrics, ImmutableArray<RegressionMetricsStatistics> statistics) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
    {
      // A model from any other trainer, for example a FastTree chain, fails this type test and
      // leads to the exception below.
      if (model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.FastTree.FastForestRegressionModelParameters>> transformer)
      {
        var scoredData = model.Transform(dataView);

        var metrics = _context.Regression.Evaluate(scoredData, "Label", "Score"); // EVALUATE

        // Uses only the last transformer and feeds it data that is already scored. The statistics
        // follow the slot order of "Features", which is the order of the features array.
        var statistics = _context.Regression.PermutationFeatureImportance(transformer.LastTransformer, scoredData, permutationCount: permutationCount);

        return (metrics, statistics);
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(model));
      }
    }

    public System.Collections.Generic.IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds)
    {
      // Keeps each fold's metrics and drops the per-fold models and scored data. Three folds yield
      // three metric sets.
      return _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds).Select(x => x.Metrics);
    }
  }
}
