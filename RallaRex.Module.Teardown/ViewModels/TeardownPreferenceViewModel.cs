/*
 * Backs a dialog where the user picks an area, which is saved as the REINTRO_PREFERENCE text value
 * for a cycle. On navigation it receives a cycle id and the candidate areas; a DynamicData source
 * list feeds two pipelines, one binding Collection sorted by description and one preselecting the
 * area flagged as default. Confirm, enabled only while an area is selected, writes the choice
 * through a stored procedure and closes the RadWindow with the procedure's outcome; Cancel closes
 * it with false.
 */
using DynamicData;
using DynamicData.Binding;
using Dapper;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;
using Prism.Regions;

namespace RallaRex.Module.Teardown.ViewModels
{
	public class TeardownPreferenceViewModel : ReactiveObject, INavigationAware
	{
		private readonly IDbService _databaseService;
		public int _cycleId;
		private readonly SourceList<Area> _list;
		private ReadOnlyObservableCollection<Area> _collection;
		private Area _selectedItem;

		public TeardownPreferenceViewModel(IDbService databaseService, ISchedulerProvider schedulerProvider)
		{
			if (schedulerProvider == null) throw new ArgumentNullException(nameof(schedulerProvider));
			_databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
			// The can-execute stream follows SelectedItem, so Confirm cannot run with a null
			// selection, which it dereferences.
			ConfirmCommand = ReactiveCommand.CreateFromTask<RadWindow>(Confirm, this.WhenAnyValue(x => x.SelectedItem).Select(x => x != null));
			CancelCommand = ReactiveCommand.Create<RadWindow>(Cancel);

			_list = new SourceList<Area>();

			// Once the list has been quiet for 100 ms, selects the first area with IsDefault set,
			// or null when there is none; each reload therefore replaces any earlier choice.
			// Example: areas A (not default) and B (default) loaded, SelectedItem becomes B.
			_list.Connect().Throttle(TimeSpan.FromMilliseconds(100)).QueryWhenChanged(x => x.FirstOrDefault(y => y.IsDefault))
				.ObserveOn(schedulerProvider.MainThread)
					.Subscribe(x => SelectedItem = x);

			// Display order is by AreaDesc, regardless of the order passed in.
			_list.Connect().Sort(SortExpressionComparer<Area>.Ascending(x => x.AreaDesc))
				.ObserveOn(schedulerProvider.MainThread)
					.Bind(out _collection)
						.Subscribe();
		}

		public ReactiveCommand<RadWindow, Unit> CancelCommand
		{
			get;
		}

		private void Cancel(RadWindow window)
		{
			window.DialogResult = false;
			window.Close();
		}

		public ReactiveCommand<RadWindow, Unit> ConfirmCommand
		{
			get;
		}

		private async Task Confirm(RadWindow window)
		{
			// The procedure gets its values as a JSON array of one name/value pair carrying the
			// selected area's name.
			string json = JsonConvert.SerializeObject(new List<TextData>
			{
				new TextData
				{
					StdCharName = "REINTRO_PREFERENCE",
					StdCharValue = SelectedItem.AreaName
				}
			});

			DynamicParameters parameters = new DynamicParameters();
			// Added without a value, so @AreaId and @PartTypeId are sent as null; the chosen area
			// reaches the procedure only through the JSON.
			parameters.Add("@AreaId", dbType: DbType.Int16);
			parameters.Add("@CycleId", _cycleId, DbType.Int32);
			parameters.Add("@PartTypeId", dbType: DbType.Int16, value: null);
			parameters.Add("@JsonMapping", json, DbType.AnsiString);
			// Uses local time from DateTime.Now, not UTC.
			parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
			parameters.Add("@VerboseLogging", false, DbType.Boolean);
			parameters.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
			await _databaseService.ExecuteAsync("Quality.InsertTextDataValues", parameters, CommandType.StoredProcedure);
			// Output parameters can be read only after ExecuteAsync has completed.
			int result = parameters.Get<int>("@Result");

			// Only a result of exactly 1 counts as success; any other code closes the dialog with
			// false, the same as Cancel.
			window.DialogResult = result == 1;
			window.Close();
		}

		public bool IsNavigationTarget(NavigationContext navigationContext)
		{
			return true;
		}

		public void OnNavigatedFrom(NavigationContext navigationContext)
		{
		}

		public void OnNavigatedTo(NavigationContext navigationContext)
		{
			// Both parameters must be present with these types; an absent CycleId or a non-int
			// value makes the unboxing cast throw.
			_cycleId = (int)navigationContext.Parameters["CycleId"];
			IEnumerable<Area> items = (IEnumerable<Area>)navigationContext.Parameters["Collection"];

			// Replaced in one change set, which the throttled pipeline turns into a single default
			// selection.
			_list.Edit(inner =>
			{
				inner.Clear();
				inner.AddRange(items);
			});
		}

		public ReadOnlyObservableCollection<Area> Collection
		{
			get { return _collection; }
			set { this.RaiseAndSetIfChanged(ref _collection, value); }
		}
		
		public Area SelectedItem
		{
			get { return _selectedItem; }
			set { this.RaiseAndSetIfChanged(ref _selectedItem, value); }
		}
	}
}
