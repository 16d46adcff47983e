/*
 * Builds and assesses an ML.NET FastTree regression model through the injected MLContext. It
 * follows the same sequence as the forest trainer: fit a concatenate, normalize and cache pipeline
 * that has a copied "Label", then score and measure with metrics and permutation feature
 * importance. CrossValidate refits the unfitted pipeline on each fold.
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
  public class FastTreeModelTrainer : IModelTrainer
  {
    private readonly MLContext _context;

    public FastTreeModelTrainer(MLContext context)
    {
      _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    public string DisplayName => "Fast Tree";

    public (IEstimator<ITransformer> pipeline, ITransformer model) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
    {
      var trainer = _context.Regression.Trainers.FastTree();
      // In this trainer, normalization and the cache checkpoint come before the "Label" copy. The
      // label values are still a plain copy of the target column.
      var pipeline = _context.Transforms.Concatenate("Features", features)
          .Append(_context.Transforms.Normalize("Features", mode: normalizerMode), TransformerScope.TrainTest).AppendCacheCheckpoint(_context)
          .Append(_context.Transforms.CopyColumns("Label", predict), TransformerScope.TrainTest)
          .Append(trainer, TransformerScope.TrainTest);
      return (pipeline, pipeline.Fit(dataView));
    }

    public (RegressionMetrics metrics, ImmutableArray<RegressionMetricsStatistics> statistics) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
    {
      // Only a chain that ends in a FastTree regression predictor passes this test. A FastForest
      // model throws here.
      if (model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.FastTree.FastTreeRegressionModelParameters>> transformer)
      {
        // EVALUATE
        var scoredData = model.Transform(dataView);
        var metrics = _context.Regression.Evaluate(scoredData, "Label", "Score");
        // The statistics are indexed by "Features" slot, in the order of the features array.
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
      // Returns one metrics set per fold and discards the fold models.
      return _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds).Select(x => x.Metrics);
    }
  }
}
