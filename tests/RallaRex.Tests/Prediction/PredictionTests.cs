/*
 * Tests the ML.NET prediction module. Each trainer registered by PredictionModule goes through
 * training, evaluation with per-feature statistics, cross-validation, prediction, and saving and
 * reloading. Other tests publish cross-validation folds to the aggregate view model, check feature
 * ranking, reject a model from another trainer and fail on empty data. Rows follow Y = 2A + B,
 * each test builds a fresh Unity container with the connection services and trainers, and trainers
 * are picked by DisplayName. The last test builds a row type at run time and resolves a matching
 * PredictionService from the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using Microsoft.ML;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Connection;
using RallaRex.Module.Prediction;
using RallaRex.Module.Prediction.Interfaces;
using RallaRex.Module.Prediction.ViewModels;
using RallaRex.Tests.PollingModules;
using Telerik.Windows.Data;
using Unity;
using Xunit;

namespace RallaRex.Tests.Prediction
{
    public class PredictionTests
    {
        public class Row
        {
            public float A { get; set; }
            public float B { get; set; }
            public float Y { get; set; }
        }

        /// <summary>
        /// Y = 2A + B on 60 generated rows; B carries little of Y's spread.
        /// </summary>
        private static List<Row> CreateRows(int count = 60)
        {
            // For i = 5 this gives A = 5, B = 2 and Y = 12; B only cycles through 0 to 2 while A
            // grows with i.
            return Enumerable.Range(0, count).Select(i => new Row { A = i, B = i % 3, Y = 2 * i + i % 3 }).ToList();
        }

        private static IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();
            // Logger.None is registered as the Serilog.ILogger, so resolved services log nothing.
            container.RegisterInstance<Serilog.ILogger>(Serilog.Core.Logger.None);
            ConnectionModule.RegisterServices(container);
            PredictionModule.RegisterTrainers(container);
            return container;
        }

        /// <summary>
        /// One theory case per registered trainer, passed by DisplayName so each case resolves its
        /// own trainer in a fresh container.
        /// </summary>
        public static IEnumerable<object[]> Trainers => CreateContainer().ResolveAll<IModelTrainer>().Select(x => new object[] { x.DisplayName });

        [Fact]
        public void RegisterTrainers_YieldsSevenDistinctTrainers()
        {
            var names = CreateContainer().Resolve<IEnumerable<IModelTrainer>>().Select(x => x.DisplayName).ToList();
            // Distinct names also make the Single lookups by DisplayName unambiguous.
            Assert.Equal(7, names.Distinct().Count());
        }

        [Theory]
        [MemberData(nameof(Trainers))]
        public void Trainer_TrainsEvaluatesCrossValidatesAndPredicts(string displayName)
        {
            var container = CreateContainer();
            var trainer = container.ResolveAll<IModelTrainer>().Single(x => x.DisplayName == displayName);
            var service = container.Resolve<PredictionService<Row>>();
            // 0.2 puts a fifth of the 60 rows in the test set.
            var trainTest = service.Split(CreateRows(), 0.2);

            // The pipeline is what CrossValidate takes; the model is what Evaluate and Predict
            // take.
            var (pipeline, model) = trainer.CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MinMax);
            // Statistics hold one entry per feature, so two here for A and B.
            var (metrics, statistics) = trainer.Evaluate(model, trainTest.TestDataView, 1);
            // Folds are taken over the full data view, not only the training part.
            var folds = trainer.CrossValidate(pipeline, trainTest.DataView, 3);
            var predictions = service.Predict(model, "Y", trainTest.TestData).ToList();

            Assert.False(double.IsNaN(metrics.RSquared));
            Assert.Equal(2, statistics.Length);
            Assert.Equal(3, folds.Count());
            var testRows = trainTest.TestData.Cast<Row>().ToList();
            Assert.NotEmpty(testRows);
            // Predict returns each test row's actual Y as Original, in test row order.
            Assert.Equal(testRows.Select(x => x.Y), predictions.Select(x => x.Original));
        }

        [Theory]
        [MemberData(nameof(Trainers))]
        public void SavedModel_OpensToTheSamePredictions(string displayName)
        {
            var container = CreateContainer();
            var context = container.Resolve<MLContext>();
            var service = container.Resolve<PredictionService<Row>>();
            var trainTest = service.Split(CreateRows(), 0.2);
            var (_, model) = container.ResolveAll<IModelTrainer>().Single(x => x.DisplayName == displayName).CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MinMax);
            // A unique temp file name keeps theory cases apart, and the finally deletes the file
            // even when the assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            try
            {
                // Saved with the training schema; Load reports the schema back through the
                // discarded out parameter.
                context.Model.Save(model, trainTest.TrainDataView.Schema, path);
                var opened = context.Model.Load(path, out _);

                // The reloaded model must predict exactly the same values as the one in memory.
                Assert.Equal(service.Predict(model, "Y", trainTest.TestData).Select(x => x.Predicted), service.Predict(opened, "Y", trainTest.TestData).Select(x => x.Predicted));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CrossValidationFolds_ReachTheAggregateViewModel()
        {
            var container = CreateContainer();
            var trainer = container.ResolveAll<IModelTrainer>().Single(x => x.DisplayName == "Fast Tree");
            var trainTest = container.Resolve<PredictionService<Row>>().Split(CreateRows(), 0.2);
            var (pipeline, _) = trainer.CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MinMax);
            var eventAggregator = new ReactiveEventAggregator();
            // Every ISchedulerProvider member answers ImmediateScheduler, so the view model
            // handles the published folds synchronously and the assertions can follow Publish at
            // once.
            var viewModel = new PredictionAggregateViewModel(eventAggregator, Stand.Of<ISchedulerProvider>((method, args) => ImmediateScheduler.Instance));

            var folds = trainer.CrossValidate(pipeline, trainTest.DataView, 3);
            eventAggregator.Publish(folds);

            // Folds are keyed from 1 in fold order and keep each fold's RootMeanSquaredError.
            Assert.Equal(new[] { 1, 2, 3 }, viewModel.Folds.Select(x => x.Key));
            Assert.Equal(folds.Select(x => x.RootMeanSquaredError), viewModel.Folds.Select(x => x.Value.RootMeanSquaredError));
        }

        [Fact]
        public void FeatureImportance_RanksTheInformativeFeatureFirst()
        {
            var container = CreateContainer();
            var trainer = container.ResolveAll<IModelTrainer>().Single(x => x.DisplayName == "Fast Tree");
            // 200 rows instead of the default 60.
            var trainTest = container.Resolve<PredictionService<Row>>().Split(CreateRows(200), 0.2);
            var (_, model) = trainer.CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MinMax);

            // statistics[0] is taken for A and statistics[1] for B, following the order of the
            // feature list.
            var (_, statistics) = trainer.Evaluate(model, trainTest.TestDataView, 3);

            // Absolute values are compared because the mean change in R squared can be negative.
            Assert.True(Math.Abs(statistics[0].RSquared.Mean) > Math.Abs(statistics[1].RSquared.Mean));
        }

        [Fact]
        public void Evaluate_RejectsAModelOfAnotherTrainer()
        {
            var container = CreateContainer();
            var trainers = container.ResolveAll<IModelTrainer>().ToList();
            var trainTest = container.Resolve<PredictionService<Row>>().Split(CreateRows(), 0.2);
            // The model comes from Fast Tree, with MeanVariance normalization, and is passed to
            // the Fast Forest trainer.
            var (_, model) = trainers.Single(x => x.DisplayName == "Fast Tree").CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MeanVariance);

            // Evaluate rejects, with ArgumentOutOfRangeException, a model that its own trainer did
            // not build.
            Assert.Throws<ArgumentOutOfRangeException>(() => trainers.Single(x => x.DisplayName == "Fast Forest").Evaluate(model, trainTest.TestDataView, 1));
        }

        [Fact]
        public void TooFewRows_FailToTrain()
        {
            var container = CreateContainer();
            var trainer = container.ResolveAll<IModelTrainer>().Single(x => x.DisplayName == "Fast Tree");
            // An empty row list still splits; training on it throws, and any exception type is
            // accepted.
            var trainTest = container.Resolve<PredictionService<Row>>().Split(new List<Row>(), 0.2);

            Assert.ThrowsAny<Exception>(() => trainer.CreateModel(new[] { "A", "B" }, "Y", trainTest.TrainDataView, NormalizerMode.MinMax));
        }

        [Fact]
        public void DynamicRowType_IsServedByAPredictionServiceFromTheContainer()
        {
            // CreateClass builds a type with float properties A, B and Y; CreateParentClass gives
            // a service type whose instance reports that row type as ModelType.
            var rowType = DynamicExpression.CreateClass(new[] { "A", "B", "Y" }.Select(x => new DynamicProperty(x, typeof(float))));
            var serviceType = DynamicExpression.CreateParentClass(rowType);

            var service = (IPredictionService)CreateContainer().Resolve(serviceType);

            Assert.Equal(rowType, service.ModelType);
            // DeclaredOnly leaves out inherited properties, so only the three generated ones are
            // compared, in declaration order.
            Assert.Equal(new[] { "A", "B", "Y" }, rowType.GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Select(x => x.Name));
            // The list and its rows are built by reflection because the row type exists only at
            // run time.
            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rowType));
            foreach (var source in CreateRows())
            {
                var row = Activator.CreateInstance(rowType);
                rowType.GetProperty("A").SetValue(row, source.A);
                rowType.GetProperty("B").SetValue(row, source.B);
                rowType.GetProperty("Y").SetValue(row, source.Y);
                rows.Add(row);
            }

            // Split is invoked by reflection because the service type exists only at run time; it
            // returns a TrainTestModel.
            var trainTest = (RallaRex.Module.Prediction.Models.TrainTestModel)serviceType.GetMethod("Split").Invoke(service, new object[] { rows, 0.2 });
            Assert.NotNull(trainTest.TrainDataView);
        }
    }
}
