/*
 * Drives a prediction screen. It loads areas on first navigation and reloads numeric
 * characteristics as features when the area or include flags change. It then trains, evaluates,
 * saves or opens an ML.NET model over data for the chosen area and time range. Two DynamicData
 * caches feed read-only collections bound on the dispatcher, and Features is sorted by name.
 * Execute builds a row type of floats from the chosen feature names and resolves an
 * IPredictionService for it. It publishes correlation data, metrics, optional cross-validation
 * results, importance and predictions through the event aggregator. The fields _model and _schema
 * are shared by training, Open, Save and AddCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommonServiceLocator;
using DynamicData;
using DynamicData.Binding;
using JetBrains.Annotations;
using Microsoft.ML;
using Microsoft.ML.Transforms;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Prediction.Interfaces;
using RallaRex.Module.Prediction.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Events;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using Telerik.Windows.Data;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class PredictionViewModel : ReactiveScreen
    {
        #region Constructor

        /// <summary>
        /// The logger, dialog service and alert service go straight to the base screen. Every other
        /// dependency is null-checked here.
        /// </summary>
        public PredictionViewModel(
            ISimpleGetDataAccess<Area> areaDataAccess, 
            IPredictiveCorrelationDataAccess correlationDataAccess,
            IEnumerable<IModelTrainer> modelTrainers, 
            MLContext mlContext,
            IReactiveEventAggregator eventAggregator,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService) : base("Prediction", logger, dialogService, desktopAlertService)
        {
            _areaDataAccess = areaDataAccess ?? throw new ArgumentNullException(nameof(areaDataAccess));
            _correlationDataAccess = correlationDataAccess ?? throw new ArgumentNullException(nameof(correlationDataAccess));
            if (modelTrainers == null)
            {
                throw new ArgumentNullException(nameof(modelTrainers));
            }

            _mlContext = mlContext ?? throw new ArgumentNullException(nameof(mlContext));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

            // Areas are keyed by AreaId. If the data access returns two areas with the same id,
            // the one added last is kept.
            _areaCache = new SourceCache<Area, short>(area => area.AreaId);

            // Changes reach AreaCollection on the dispatcher, so a bound view is updated on the UI
            // thread. The subscription lasts until CompositeDisposable is disposed.
            _areaCache.Connect()
                .ObserveOnDispatcher()
                .Bind(out _areaCollection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // ModelTrainers is a list built from the injected sequence, so that sequence is
            // enumerated only here.
            ModelTrainers =  new List<IModelTrainer>(modelTrainers);

            // SelectedNormalizer starts at the enum's default value, not at a member picked from
            // this list.
            Normalizers = EnumDataSource.FromType<NormalizerMode>().ToList();

            _featuresCache = new SourceCache<NumericStdChar, short>(sc => sc.StdCharId);


            // Each characteristic becomes a new FeatureWrapperViewModel, so every reload resets
            // the Selected and Predict choices. Items are sorted by FeatureName. A batch of more
            // than 100 changes reaches the view as a single reset.
            _featuresCache.Connect()
                .Transform(x => new FeatureWrapperViewModel(x))
                .ObserveOnDispatcher()
                .Sort(SortExpressionComparer<FeatureWrapperViewModel>.Ascending(x => x.FeatureName),SortOptimisations.None, 100)
                .Bind(out _features)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // Starts a new model. It offers to save the current model first and then drops it.
            AddCommand =
                ReactiveCommand
                    .Create(
                        () =>
                        { 
                            // A null dialog result counts as "No"; either way the screen starts
                            // without a model.
                            if (true == DialogService.ConfirmDialog("Save Changes", "Do you want to save changes to your existing model?", "Yes", "No"))
                            {
                                Save();
                            }

                            // Until a model is trained or opened again, Save has no model to
                            // write.
                            _model = null;
                            _schema = null;
                        }, outputScheduler: null).DisposeWith(CompositeDisposable);

            // Runs only while a trainer is selected. The argument true makes Execute train a new
            // model before predicting.
            ExecuteCommand =
                ReactiveCommand
                    .CreateFromTask(() => Execute(true), 
                                            this.WhenAnyValue( x => x.SelectedModelTrainer)
                                                .Select(x => x != null))
                    .DisposeWith(CompositeDisposable);

            FeaturesCommand =
                ReactiveCommand
                    .CreateFromTask(LoadFeatures)
                    .DisposeWith(CompositeDisposable);

            // IsFeaturesBusy is true while a feature load is running.
            FeaturesCommand
                .IsExecuting
                .ToProperty( this, x => x.IsFeaturesBusy, out _isFeaturesBusyPropertyHelper)
                .DisposeWith(CompositeDisposable);

            // The opened model scores the data chosen on the screen, as a trained one does.
            OpenCommand =
                ReactiveCommand.CreateFromTask(
                        async () =>
                        {
                            // Any dialog result other than true leaves the current model
                            // unchanged.
                            var (fileName, result) = DialogService.OpenFileDialog(string.Empty, "Zip files (*.zip)|*.zip");
                            if (true == result)
                            {
                                // Load also returns the saved schema into _schema. Both shared
                                // fields are replaced before Execute(false) uses the model.
                                _model = _mlContext.Model.Load(fileName, out _schema);
                                await Execute(false);
                            }
                        }, outputScheduler: null)
                    .DisposeWith(CompositeDisposable);

            SaveCommand =
                ReactiveCommand.Create(Save, outputScheduler: null)
                    .DisposeWith(CompositeDisposable);

            // Reloads features on the initial values and on every change of the area or any of the
            // three include flags. Changing only the time range does not reload them.
            // InvokeCommand skips a change that arrives while a load is still running.
            this.WhenAnyValue(x => x.AreaId, x => x.IncludeSecondaryStdChars, x => x.IncludePressStdChars, x => x.IncludeRundownStdChars, (s, incS, incP, incR) => s > 0)
                .Select(x => Unit.Default)
                .InvokeCommand(FeaturesCommand);
        }

        #endregion

        public ReactiveCommand<Unit, Unit> FeaturesCommand { get; }



        /// <summary>
        /// Reads characteristics for the current area, time range and include flags. It then
        /// replaces the whole feature cache in one edit, so the view gets a single change set. An
        /// empty result leaves the grid empty.
        /// </summary>
        private async Task LoadFeatures()
        {
            var results = await _correlationDataAccess.GetCharacteristicsAsync(AreaId, StartTimestamp, EndTimestamp, IncludeSecondaryStdChars, IncludePressStdChars, IncludeRundownStdChars);

            _featuresCache.Edit(inner =>
            {
                inner.Clear();
                inner.AddOrUpdate(results);
            });
        }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }
        public ReactiveCommand<Unit, Unit> SaveCommand { get; }
        public ReactiveCommand<Unit, Unit> OpenCommand { get; }

        /// <summary>
        /// Writes the screen's model with the schema it was trained on to the chosen .zip.
        /// </summary>
        private void Save()
        {
            // Any result other than true writes nothing.
            var (fileName, result) = DialogService.SaveFileDialog(string.Empty, null, "Zip files (*.zip)|*.zip", ".zip");
            if (true == result)
            {
                _mlContext.Model.Save(_model, _schema, fileName);
            }
        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Areas load only when initialized is false. Later navigations keep the list already
            // loaded.
            if (initialized)
            {
                return Task.CompletedTask;
            }
            return Load();
        }

        private async Task Load()
        {
            var areas = await _areaDataAccess.GetAsync();

            // Clearing and adding inside one Edit sends the replacement to the view as one change
            // set.
            _areaCache.Edit(inner =>
            {
                inner.Clear();
                inner.AddOrUpdate(areas);
            });
        }

        public ReactiveCommand<Unit, Unit> ExecuteCommand { get; }

        /// <summary>
        /// Order matters: the data view is built before training, training before evaluation, and
        /// predictions use the screen's model (trained here on the train split when train is set,
        /// otherwise the opened one) and are run on the test data.
        /// </summary>
        private async Task Execute(bool train)
        {
            try
            {
                // RemoveBusy in the finally block clears this busy state on both success and
                // failure.
                SetBusy("Loading Data...");

                // Inputs are the selected features other than the predicted one. For example, with
                // A, B and C selected and B marked Predict, columns is [A, C].
                var columns = Features.Where(x => x.IsSelected && !x.Predict).Select(x => x.FeatureName).ToList();

                var columnArray = columns.ToArray();

                // Single throws unless exactly one feature is marked Predict, and the catch below
                // logs and rethrows that error. The predicted feature does not have to be
                // selected.
                var predict = Features.Single(x => x.Predict);

                // The generated row type has one float property per selected column plus the
                // predicted column, ordered by name; the predicted column is never a feature.
                var dynamicType = DynamicExpression.CreateParentClass(DynamicExpression.CreateClass(columns.Concat(new[] { predict.FeatureName })
                    .OrderBy(x => x).Select(x => new DynamicProperty(x, typeof(float)))));

                // The service is looked up by the generated row type. The object registered for
                // that type must implement IPredictionService, or the cast throws.
                var service = (IPredictionService) ServiceLocator.Current.GetInstance(dynamicType);

                // RowCount (50 by default) and TrainTestSplit (0.2 by default) go to the service.
                // One call returns the full data plus the train and test views.
                var trainTest = await service.CreateDataView( AreaId, StartTimestamp, EndTimestamp, RowCount, TrainTestSplit);

                if (train)
                {
                    // Correlation data is published from all rows before training starts.
                    var correlationData = new CorrelationDataModel(trainTest.AllData);

                    _eventAggregator.Publish(correlationData);

                    // CreateModel returns the estimator used later for cross-validation and the
                    // transformer fitted on the train view.
                    var (estimator, transformer) = SelectedModelTrainer.CreateModel(columnArray, predict.FeatureName, trainTest.TrainDataView, SelectedNormalizer );

                    // The screen keeps the model and the schema of the data it was trained on,
                    // for Save.
                    _model = transformer;
                    _schema = trainTest.TrainDataView.Schema;

                    // PermutationCount (25 by default) goes to the evaluation on the test view.
                    // That evaluation also returns the permutation results used below for
                    // importance.
                    var ( metrics, permutation ) = SelectedModelTrainer.Evaluate( transformer, trainTest.TestDataView, PermutationCount);

                    _eventAggregator.Publish(metrics);

                    if (CrossValidate)
                    {
                        // Cross-validation gets the estimator, the full DataView and NumberFolds
                        // folds (5 by default).
                        var results = SelectedModelTrainer.CrossValidate(estimator, trainTest.DataView, NumberFolds);
                        _eventAggregator.Publish(results);
                    }

                    // Built from the same columnArray that was passed to CreateModel.
                    var importance = new FeatureImportanceModel(columnArray, permutation);

                    _eventAggregator.Publish(importance);
                }

                // When train is false, _model is the model Open loaded. Predictions always run on
                // the test data.
                var preds = service.Predict(_model, predict.FeatureName, trainTest.TestData);

                _eventAggregator.Publish(preds);
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so it still reaches the command's
                // ThrownExceptions.
                Logger.Error(e,"Error Training...");
                throw;
            }
            finally
            {
                RemoveBusy();
            }
        }

        #region data

        private readonly ISimpleGetDataAccess<Area> _areaDataAccess;
        private readonly IPredictiveCorrelationDataAccess _correlationDataAccess;
        private readonly MLContext _mlContext;
        private readonly IReactiveEventAggregator _eventAggregator;

        /// <summary>
        /// Set by training or by Open, cleared by AddCommand, and read by Save and by prediction.
        /// </summary>
        private ITransformer _model;
        private DataViewSchema _schema;

        private readonly SourceCache<Area, short> _areaCache;
        private readonly SourceCache<NumericStdChar, short> _featuresCache;

        /// <summary>
        /// Assigned by Bind in the constructor, not through the setter.
        /// </summary>
        private ReadOnlyObservableCollection<Area> _areaCollection;
        public ReadOnlyObservableCollection<Area> AreaCollection { get => _areaCollection;
            set => this.RaiseAndSetIfChanged(ref _areaCollection, value);
        }

        public IReadOnlyList<IModelTrainer> ModelTrainers { get; }

        private IModelTrainer _selectedModelTrainer;
        public IModelTrainer SelectedModelTrainer
        {
            get => _selectedModelTrainer;
            set => this.RaiseAndSetIfChanged(ref _selectedModelTrainer, value);
        }

        public IReadOnlyList<EnumMemberViewModel> Normalizers { get; }

        private NormalizerMode _selectedNormalizer;
        public NormalizerMode SelectedNormalizer
        {
            get => _selectedNormalizer;
            set => this.RaiseAndSetIfChanged(ref _selectedNormalizer, value);
        }

        private int _permutationCount = 25;
        public int PermutationCount
        {
            get => _permutationCount;
            set => this.RaiseAndSetIfChanged(ref _permutationCount, value);
        }

        private ReadOnlyObservableCollection<FeatureWrapperViewModel> _features;
        public ReadOnlyObservableCollection<FeatureWrapperViewModel> Features
        {
            get => _features;
            set => this.RaiseAndSetIfChanged(ref _features, value);
        }

        /// <summary>
        /// Stays 0 until an area is chosen, yet the initial feature load still runs with it.
        /// </summary>
        private short _areaId = 0;
        public short AreaId
        {
            get => _areaId;
            set => this.RaiseAndSetIfChanged(ref _areaId, value);
        }

        /// <summary>
        /// The default range runs from one day before to one day after the moment the view model is
        /// created.
        /// </summary>
        private DateTime _startTimestamp = DateTime.Now.AddDays(-1);
        public DateTime StartTimestamp
        {
            get => _startTimestamp;
            set => this.RaiseAndSetIfChanged(ref _startTimestamp, value);
        }

        private DateTime _endTimestamp = DateTime.Now.AddDays(1);
        public DateTime EndTimestamp
        {
            get => _endTimestamp;
            set => this.RaiseAndSetIfChanged(ref _endTimestamp, value);
        }

        private bool _includeSecondaryStdChars;
        public bool IncludeSecondaryStdChars
        {
            get => _includeSecondaryStdChars;
            set => this.RaiseAndSetIfChanged(ref _includeSecondaryStdChars, value);
        }

        private bool _includePressStdChar;
        public bool IncludePressStdChars
        {
            get => _includePressStdChar;
            set => this.RaiseAndSetIfChanged(ref _includePressStdChar, value);
        }

        private bool _includeRundownStdChars;
        public bool IncludeRundownStdChars
        {
            get => _includeRundownStdChars;
            set => this.RaiseAndSetIfChanged(ref _includeRundownStdChars, value);
        }

        private double _trainTestSplit = 0.2;
        public double TrainTestSplit
        {
            get => _trainTestSplit;
            set => this.RaiseAndSetIfChanged(ref _trainTestSplit, value);
        }

        private bool _crossValidate;
        public bool CrossValidate
        {
            get => _crossValidate;
            set => this.RaiseAndSetIfChanged(ref _crossValidate, value);
        }

        private int _numberFolds = 5;
        public int NumberFolds
        {
            get => _numberFolds;
            set => this.RaiseAndSetIfChanged(ref _numberFolds, value);
        }

        /// <summary>
        /// Passed to CreateDataView as the row count.
        /// </summary>
        private short _rowCount = 50;
        

        public short RowCount
        {
            get => _rowCount;
            set => this.RaiseAndSetIfChanged(ref _rowCount, value);
        }

        /// <summary>
        /// Created by ToProperty in the constructor from FeaturesCommand.IsExecuting.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _isFeaturesBusyPropertyHelper;
        public bool IsFeaturesBusy => _isFeaturesBusyPropertyHelper.Value;

        #endregion

    }
}
