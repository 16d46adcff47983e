/*
 * Trains a stochastic dual coordinate ascent linear regressor through ML.NET and evaluates it.
 * CreateModel returns the estimator, reused by CrossValidate, along with the fitted chain that
 * Evaluate expects. Evaluate returns regression metrics together with permutation importance per
 * feature slot. All work runs on the MLContext passed in.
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
    public class StochasticDualCoordinateAscentModelTrainer : IModelTrainer
    {
        private readonly MLContext _context;

        /// <summary>
        /// A null context is refused here, so every later call can rely on _context.
        /// </summary>
        public StochasticDualCoordinateAscentModelTrainer(MLContext context)
            => _context = context ?? throw new ArgumentNullException(nameof(context));

        public string DisplayName => "Stochastic Dual Coordinate Ascent";

        public (IEstimator<ITransformer>, ITransformer) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
        {
            var trainer = _context.Regression.Trainers.Sdca();

            // The Sdca trainer reads Label and Features by default, so both are produced here.
            // Caching after normalization spares the trainer from recomputing the transforms on
            // each pass.
            var pipeline = _context.Transforms.Concatenate("Features", features)
                     .Append(_context.Transforms.CopyColumns("Label", predict))
                     .Append(_context.Transforms.Normalize("Features", mode: normalizerMode))
                     .AppendCacheCheckpoint(_context)
                     .Append(trainer);

            return (pipeline, pipeline.Fit(dataView));
        }

        public (RegressionMetrics, ImmutableArray<RegressionMetricsStatistics>) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
        {
            // Only the final predictor's parameter type is matched. A chain ending in any
            // non-linear-regression predictor throws.
            if (!(model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.LinearRegressionModelParameters>> t))
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }

            var prediction = model.Transform(dataView);
            var metrics = _context.Regression.Evaluate(prediction, labelColumnName: "Label", scoreColumnName: "Score");

            // Importance is measured on the transformed rows, shuffling each Features slot
            // permutationCount times.
            ImmutableArray<RegressionMetricsStatistics> permutationMetrics = _context.Regression.PermutationFeatureImportance(t.LastTransformer, prediction, permutationCount: permutationCount);

            return (metrics, permutationMetrics);
        }

        public System.Collections.Generic.IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds)
            => _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds, labelColumnName: "Label").Select((x) => x.Metrics);
    }
}
