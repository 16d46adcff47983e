/*
 * A menu entry with text, rank, icon, command and parameter, each raising change notifications,
 * plus a collection of child entries. The child collection is handed to the menu sort service's
 * Initialize when the entry is constructed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.View.Infrastructure.ViewModels
{
    public class MenuItemViewModel : ReactiveObject, IMenuItem
    {
        private string _text;
        /// <summary>
        /// The default is int.MaxValue, the largest possible rank, so an entry whose rank is never
        /// set compares after every other entry by rank.
        /// </summary>
        private int _rank = int.MaxValue;
        private string _icon;
        private ICommand _command;
        private object _commandParameter;

        public MenuItemViewModel(IMenuSortService menuSortService)
        {
            if (menuSortService == null) throw new ArgumentNullException(nameof(menuSortService));

            MenuItems = new ObservableCollection<IMenuItem>();
            // The collection is created before Initialize, so the service receives the same
            // instance that MenuItems exposes. MenuItems has no setter, so that instance is never
            // replaced.
            menuSortService.Initialize(MenuItems);
        }

        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public int Rank
        {
            get => _rank;
            set => this.RaiseAndSetIfChanged(ref _rank, value);
        }

        public string Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }

        public ICommand Command
        {
            get => _command;
            set => this.RaiseAndSetIfChanged(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => this.RaiseAndSetIfChanged(ref _commandParameter, value);
        }

        public ObservableCollection<IMenuItem> MenuItems { get; }
    }
}
