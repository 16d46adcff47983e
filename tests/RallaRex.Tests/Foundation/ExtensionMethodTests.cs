/*
 * Exercises the shared extension methods: flattening and parent lookup over IUniqueItem trees,
 * pairing observable values with their predecessor, week and month date ranges, and stripping a
 * string down to letters, digits and allowed characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using Xunit;

namespace RallaRex.Tests.Foundation
{
    public class ExtensionMethodTests
    {
        private class Node : IUniqueItem
        {
            public string Identifier { get; set; }
            public string Name { get; set; }
            public bool AutoStart { get; set; }
            public IUniqueItem Parent { get; set; }
            public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        }

        /// <summary>
        /// Gives FindParent a distinct type to search for along the Parent chain.
        /// </summary>
        private class RootNode : Node
        {
        }

        [Fact]
        public void TreesFlattenToEveryNodeAndParentsAreFoundByType()
        {
            var root = new RootNode { Name = "root" };
            var middle = new Node { Name = "middle", Parent = root };
            var leaf = new Node { Name = "leaf", Parent = middle };
            root.Children.Add(middle);
            middle.Children.Add(leaf);

            Assert.Equal(new[] { "root", "middle", "leaf" }, new IUniqueItem[] { root }.Flatten(n => n.Children).Select(n => n.Name));
            // FindParent walks Parent links up from the leaf. On the root itself, whose Parent is
            // null, ArgumentNullException is expected.
            Assert.Same(root, leaf.FindParent<RootNode>());
            Assert.Throws<ArgumentNullException>(() => root.FindParent<RootNode>());
        }

        [Fact]
        public void ValuesArePairedWithTheirPredecessor()
        {
            var pairs = new[] { 1, 2, 3 }.ToObservable().PairWithPrevious().ToEnumerable().ToList();

            // The first value has no predecessor, so it is paired with default(int), which is 0.
            Assert.Equal(new[] { Tuple.Create(0, 1), Tuple.Create(1, 2), Tuple.Create(2, 3) }, pairs);
        }

        [Fact]
        public void WeekAndMonthRangesStartOnTheGivenDayAndCrossYears()
        {
            // From a Wednesday afternoon early in a leap year: the Monday-based week starts two
            // days earlier, the Sunday-based week starts in the previous year, every range drops
            // the time of day, and the next month ends on the 29th.
            var wednesday = new DateTime(2024, 1, 3, 15, 30, 0);

            Assert.Equal(Tuple.Create(new DateTime(2024, 1, 1), new DateTime(2024, 1, 7)), wednesday.GetWeekDates(DayOfWeek.Monday));
            Assert.Equal(Tuple.Create(new DateTime(2023, 12, 31), new DateTime(2024, 1, 6)), wednesday.GetWeekDates(DayOfWeek.Sunday));
            Assert.Equal(Tuple.Create(new DateTime(2023, 12, 25), new DateTime(2023, 12, 31)), wednesday.GetLastWeekDates(DayOfWeek.Monday));
            Assert.Equal(Tuple.Create(new DateTime(2024, 1, 8), new DateTime(2024, 1, 14)), wednesday.GetNextWeekDates(DayOfWeek.Monday));
            Assert.Equal(Tuple.Create(new DateTime(2023, 12, 1), new DateTime(2023, 12, 31)), wednesday.GetLastMonthDates());
            Assert.Equal(Tuple.Create(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29)), wednesday.GetNextMonthDates());
        }

        [Fact]
        public void OnlyLettersDigitsAndAllowedCharactersRemain()
        {
            // The space, slash and exclamation mark are removed; the hyphen stays because it is
            // passed as an allowed character.
            Assert.Equal("AB-12", "A B-1/2!".ToAlphaNumeric('-'));
        }
    }
}
