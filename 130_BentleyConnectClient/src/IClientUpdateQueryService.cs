// Written from its callers (UpdatesViewModel, ApplicationsControlViewModel, ApplicationsListViewModel,
// UpdateListViewModel, ViewModelLocator): the product updates found by the update client (128) and the events of
// its session.
using System;
using System.Collections.Generic;
using Bentley.Update.Client;

namespace Bentley.Connect.Client
{
    public interface IClientUpdateQueryService
    {
        IEnumerable<ProductUpdateItem> GetUpdates();
        void QueryForUpdates();
        event EventHandler<EventArgs> UpdatesFound;
        event EventHandler<EventArgs> UpdatesInstalling;
        event EventHandler<EventArgs> UpdateSessionClosed;
        event EventHandler<EventArgs> UpdatePreferencesChanged;
    }
}
