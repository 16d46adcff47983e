/*
 * Wraps a part type family for editing and lays out its part types as a grid of rows. Each row is
 * a DynamicRow built from one PartTypeViewModel. The row gets one extra DefiningStdCharViewModel
 * column for each distinct standard characteristic found in the defining list. In the populating
 * constructor, a subscription keeps at most one row with "Synchronization Master" set to true.
 * GetModel copies back only the family's own three fields.
 */
using DynamicData;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Configuration.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI.Legacy;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class GroupedPartTypeFamilyViewModel : ReactiveObject, IModelWrapper<PartTypeFamily>
    {
        /// <summary>
        /// One entry per standard characteristic per part type. Grouping it by StdCharId and
        /// StdCharDesc yields the column set, and Add groups it again so new rows get the same
        /// columns.
        /// </summary>
        private readonly IReadOnlyList<DefiningNumericStdChar> _definingStdChars;

        private short _partTypeFamilyId;
        private string _partTypeFamilyName;
        private string _partTypeFamilyDesc;

        /// <summary>
        /// Change tracking makes the list forward property changes of its rows through ItemChanged.
        /// The synchronization-master subscription depends on that.
        /// </summary>
        private ReactiveList<DynamicRow> _children = new ReactiveList<DynamicRow> { ChangeTrackingEnabled = true };

        public GroupedPartTypeFamilyViewModel(IReadOnlyList<DefiningNumericStdChar> definingStdChars)
        {
            _definingStdChars = definingStdChars;

            AddCommand = ReactiveCommand.Create(Add);
        }

        public GroupedPartTypeFamilyViewModel(short partTypeFamilyId, string partTypeFamilyName, string partTypeFamilyDesc, 
            IEnumerable<PartTypeViewModel> partTypeViewModels, IReadOnlyList<DefiningNumericStdChar> definingStdChars)
            : this(definingStdChars)
        {
            PartTypeFamilyId = partTypeFamilyId;
            PartTypeFamilyName = partTypeFamilyName;
            PartTypeFamilyDesc = partTypeFamilyDesc;

            // Only this constructor subscribes, so an instance built with the single-argument
            // constructor does not reset other rows. The filter passes a change only when the new
            // value parses as true.
            Children.ItemChanged
                .Where(x =>
                    x.PropertyName == "Synchronization Master" &&
                    bool.TryParse(x.Sender[x.PropertyName].ToString(), out var result) &&
                    result)
                .Subscribe(ResetOtherSynchronizationMasters);

            // Example: entries (1, "Width", part type 10, value 5), (1, "Width", part type 11,
            // value 7) and (2, "Height", part type 10, value 3) give two columns, Width and
            // Height.
            var columns = definingStdChars.GroupBy(x => new { x.StdCharId, x.StdCharDesc }).ToList();

            using (Children.SuppressChangeNotifications())
            {
                foreach (var partTypeViewModel in partTypeViewModels)
                {
                    var row = new DynamicRow(partTypeViewModel);

                    foreach (var definingStdCharViewModel in columns.Select(x => new DefiningStdCharViewModel(x.Key.StdCharId, x.Key.StdCharDesc))
                        .Select(definingStdCharViewModel =>
                        {
                            definingStdCharViewModel.PartTypeId = partTypeViewModel.PartTypeId;

                            var defstdval = definingStdChars
                                .FirstOrDefault(x =>
                                    x.StdCharId == definingStdCharViewModel.StdCharId &&
                                    x.PartTypeId == partTypeViewModel.PartTypeId);

                            // With the example entries, the row for part type 11 gets Width "7"
                            // and Height null, because no Height entry matches part type 11.
                            definingStdCharViewModel.StdCharValue = defstdval?.StdCharValue.ToString();

                            return definingStdCharViewModel;
                        }))
                        row.ExtendRow(definingStdCharViewModel);

                    Children.Add(row);
                }
            }
        }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        private void Add()
        {
            // The new part type belongs to this family. Its columns match the constructor's set,
            // but PartTypeId and StdCharValue are left unset on them.
            var row = new DynamicRow(new PartTypeViewModel(PartTypeFamilyId));

            foreach (var definingStdCharViewModel in _definingStdChars.GroupBy(x => new { x.StdCharId, x.StdCharDesc }).ToList()
                .Select(x => new DefiningStdCharViewModel(x.Key.StdCharId, x.Key.StdCharDesc)))
                row.ExtendRow(definingStdCharViewModel);

            Children.Add(row);
        }


        [Display(Name = "Part Type Family Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short PartTypeFamilyId
        {
            get => _partTypeFamilyId;
            set => this.RaiseAndSetIfChanged(ref _partTypeFamilyId, value);
        }

        [Display(Name = "Part Type Family Name")]
        [Required(AllowEmptyStrings = false)]
        public string PartTypeFamilyName
        {
            get => _partTypeFamilyName;
            set => this.RaiseAndSetIfChanged(ref _partTypeFamilyName, value);
        }

        [Display(Name = "Part Type Family Description")]
        [Required(AllowEmptyStrings = false)]
        public string PartTypeFamilyDesc
        {
            get => _partTypeFamilyDesc;
            set => this.RaiseAndSetIfChanged(ref _partTypeFamilyDesc, value);
        }

        [Browsable(false)]
        public ReactiveList<DynamicRow> Children
        {
            get => _children;
            set => this.RaiseAndSetIfChanged(ref _children, value);
        }

        /// <summary>
        /// Neither the rows nor the characteristic values go into the model.
        /// </summary>
        public PartTypeFamily GetModel()
        {
            return new PartTypeFamily
            {
                PartTypeFamilyId = PartTypeFamilyId,
                PartTypeFamilyName = PartTypeFamilyName,
                PartTypeFamilyDesc = PartTypeFamilyDesc
            };
        }

        /// <summary>
        /// Writes the string "False" to the same column on every other row. Those writes are not
        /// true, so the filter drops them if they raise ItemChanged, and no reset loop starts.
        /// </summary>
        private void ResetOtherSynchronizationMasters(IReactivePropertyChangedEventArgs<DynamicRow> x)
        {
            foreach (var row in Children)
                if (row != x.Sender)
                    row[x.PropertyName] = false.ToString();
        }
    }
}
