using System.Collections.ObjectModel;

namespace Bentley.Update.Client
{
    /// <summary>
    /// One titled group of the update list (critical updates, recommended updates, products).
    /// A change of an item's check box is reported through UpdateListChangedCallBack.
    /// </summary>
    internal class UpdateClientListViewModel : NotifyPropertyChanged, System.IDisposable
    {
        public UpdateClientListViewModel(string title)
        {
            Title = title;
            UpdateItems = new ObservableCollection<UpdateItemViewModel>();
        }

        public string Title { get; private set; }

        public ObservableCollection<UpdateItemViewModel> UpdateItems { get; private set; }

        public UpdateListChangedCallBack UpdateListChangedCallBack;

        public void Add(UpdateItemViewModel item)
        {
            UpdateItems.Add(item);
            item.CheckBoxStatusChanged += (oldStatus, newStatus) =>
            {
                if (UpdateListChangedCallBack != null)
                    UpdateListChangedCallBack(this, item);
            };
        }

        public void Dispose()
        {
            UpdateListChangedCallBack = null;
            UpdateItems.Clear();
        }
    }
}
