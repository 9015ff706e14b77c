/*
 * Base tree-node view model that raises change notifications for selection, expansion and
 * editability. It also keeps each child node's Parent and Index in step with its child collection.
 * Whenever the Items collection raises CollectionChanged, added children get this node as Parent,
 * and HandleIndexChanges renumbers the stretch of positions the change could have shifted. The
 * Parent links let FullPath walk up to the root and join each node's ToString text with "|".
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

namespace Bentley.EC.Controls.WPF
{
    internal class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isEditable;
        private BaseViewModel _parent;
        private ObservableCollection<NavNodeViewModel> _items;

        public BaseViewModel()
        {
            _items = new ObservableCollection<NavNodeViewModel>();
			_items.CollectionChanged +=new NotifyCollectionChangedEventHandler(_items_CollectionChanged);
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set {
                if (_isExpanded != value)
                {
                    // Expansion is refused silently when CanExpand returns false, so the property
                    // stays false and no notification is raised; collapsing is always allowed.
                    if (value && !CanExpand())
                        return;

                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Derived nodes override this to veto expansion; the base always allows it.
        /// </summary>
        public virtual bool CanExpand()
        {
            return true;
        }

        public bool IsEditable
        {
            get { return _isEditable; }
            set {
                if (_isEditable != value)
                {
                    _isEditable = value;
                    OnPropertyChanged("IsEditable");
                }
            }
        }

        public BaseViewModel Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Position of this node within its parent's Items, maintained by HandleIndexChanges; until
        /// a collection change renumbers it, it keeps the default 0.
        /// </summary>
        public int Index{ get; internal set; }

        public ObservableCollection<NavNodeViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                foreach(BaseViewModel item in value)
                    item.Parent = this;
                
                _items.CollectionChanged += new NotifyCollectionChangedEventHandler(_items_CollectionChanged);
                OnPropertyChanged("Items");
            }
        }

        public string FullPath
        {
            // Paths are built from the root down, so a root whose text is A with a child whose
            // text is B gives A|B.
            get { 
                if(Parent!=null)
                    return Parent.FullPath + "|" + Path; 
                else
                    return Path;
            }
        }

        public string Path
        {
            // Path is the node's ToString text, so subclasses choose it by overriding ToString.
            get { return this.ToString(); }
        }

        #region NotifyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add reparents; removed items keep their old Parent.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (BaseViewModel item in e.NewItems)
                {
                    item.Parent = this;
                }

            }

            // Renumbering uses the Items property, the collection currently held, rather than
            // sender.
            BaseViewModel.HandleIndexChanges(Items, e);
        }

        internal static void HandleIndexChanges(ObservableCollection<NavNodeViewModel> collection, NotifyCollectionChangedEventArgs e)
        {
            // Replace and Reset are ignored, so Index values are not updated for them.
            if (e.Action == NotifyCollectionChangedAction.Move || e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                int leftMostIndex = int.MaxValue;
                int rightMostIndex = int.MinValue;
                // Remove supplies only OldItems, so the items come from there when NewItems is
                // null. For Add and Remove every item yields the same candidates; only Move gives
                // a range per item.
                foreach (BaseViewModel item in e.NewItems == null ? e.OldItems : e.NewItems)
                {
                    int leftCandicate = int.MaxValue;
                    int rightCandicate = int.MinValue;
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Move:
                            // For Move, the item's Index still holds its old position, so the
                            // range spans the old and new positions: moving from 5 to 2 renumbers
                            // 2 through 5.
                            leftCandicate = (e.NewStartingIndex > item.Index ? item.Index : e.NewStartingIndex);
                            rightCandicate = (e.NewStartingIndex < item.Index ? item.Index : e.NewStartingIndex);
                            break;
                        case NotifyCollectionChangedAction.Add:
                            leftCandicate = e.NewStartingIndex;
                            // Everything after the insertion point shifted, so an insert at 1 into
                            // what is now a 4-item list renumbers 1 through 3.
                            rightCandicate = collection.Count - 1;
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            leftCandicate = e.OldStartingIndex;
                            rightCandicate = collection.Count - 1;
                            break;
                    }
                    if (leftCandicate < leftMostIndex)
                        leftMostIndex = leftCandicate;
                    if (rightCandicate > rightMostIndex)
                        rightMostIndex = rightCandicate;
                }
                // Removing the last item leaves OldStartingIndex equal to Count, which is reset to
                // 0 here and renumbers the whole list. A list emptied by the removal ends with the
                // right bound at -1, so the loop does nothing.
                if (leftMostIndex < 0 || leftMostIndex > collection.Count - 1)
                    leftMostIndex = 0;
                if (rightMostIndex < 0 || rightMostIndex > collection.Count - 1)
                    rightMostIndex = collection.Count - 1;

                for (int index = leftMostIndex; index <= rightMostIndex; index++)
                    collection[index].Index = index;
            }
        }
        #endregion
    }
}
