namespace Bentley.UI.Mvvm
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows.Data;
    using System.Windows.Threading;

    /// <summary>
    /// Custom observable collection that allows modification from a non-UI thread.
    /// </summary>
    /// <typeparam name="T">The type of objects to store in the collection.</typeparam>
    public class MTObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Occurs when an item is added, removed, changed, moved, or the entire list is refreshed.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises the <see cref="E:System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged" /> event with the provided arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Each subscriber is handled on its own, so one change can reach views on the UI
            // thread and plain handlers on the changing thread.
            var eventHandler = CollectionChanged;
            if (eventHandler == null)
            {
                return;
            }

            foreach (var @delegate in eventHandler.GetInvocationList())
            {
                Action action = null;
                var nh = (NotifyCollectionChangedEventHandler)@delegate;
                // Only handlers whose target is a DispatcherObject, such as a CollectionView, are
                // marshalled. All other handlers run on the thread that changed the collection.
                var dispatcherObject = nh.Target as DispatcherObject;

                // Determine if this observer has a Dispatcher.
                if (dispatcherObject != null)
                {
                    var dispatcher = dispatcherObject.Dispatcher;

                    // If this observer has a Dispatcher(eg: CheckAccess() return false), use it to notify the observer.
                    // to avoid the exception "This type of CollectionView does not support changes to its SourceCollection from a thread different from the Dispatcher thread.", when the change to the collection is invoked in a non-UI thread.
                    if (dispatcher != null && !dispatcher.CheckAccess())
                    {
                        if (action == null)
                        {
                            // cannot directly access the passed in "e: NotifyCollectionChangedEventArgs" due to "Access to modified closure", as per http://msdn.microsoft.com/en-us/library/ms228243(VS.80).aspx
                            action = () => nh(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        }
                        // A marshalled observer gets a Reset, not the original Add or Remove
                        // arguments, so it must re-read the whole collection. The call is queued,
                        // so it may run after further changes have been made.
                        dispatcher.BeginInvoke(action, DispatcherPriority.DataBind);
                        continue;
                    }
                }

                // No Dispatcher, notify the observer directly.
                nh(this, e);
            }
        }
    }
}
