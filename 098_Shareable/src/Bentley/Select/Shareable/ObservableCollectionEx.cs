/*
 * Extends the observable collection in two ways. A property change on any item that implements
 * INotifyPropertyChanged is reported as a whole-collection Reset. Each change notification is
 * delivered on the thread of every subscriber that is a DispatcherObject. Items are subscribed to
 * when they are inserted, and OnCollectionChanged raises events from this class's own event field.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Bentley.Select.Shareable
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Overriding the event keeps subscribers in this class's field, which the override of
        /// OnCollectionChanged reads instead of calling the base.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            if(item as INotifyPropertyChanged != null)
            {
                INotifyPropertyChanged contentItem = item as INotifyPropertyChanged;
                contentItem.PropertyChanged += new PropertyChangedEventHandler(contentItem_PropertyChanged);
            }

            base.InsertItem(index, item);
        }

        /// <summary>
        /// A change to any property of any item, for example one item's name, becomes a Reset, so
        /// listeners rebuild their whole view.
        /// </summary>
        void contentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            using (BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                if (eventHandler == null)
                    return;

                // Each handler is checked separately, so subscribers on different threads are each
                // served on their own thread.
                Delegate[] delegates = eventHandler.GetInvocationList();
                // Walk thru invocation list
                foreach (NotifyCollectionChangedEventHandler handler in delegates)
                {
                    // Dispatcher.Invoke waits: the raising thread blocks until the handler has run
                    // on the dispatcher thread at DataBind priority.
                    DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                    // If the subscriber is a DispatcherObject and different thread
                    if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
                    {
                        // Invoke handler in the target dispatcher's thread
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                    }

                    else // Execute handler as is
                        handler(this, e);
                }
            }
        }
    }
}
