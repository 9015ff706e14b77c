// The updates that can still be cancelled during an installation, written from UpdateListViewModel's calls:
// the selected updates that have not begun installing.
using System.Collections.ObjectModel;
using System.Linq;
using Bentley.Update.Client;

namespace Bentley.Connect.Client.ViewModel
{
    public partial class UpdateListViewModel
    {
        private void UpdateCancellableList()
        {
            CancellableUpdates = new ObservableCollection<UpdateItemViewModel>(
                SelectedUpdates.Where(u => u.State != State.INSTALLING && u.State != State.INSTALLED && u.State != State.PENDING_RESTART));
            CancelQueuedCommand?.RaiseCanExecuteChanged();
        }
    }
}
