/*
 * Gives the ControlLogix polling view models a shared base with a context menu of Copy, Paste and
 * Delete commands, and routes those commands to the copy/paste service. The constructor also
 * listens for the service's delete notifications and removes a deleted entity from Children.
 * Subclasses switch pasting on by overriding Paste and CanPaste.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using Prism.Commands;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Data;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public abstract class BaseViewModel<T> : BaseEntityViewModel<T>, IContextMenu where T : class, IUniqueItem
    {
        protected readonly ICopyPasteService CopyPasteService;
        /// <summary>
        /// Backing list for the menu. The UI binds to the ContextMenuItems view over this list, so
        /// add new items here so that they are sorted and shown.
        /// </summary>
        protected ObservableCollection<MenuItem> _contextMenuItems = new ObservableCollection<MenuItem>();

        protected BaseViewModel(
            T entity,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            bool generateNewIdentifier
            ) : base(entity, workflowService, generateNewIdentifier)
        {
            this.CopyPasteService = copyPasteService ?? throw new ArgumentNullException(nameof(copyPasteService));
            // Only IPollingViewEntity items already in Children get past the Where filter, so
            // deleting an unrelated entity leaves this collection alone. The subscription ends
            // when CompositeDisposable is disposed.
            this.CopyPasteService.DeleteObservable.OfType<IPollingViewEntity>().Where(x => this.Children.Contains(x)).Do(x=>this.Children.Remove(x)).Subscribe().DisposeWith(this.CompositeDisposable);

            //Setup Observable Collection Context Menu Items
            this.ContextMenuItems = CollectionViewSource.GetDefaultView(this._contextMenuItems);
            //Setup Sorting for MenuItem
            this.ContextMenuItems.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(MenuItem.Sorting), System.ComponentModel.ListSortDirection.Ascending));
            // Sorting is the main key and Text breaks ties, so two items with the same Sorting
            // value appear in alphabetical order.
            this.ContextMenuItems.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(MenuItem.Text), System.ComponentModel.ListSortDirection.Ascending));

            //Setup Sorting to be Live
            var liveShapingView = (System.ComponentModel.ICollectionViewLiveShaping)this.ContextMenuItems;

            //Sorting MenuItem already assigned
            liveShapingView.LiveSortingProperties.Add(nameof(MenuItem.Sorting));
            liveShapingView.LiveSortingProperties.Add(nameof(MenuItem.Text));

            //Enable Filtering if a filter is assigned to the ContextMenuItems collectionview
            liveShapingView.IsLiveFiltering = true;

            DelegateCommand copy = new DelegateCommand(this.Copy);
            this._contextMenuItems.Add(new MenuItem("Copy", copy));

            // CanPaste returns false in this class, so the Paste item stays disabled unless a
            // subclass overrides CanPaste.
            var paste = new DelegateCommand(this.Paste, this.CanPaste);
            this._contextMenuItems.Add(new MenuItem("Paste", paste));

            var delete = new DelegateCommand(this.Delete, this.CanDelete);
            this._contextMenuItems.Add(new MenuItem("Delete", delete));
        }

        private bool CanDelete()
            => true;

        private void Delete()
        {
            // Passes this view model itself to the service, while Copy passes a model instead.
            this.CopyPasteService.Delete(this);
        }

        protected virtual void Paste()
        {
        }

        /// <summary>
        /// An override that returns true should also override Paste, because the base Paste does
        /// nothing.
        /// </summary>
        protected virtual bool CanPaste()
            => false;

        private void Copy()
        {
            // Copies the result of GetModel(null), so the service receives a model object, not
            // this view model.
            this.CopyPasteService.Copy(this.GetModel(null));
        }

        [Display(AutoGenerateField = false)]
        public ICollectionView ContextMenuItems { get; }
    }
}
