using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Observable collection that raises its change notifications on the context it was created on.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The synchronization context captured when the type is first used
        /// </summary>
        private static SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncObservableCollection{T}"/> class.
        /// </summary>
        public AsyncObservableCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncObservableCollection{T}"/> class.
        /// </summary>
        /// <param name="list">The items to copy.</param>
        public AsyncObservableCollection(IEnumerable<T> list) : base(list)
        {
        }

        /// <summary>
        /// Raises the collection changed event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // A call on the creating context is sent through the application dispatcher, and the
            // subscribers get the original event data.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                // With no WPF application running, a change made on the creating context raises no
                // notification at all.
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => base.OnCollectionChanged(e)));
                }
            }
            else
            {
                // If the type was first used where no context was current, a change made on any
                // other thread raises no notification.
                if (_synchronizationContext != null)
                {
                    // Send blocks until the handlers on the captured context have run, so the
                    // changing thread waits for them.
                    _synchronizationContext.Send(RaiseCollectionChanged, e);
                }
            }
        }

        /// <summary>
        /// Raises the collection changed event on the captured context.
        /// </summary>
        /// <param name="param">The event data.</param>
        private void RaiseCollectionChanged(object param)
        {
            // Runs on the captured context, where Send passes the original event data as an
            // object.
            base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param);
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // As with collection changes, property changes keep their original event data when sent
            // through the dispatcher.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => base.OnPropertyChanged(e)));
                }
            }
            else
            {
                if (_synchronizationContext != null)
                {
                    _synchronizationContext.Send(RaisePropertyChanged, e);
                }
            }
        }

        /// <summary>
        /// Raises the property changed event on the captured context.
        /// </summary>
        /// <param name="param">The event data.</param>
        private void RaisePropertyChanged(object param)
        {
            base.OnPropertyChanged((PropertyChangedEventArgs)param);
        }
    }
}
