/*
 * Gives the main menu collection's default view a lasting sort order: ascending by Rank, with ties
 * broken by Text. Live sorting is switched on for both properties, so items move as soon as their
 * Rank or Text changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    public class MenuSortService : IMenuSortService
    {
        public void Initialize(object source)
        {
            // Any other kind of source is rejected with an ArgumentException.
            if (!(source is ObservableCollection<IMenuItem> mainMenu)) throw new ArgumentException(nameof(source));

            // The default view is the one used by controls bound directly to the collection, so
            // the sorting applies to them.
            var dataView = CollectionViewSource.GetDefaultView(mainMenu);
            dataView.SortDescriptions.Add(new SortDescription("Rank", ListSortDirection.Ascending));
            dataView.SortDescriptions.Add(new SortDescription("Text", ListSortDirection.Ascending));

            var viewLiveShaping = (ICollectionViewLiveShaping) dataView;
            viewLiveShaping.LiveSortingProperties.Add("Rank");
            viewLiveShaping.LiveSortingProperties.Add("Text");
            viewLiveShaping.IsLiveSorting = true;
        }
    }
}
