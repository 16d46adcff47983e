using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Commands;
using ReactiveUI;
using Serilog;
using IScreen = RallaRex.View.Interfaces.IScreen;

namespace RallaRex.View.Infrastructure
{
    /// <inheritdoc />
    public class MenuService : ReactiveObject, IMenuService
    {
        /// <summary>
        /// The menu
        /// </summary>
        private readonly ObservableCollection<IMenuItem> _menu = new ObservableCollection<IMenuItem>();

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The menu sort service,
        /// </summary>
        private readonly IMenuSortService _menuSortService;

        /// <summary>
        /// The window manager.
        /// </summary>
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="menuSortService">The menu sort service.</param>
        /// <param name="windowManager">The window manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// logger
        /// or
        /// menuSortService
        /// or
        /// windowManager
        /// </exception>
        public MenuService(ILogger logger, IMenuSortService menuSortService, IWindowManager windowManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _menuSortService = menuSortService ?? throw new ArgumentNullException(nameof(menuSortService));
            _windowManager = windowManager ?? throw new ArgumentNullException(nameof(windowManager));
            _menuSortService.Initialize(_menu);
        }


        /// <inheritdoc />
        public void AddMenuItem(string text, string rank, ICommand command)
        {
            AddMenuItem(text, rank, command, null);
        }

        /// <inheritdoc />
        public void AddMenuScreen<T>(string text, string rank) where T : IScreen
        {
            AddMenuScreen<T>(text, rank, null);
        }

        /// <inheritdoc />
        public void AddMenuScreen<T>(string text, string rank, string icon) where T : IScreen
        {
            DelegateCommand command = new DelegateCommand(() => _windowManager.ViewModelNavigation<T>("DocumentsRegion"));
            AddMenuItem(text, rank, command, icon);
        }

        /// <inheritdoc />
        public void AddMenuItem(string text, string rank, ICommand command, string icon)
        {
            _logger.Information($"Adding menu item '{text}' with rank '{rank}'.");

            AddMenuItem(text, rank, command, icon, _menu);
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="rank">The rank.</param>
        /// <param name="command">The command.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="menuItems">The menu items.</param>
        /// <exception cref="ArgumentNullException">
        /// text
        /// or
        /// rank
        /// or
        /// command
        /// or
        /// menuItems
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// text
        /// or
        /// rank
        /// or
        /// command
        /// or
        /// menuItems
        /// </exception>
        private void AddMenuItem(string text, string rank, ICommand command, string icon, IList<IMenuItem> menuItems)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException(nameof(text));
            }

            if (string.IsNullOrWhiteSpace(rank))
            {
                throw new ArgumentNullException(nameof(rank));
            }

            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (menuItems == null)
            {
                throw new ArgumentNullException(nameof(menuItems));
            }

            while (true)
            {
                string[] textSplit = text.Split(new[] { '.' }, 2);
                string[] rankSplit = rank.Split(new[] { '.' }, 2);

                IMenuItem menuItem = menuItems.SingleOrDefault(x => x.Text == textSplit[0]);
                if (menuItem == null)
                {
                    menuItem = new MenuItemViewModel(_menuSortService)
                    {
                        Text = textSplit[0],
                        Rank = Convert.ToInt32(rankSplit[0])
                    };

                    menuItems.Add(menuItem);
                }

                if (textSplit.Length != 2)
                {
                    menuItem.Icon = icon;
                    menuItem.Command = command;
                    break;
                }

                text = textSplit[1];
                rank = rankSplit.Length == 2 ? rankSplit[1] : int.MaxValue.ToString();
                menuItems = menuItem.MenuItems;
            }
        }

        /// <summary>
        /// Gets the menu.
        /// </summary>
        /// <value>
        /// The menu.
        /// </value>
        public IReadOnlyCollection<IMenuItem> Menu => _menu;
    }
}
