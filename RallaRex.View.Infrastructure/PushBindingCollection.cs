/*
 * Keeps a set of PushBinding items attached to a target object. Each binding added after
 * construction is set up against that object. Only the constructor that takes a target subscribes
 * to collection changes; the parameterless one leaves TargetObject null.
 */
using System.Collections.Specialized;
using System.Windows;

namespace RallaRex.View.Infrastructure
{
    public class PushBindingCollection : FreezableCollection<PushBinding>
    {
        public PushBindingCollection() { }

        public PushBindingCollection(DependencyObject targetObject)
        {
            TargetObject = targetObject;
            ((INotifyCollectionChanged) this).CollectionChanged += CollectionChanged;
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add notifications set up bindings. Removals, replacements and resets are not
            // handled here.
            if (e.Action != NotifyCollectionChangedAction.Add) return;
            foreach (var item in e.NewItems)
            {
                ((PushBinding) item).SetupTargetBinding(TargetObject);
            }
        }

        public DependencyObject TargetObject { get; }
    }
}
