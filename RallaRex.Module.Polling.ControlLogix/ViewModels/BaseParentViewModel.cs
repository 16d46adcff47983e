/*
 * Turns an entity's children into child view models, each one through the single factory whose
 * input type equals the child's runtime type. The same factory list drives the context menu's Add
 * entries, the Add command and paste. IsSingleton is false unless a subclass overrides it, and
 * when true it limits Add to one child per factory output type.
 */
using Prism.Commands;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public abstract class BaseParentViewModel<T> : BaseViewModel<T>
        where T : class, IUniqueItem
    {
        private readonly IReadOnlyList<IViewWrappingFactory> _factories;

        protected virtual bool IsSingleton
        {
            get { return false; }
        }

        protected BaseParentViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            T entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // A null list throws. An empty list gives no Add entries and no paste, and leaves
            // every existing child unwrapped, because Single finds no match.
            _factories = factories ?? throw new ArgumentNullException(nameof(factories));

            // MenuItem(true, 0) is appended only when the base class has already put items in the
            // menu and at least one factory follows them.
            if (_contextMenuItems.Count() != 0 && _factories.Count != 0)
            {
                _contextMenuItems.Add(new MenuItem(true, 0));
            }

            // Obsolete factories get no menu entry, but they still wrap existing children and
            // pasted items.
            foreach (IViewWrappingFactory factory in _factories.Where(x => !x.Obsolete))
            {
                ICommand command = new DelegateCommand<IViewWrappingFactory>(Add);

                _contextMenuItems.Add(
                    new MenuItem($"Add {factory.Name}", command, factory));
            }

            foreach (IUniqueItem item in entity.Children)
            {
                try
                {
                    // Single compares exact runtime types, so no match or two matches both throw
                    // into the catch below. Example: for children A, B, C with no factory for B,
                    // Children ends up as A, C, and B is kept at index 1.
                    IPollingViewEntity vm = _factories
                        .Single(x => x.InputType == item.GetType())
                        .Wrap(item, generateNewIdentifier);

                    Children.Add(vm);
                }
                catch (Exception ex)
                {
                    // A failing child is written to the console and left out of Children; the
                    // model built later still holds it, in its place.
                    System.Console.WriteLine(ex);
                    UnwrappedChildren[entity.Children.IndexOf(item)] = item;
                }
            }
        }

        private void Add(IViewWrappingFactory factory)
        {
            if (IsSingleton)
            {
                if (Children.FirstOrDefault(x => x.GetType() == factory.OutputType) != null)
                {
                    return;
                }
            }

            // The factory's input type needs a public parameterless constructor, or CreateInstance
            // throws and nothing is added.
            object model = Activator.CreateInstance(factory.InputType);
            IPollingViewEntity vm = factory.Wrap(model, false);
            Children.Add(vm);
        }

        protected override bool CanPaste()
        {
            return null != CopyPasteService.ElementType
                && _factories.Any(x => x.InputType == CopyPasteService.ElementType);
        }

        protected override void Paste()
        {
            IViewWrappingFactory wrapper = _factories
                .Single(x => x.InputType == CopyPasteService.ElementType);

            object model = CopyPasteService.Paste();
            // Pasted items get true for the flag that the constructor passes as
            // generateNewIdentifier, while items made by Add get false.
            IPollingViewEntity vm = wrapper.Wrap(model, true);

            Children.Add(vm);
        }
    }
}
