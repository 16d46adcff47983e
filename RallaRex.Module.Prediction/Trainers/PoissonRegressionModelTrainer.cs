/*
 * Trains a Poisson regression model with the L-BFGS trainer in ML.NET and measures it. The
 * estimator from CreateModel can be passed to CrossValidate, and the fitted chain to Evaluate.
 * Evaluate pairs regression metrics with per-feature permutation importance. One MLContext from
 * the constructor backs every operation.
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
    public class PoissonRegressionModelTrainer : IModelTrainer
    {
        private readonly MLContext _context;

        public PoissonRegressionModelTrainer(MLContext context)
            => _context = context ?? throw new ArgumentNullException(nameof(context));

        public string DisplayName => "Poisson Regression";

        public (IEstimator<ITransformer>, ITransformer) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
        {
            var trainer = _context.Regression.Trainers.LbfgsPoissonRegression();

            // Copying the predict column to Label and concatenating the inputs into Features
            // matches the column names the trainer reads by default. The cache checkpoint keeps
            // the normalized rows for the trainer's iterations.
            var pipeline = _context.Transforms.Concatenate("Features", features)
                     .Append(_context.Transforms.CopyColumns("Label", predict))
                     .Append(_context.Transforms.Normalize("Features", mode: normalizerMode))
                     .AppendCacheCheckpoint(_context)
                     .Append(trainer);

            return (pipeline, pipeline.Fit(dataView));
        }

        public (RegressionMetrics, ImmutableArray<RegressionMetricsStatistics>) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
        {
            // A chain whose last step is not a Poisson regression prediction transformer throws,
            // since that typed step is passed to the permutation call.
            if (!(model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.PoissonRegressionModelParameters>> t))
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }

            var prediction = model.Transform(dataView);
            // Label comes from the pipeline's copy step and Score from the trainer, so both exist
            // only on data passed through a model built this way.
            var metrics = _context.Regression.Evaluate(prediction, labelColumnName: "Label", scoreColumnName: "Score");

            ImmutableArray<RegressionMetricsStatistics> permutationMetrics = _context.Regression.PermutationFeatureImportance(t.LastTransformer, prediction, permutationCount: permutationCount);

            return (metrics, permutationMetrics);
        }

        public System.Collections.Generic.IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds)
            => _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds, labelColumnName: "Label").Select((x) => x.Metrics);
    }
}
