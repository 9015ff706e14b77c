/*
 * Wraps a generic stack so that Push, Pop and Clear raise CollectionChanged followed by a
 * PropertyChanged for Count, letting bound views follow the stack. The three methods hide the base
 * ones rather than override them, so calls made through a Stack<T> reference change the stack
 * without any notification.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// A ObservableCollection stack implementation
    /// </summary>
    /// <typeparam name="T">stack item type</typeparam>
    public class ObservableStack<T> : Stack<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public ObservableStack()
        {
        }

        /// <summary>
        /// Items are pushed in enumeration order, so the last element becomes the top, and no
        /// events are raised while constructing.
        /// </summary>
        public ObservableStack(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public ObservableStack(int capacity)
            : base(capacity)
        {
        }

        public virtual new T Pop()
        {
            // On an empty stack the base throws InvalidOperationException before any event is
            // raised.
            T item = base.Pop();
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item);
            return item;
        }

        public virtual new void Push(T item)
        {
            base.Push(item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, item);
        }

        public virtual new void Clear()
        {
            base.Clear();
            OnCollectionChanged(NotifyCollectionChangedAction.Reset, default(T));
        }

        /// <summary>
        /// Collection changed event
        /// </summary>
        public virtual event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Add and Remove report index 0, the top of the stack, or -1 when the item is null. Reset
        /// carries no item, so the default(T) that Clear passes is ignored. Count is announced
        /// after every change.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, T item)
        {
            if (CollectionChanged != null)
                CollectionChanged(this,
                    action == NotifyCollectionChangedAction.Reset
                        ? new NotifyCollectionChangedEventArgs(action)
                        : new NotifyCollectionChangedEventArgs(action, item,
                            (item == null) ? -1 : 0));
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// Collection property changed event
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string proertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(proertyName));
        }
    }
}
