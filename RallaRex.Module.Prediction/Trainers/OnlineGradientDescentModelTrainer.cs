/*
 * Trains an online gradient descent linear regressor through ML.NET and reports its quality.
 * CreateModel's estimator feeds CrossValidate, and its fitted chain feeds Evaluate. Evaluate
 * combines plain regression metrics with permutation feature importance. The MLContext given at
 * construction is shared by every call.
 */
using System;
using System.Linq;
using System.Collections.Immutable;

using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Transforms;

using RallaRex.Module.Prediction.Interfaces;

namespace RallaRex.Module.Prediction.Trainers
{
    public class OnlineGradientDescentModelTrainer : IModelTrainer
    {
        private readonly MLContext _context;

        public OnlineGradientDescentModelTrainer(MLContext context)
            => _context = context ?? throw new ArgumentNullException(nameof(context));

        public string DisplayName => "Online Gradient Descent";

        public (IEstimator<ITransformer>, ITransformer) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
        {
            var trainer = _context.Regression.Trainers.OnlineGradientDescent();

            // The features are joined into the default Features column and then normalized. The
            // target is copied to Label, which the trainer reads by default. The cache checkpoint
            // stores the prepared rows so each training pass reuses them.
            var pipeline = _context.Transforms.Concatenate("Features", features)
                     .Append(_context.Transforms.CopyColumns("Label", predict))
                     .Append(_context.Transforms.Normalize("Features", mode: normalizerMode))
                     .AppendCacheCheckpoint(_context)
                     .Append(trainer);

            return (pipeline, pipeline.Fit(dataView));
        }

        public (RegressionMetrics, ImmutableArray<RegressionMetricsStatistics>) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
        {
            // Only the parameter type of the final transformer is checked. Any chain ending in a
            // LinearRegressionModelParameters predictor is accepted, and anything else throws
            // before scoring.
            if (!(model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.LinearRegressionModelParameters>> t))
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }

            var prediction = model.Transform(dataView);
            var metrics = _context.Regression.Evaluate(prediction, labelColumnName: "Label", scoreColumnName: "Score");

            ImmutableArray<RegressionMetricsStatistics> permutationMetrics = _context.Regression.PermutationFeatureImportance(t.LastTransformer, prediction, permutationCount: permutationCount);

            return (metrics, permutationMetrics);
        }

        public System.Collections.Generic.IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds)
            => _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds, labelColumnName: "Label").Select((x) => x.Metrics);
    }
}
