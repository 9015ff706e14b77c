// Written from its callers (AboutViewModel, TaskBarUpdateNotification): the observable collection the client's
// lists bind to.
using System.Collections.ObjectModel;

namespace Bentley.Connect.Client
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }
}
