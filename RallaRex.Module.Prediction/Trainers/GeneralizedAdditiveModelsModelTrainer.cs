/*
 * Fits a generalized additive regression model with ML.NET, then scores it or cross-validates it.
 * CreateModel hands back the pipeline together with its fitted result. Evaluate expects that
 * fitted chain, while CrossValidate takes the pipeline. Every step uses the MLContext supplied to
 * the constructor.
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
    public class GeneralizedAdditiveModelsModelTrainer : IModelTrainer
    {
        private readonly MLContext _context;

        public GeneralizedAdditiveModelsModelTrainer(MLContext context)
            => _context = context ?? throw new ArgumentNullException(nameof(context));

        public string DisplayName => "Generalized Additive Models";

        public (IEstimator<ITransformer>, ITransformer) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
        {
            var trainer = _context.Regression.Trainers.Gam();

            // Label and Features are the names the Gam trainer reads by default, so the predict
            // column is copied and the feature columns joined under them. The cache checkpoint
            // holds the normalized rows for the trainer's repeated passes.
            var pipeline = _context.Transforms.Concatenate("Features", features)
                     .Append(_context.Transforms.CopyColumns("Label", predict))
                     .Append(_context.Transforms.Normalize("Features", mode: normalizerMode))
                     .AppendCacheCheckpoint(_context)
                     .Append(trainer);

            return (pipeline, pipeline.Fit(dataView));
        }

        public (RegressionMetrics, ImmutableArray<RegressionMetricsStatistics>) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
        {
            // Only a chain ending in a GAM regression prediction transformer passes. A model
            // fitted by any other trainer throws here instead of being scored.
            if (!(model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.FastTree.GamRegressionModelParameters>> t))
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }

            var prediction = model.Transform(dataView);
            var metrics = _context.Regression.Evaluate(prediction, labelColumnName: "Label", scoreColumnName: "Score");

            // Permutation importance runs on the already-transformed rows. It shuffles each
            // Features slot permutationCount times and reports the change in metrics per slot.
            ImmutableArray<RegressionMetricsStatistics> permutationMetrics = _context.Regression.PermutationFeatureImportance(t.LastTransformer, prediction, permutationCount: permutationCount);

            return (metrics, permutationMetrics);
        }

        public System.Collections.Generic.IEnumerable<RegressionMetrics> CrossValidate(IEstimator<ITransformer> pipeline, IDataView dataView, int numberFolds)
            => _context.Regression.CrossValidate(dataView, pipeline, numberOfFolds: numberFolds, labelColumnName: "Label").Select((x) => x.Metrics);
    }
}
