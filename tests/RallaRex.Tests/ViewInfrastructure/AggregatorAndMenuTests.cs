/*
 * Checks that ObservableAggregator delivers an event to subscribers of its own type and of its
 * base types, and stops after they unsubscribe. It also checks that MenuService turns dotted paths
 * and dotted ranks into nested items, handing item collections to the sort service. Two small
 * private classes supply the dependencies: one records every Initialize argument, the other throws
 * if navigation is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Serilog.Core;
using Xunit;

namespace RallaRex.Tests.ViewInfrastructure
{
    public class AggregatorAndMenuTests
    {
        [Fact]
        public void Published_events_reach_subscribers_of_their_type_and_its_bases()
        {
            var aggregator = new ObservableAggregator();
            var strings = new List<string>();
            var objects = new List<object>();
            var numbers = new List<int>();

            using (aggregator.GetEvent<string>().Subscribe(strings.Add))
            using (aggregator.GetEvent<object>().Subscribe(objects.Add))
            using (aggregator.GetEvent<int>().Subscribe(numbers.Add))
            {
                aggregator.PublishEvent("SN-1");
            }

            // The using block has disposed all three subscriptions, so this event must reach no
            // list.
            aggregator.PublishEvent("after");

            Assert.Equal(new[] { "SN-1" }, strings);
            Assert.Equal(new object[] { "SN-1" }, objects);
            // int is not a base of string, so its subscriber gets nothing.
            Assert.Empty(numbers);
        }

        [Fact]
        public void Dotted_text_and_rank_build_nested_items_each_handed_to_the_sort_service()
        {
            var sort = new RecordingSortService();
            var menu = new MenuService(Logger.None, sort, new UnusedWindowManager());
            var exit = new DelegateCommand(() => { });

            // Text and rank split segment by segment: File takes rank 1 and Exit takes rank 99.
            menu.AddMenuItem("File.Exit", "1.99", exit);
            menu.AddMenuItem("File.Logs.Application Logs", "1", new DelegateCommand(() => { }));
            menu.AddMenuItem("Help", "9", new DelegateCommand(() => { }));

            var file = menu.Menu.Single(x => x.Text == "File");
            Assert.Equal(1, file.Rank);
            Assert.Equal((99, exit), file.MenuItems.Where(x => x.Text == "Exit").Select(x => (x.Rank, (DelegateCommand)x.Command)).Single());
            var logs = file.MenuItems.Single(x => x.Text == "Logs");
            // A path deeper than its rank ranks the rest last.
            Assert.Equal((int.MaxValue, int.MaxValue), (logs.Rank, logs.MenuItems.Single().Rank));
            // A single-segment rank applies directly to a top-level item.
            Assert.Equal(9, menu.Menu.Single(x => x.Text == "Help").Rank);
            // The top-level collection is the first thing passed to the sort service. The nested
            // Logs collection is also passed on.
            Assert.Same(menu.Menu, sort.Initialized[0]);
            Assert.Contains(logs.MenuItems, sort.Initialized);
        }

        private class RecordingSortService : IMenuSortService
        {
            public List<object> Initialized { get; } = new List<object>();

            /// <summary>
            /// Records each collection the menu service asks to be sorted, in call order.
            /// </summary>
            public void Initialize(object source) => Initialized.Add(source);
        }

        private class UnusedWindowManager : IWindowManager
        {
            /// <summary>
            /// Navigation is outside these tests, so any call fails loudly.
            /// </summary>
            public void ViewNavigation<T>(string regionName, Prism.Regions.NavigationParameters navigationParameters) => throw new NotSupportedException();

            public void ViewModelNavigation<T>(string regionName) => throw new NotSupportedException();
        }
    }
}
