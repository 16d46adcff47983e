/*
 * Backs a dialog that lists the instructions passed in on navigation, ordered by their sequence
 * number. OnNavigatedTo replaces the contents of a DynamicData source list, whose pipeline sorts
 * the items, switches to the main-thread scheduler and keeps the read-only Collection in step for
 * binding. The confirm and cancel commands only close the RadWindow given as their parameter,
 * setting its dialog result to true or false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using ReactiveUI;
using Serilog;
using Telerik.Windows.Controls;
using Prism.Regions;

namespace RallaRex.Module.Teardown.ViewModels
{
	public class TeardownInstructionViewModel : ReactiveObject, INavigationAware
	{
		private readonly SourceList<AreaInstruction> _list;
		/// <summary>
		/// Assigned by Bind in the constructor and then kept in sync by the pipeline, not through
		/// the Collection setter.
		/// </summary>
		private ReadOnlyObservableCollection<AreaInstruction> collection;

		public TeardownInstructionViewModel(ISchedulerProvider schedulerProvider)
		{
			if (schedulerProvider == null) throw new ArgumentNullException(nameof(schedulerProvider));
			ConfirmCommand = ReactiveCommand.Create<RadWindow>(Confirm);
			CancelCommand = ReactiveCommand.Create<RadWindow>(Cancel);
			_list = new SourceList<AreaInstruction>();

			// Sorting happens here, so items may arrive in any order; ObserveOn makes the bound
			// collection change on the main thread, where UI bindings expect it.
			_list.Connect().Sort(SortExpressionComparer<AreaInstruction>.Ascending(x => x.SeqOrder))
				.ObserveOn(schedulerProvider.MainThread).Bind(out collection).Subscribe();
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

		private void Confirm(RadWindow window)
		{
			window.DialogResult = true;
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
			// Expects a "Collection" parameter holding instructions; a value of another type makes
			// the cast throw.
			IEnumerable<AreaInstruction> items = (IEnumerable<AreaInstruction>)navigationContext.Parameters["Collection"];

			// Clear and AddRange inside one Edit reach subscribers as a single change set, so the
			// view sees the list replaced in one step rather than emptied first.
			_list.Edit(inner =>
			{
				inner.Clear();
				inner.AddRange(items);
			});
		}

		public ReadOnlyObservableCollection<AreaInstruction> Collection
		{
			get { return collection; }
			set { this.RaiseAndSetIfChanged(ref collection, value); }
		}
	}
}
