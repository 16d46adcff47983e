/*
 * Builds, scores and cross-validates a FastTree Tweedie regression model through ML.NET.
 * CreateModel returns both the unfitted pipeline and its fitted model. Evaluate accepts that
 * fitted model, and CrossValidate refits the pipeline. All three go through the one MLContext held
 * from construction.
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
    public class FastTreeTweedieModelTrainer : IModelTrainer
    {
        private readonly MLContext _context;

        public FastTreeTweedieModelTrainer(MLContext context)
            => _context = context ?? throw new ArgumentNullException(nameof(context));

        public string DisplayName => "Fast Tree Tweedie";

        public (IEstimator<ITransformer>, ITransformer) CreateModel(string[] features, string predict, IDataView dataView, NormalizerMode normalizerMode)
        {
            var trainer = _context.Regression.Trainers.FastTreeTweedie();

            // The trainer reads the default Label and Features columns, so the target is copied
            // and the features are concatenated under those names. The cache checkpoint keeps the
            // normalized rows so that training passes do not rerun the earlier steps.
            var pipeline = _context.Transforms.Concatenate("Features", features)
                     .Append(_context.Transforms.CopyColumns("Label", predict))
                     .Append(_context.Transforms.Normalize("Features", mode: normalizerMode))
                     .AppendCacheCheckpoint(_context)
                     .Append(trainer);

            return (pipeline, pipeline.Fit(dataView));
        }

        public (RegressionMetrics, ImmutableArray<RegressionMetricsStatistics>) Evaluate(ITransformer model, IDataView dataView, int permutationCount)
        {
            // A model whose chain does not end in a FastTree Tweedie prediction transformer is
            // rejected, because the permutation call below needs that typed last step.
            if (!(model is TransformerChain<RegressionPredictionTransformer<Microsoft.ML.Trainers.FastTree.FastTreeTweedieModelParameters>> t))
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
