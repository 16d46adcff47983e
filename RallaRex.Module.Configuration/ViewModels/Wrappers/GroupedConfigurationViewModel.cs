/*
 * Holds one group of synchronizable rows under upper-cased area, part and header captions. Setting
 * IsSynchronized to true locks every child that is not a sync master and turns on change tracking,
 * so an edit to any child is then pushed through Synchronize into all the others. Setting it to
 * false unlocks those children and stops the propagation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ReactiveUI;
using ReactiveUI.Legacy;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class GroupedConfigurationViewModel : ReactiveObject
    {
        private bool _isExpanded;
        private bool _isSynchronized;
        private double _width;

        public GroupedConfigurationViewModel(string areaDesc, string partDesc, string header, IEnumerable<ISynchronize> children, double width)
        {
            // None of the three strings may be null, since ToUpper and Replace would throw; for
            // example a header of "cycle_time" becomes "CYCLE TIME".
            AreaDesc = areaDesc.ToUpper();
            PartDesc = partDesc.ToUpper();
            Header = header.Replace("_", " ").ToUpper();
            Children = new ReactiveList<ISynchronize>(children);
            Width = width;


            // WhenAnyValue emits the current value at once, so on construction the non-master
            // children are set editable and change tracking starts off.
            this.WhenAnyValue(x => x.IsSynchronized)
                .Subscribe( x =>
                        {
                            foreach (var child in Children.Where(child => !child.IsSyncMaster))
                                child.IsReadOnly = x;

                            Children.ChangeTrackingEnabled = x;
                        });

            // ItemChanged fires only while ChangeTrackingEnabled is true; every child except the
            // sender is synchronized from it, so the sender is never asked to copy itself.
            Children.ItemChanged
                .Subscribe( x =>
                        {
                            foreach (var child in Children.Where(child => !ReferenceEquals(x.Sender, child)))
                                child.Synchronize(x.Sender);
                        });

        }

        [Display(Name = "Area Description")]
        [ReadOnly(true)]
        public string AreaDesc { get; }

        [Display(Name = "Part Description")]
        [ReadOnly(true)]
        public string PartDesc { get; }

        [Display(Name = "Header")]
        [ReadOnly(true)]
        public string Header { get; }

        [Browsable(false)]
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { this.RaiseAndSetIfChanged(ref _isExpanded, value); }
        }

        [Browsable(false)]
        public bool IsSynchronized
        {
            get { return _isSynchronized; }
            set { this.RaiseAndSetIfChanged(ref _isSynchronized, value); }
        }

        [Browsable(false)]
        public double Width
        {
            get { return _width; }
            set{ this.RaiseAndSetIfChanged(ref _width, value);}
        }

        [Browsable(false)]
        public ReactiveList<ISynchronize> Children { get; }
    }
}
