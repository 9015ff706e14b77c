// The client's view of the update client's session (128), written from IClientUpdateQueryService's callers:
// the updates the last check found, a check started on request, and the session's events (a check completed,
// an installation began, the session closed). No file raises a change of the update preferences.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Update.Client;

namespace Bentley.Connect.Client
{
    public class ClientUpdateQueryService : IClientUpdateQueryService
    {
        public event EventHandler<EventArgs> UpdatesFound;
        public event EventHandler<EventArgs> UpdatesInstalling;
        public event EventHandler<EventArgs> UpdateSessionClosed;
        public event EventHandler<EventArgs> UpdatePreferencesChanged;

        public ClientUpdateQueryService()
        {
            UpdateClientModel model = UpdateClientModel.Model;
            model.CheckUpdateComplete += (s, e) => UpdatesFound?.Invoke(this, EventArgs.Empty);
            model.InstallBegin += (s, e) => UpdatesInstalling?.Invoke(this, EventArgs.Empty);
            model.SessionClose += (s, e) => UpdateSessionClosed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<ProductUpdateItem> GetUpdates()
        {
            return UpdateClientModel.Model.UpdatesList?.ToList() ?? new List<ProductUpdateItem>();
        }

        /// <summary>Starts a check in a new session, unless the session is busy.</summary>
        public void QueryForUpdates()
        {
            UpdateClientModel model = UpdateClientModel.Model;
            if (model.IsSessionWorking)
                return;
            if (!model.IsSessionStarted)
                model.StartSession(Bentley.Update.Data.Database.INSTANCE.Settings);
            model.CheckUpdates();
        }
    }
}
