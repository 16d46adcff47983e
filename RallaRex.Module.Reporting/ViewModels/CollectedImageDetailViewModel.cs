/*
 * Loads the collected files for a report time range and shows them as images with a current
 * position. Navigation supplies the range, Load fetches the files, and the SourceList pipeline
 * built in the constructor turns each file into a BitmapImage decoded from its stored bytes and
 * binds the results into Collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
	public class CollectedImageDetailViewModel : BaseDynamicViewModel
	{
		#region Private Fields
		private readonly ICollectedImageDataAccess _dataAccess;

		private readonly SourceList<CollectedFile> _list;

		private IDisposable _disposable;
		private ReadOnlyObservableCollection<BitmapImage> _collection;
		private int _currentIndex = -1;
		#endregion

		public CollectedImageDetailViewModel(ILogger logger, IDesktopAlertService alertService, ICollectedImageDataAccess dataAccess) : base(logger, alertService)
		{
			_dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));

			_list = new SourceList<CollectedFile>();
			// Every change to _list flows through this pipeline: each added file becomes one
			// BitmapImage, and changes move to the dispatcher thread before Bind updates
			// _collection; the subscription is held in _disposable.
			_disposable = _list.Connect()
				.Transform(CreateBitmapImage)
				.ObserveOnDispatcher()
				.Bind(out _collection)
				.DisposeMany()
				.Subscribe();
		}

		private BitmapImage CreateBitmapImage(CollectedFile collectedFile)
		{
			var bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			bitmapImage.CreateOptions = BitmapCreateOptions.None;
			bitmapImage.CacheOption = BitmapCacheOption.Default;
			bitmapImage.StreamSource = new MemoryStream(collectedFile.FileBinary);
			bitmapImage.EndInit();

			return bitmapImage;
		}

		protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
		{
			// Loading happens only when initialized is false; later navigations keep the images
			// already shown.
			if (!initialized)
			{
				return Load(navigationContext.Parameters);
			}

			return Task.CompletedTask;
		}

		private async Task Load(NavigationParameters parameters)
		{
			// Expects the nested dictionary that DynamicReportViewModel passes under this key,
			// holding StartTimestamp and EndTimestamp as DateTime values.
			var reportParameterDictionary = (IDictionary<string, object>)parameters["ReportParameterDictionary"];
			var startTimestamp = (DateTime)reportParameterDictionary["StartTimestamp"];
			var endTimestamp = (DateTime)reportParameterDictionary["EndTimestamp"];

			var collectedFiles = await _dataAccess.GetTask(startTimestamp, endTimestamp);

			// The index is cleared before the single Edit swaps old files for new ones, then
			// points at the first image; three files give 0, none gives -1.
			CurrentIndex = -1;
			_list.Edit(inner =>
			{
				inner.Clear();
				inner.AddRange(collectedFiles);
			});
			CurrentIndex = _list.Count == 0 ? -1 : 0;
		}

		public ReadOnlyObservableCollection<BitmapImage> Collection
		{
			get => _collection;
			set => this.RaiseAndSetIfChanged(ref _collection, value);
		}

		public int CurrentIndex
		{
			get => _currentIndex;
			set => this.RaiseAndSetIfChanged(ref _currentIndex, value);
		}
	}
}
