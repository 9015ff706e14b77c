// Written from its caller (the connection client program, 130: App.InitProductUpdateCheck): the update client's
// activity reports, whose sending begins with an event that lets the host add the signed-in user's token. No
// file of this part sends an activity report, so nothing raises the event yet.
using System;

namespace Bentley.Update.Client.UpdateService.V1
{
    public class UpdateActivitySendBeginArgs : EventArgs
    {
        public UpdateRequestUserInfo UserRequestInfo { get; set; }
    }

    public sealed class UpdateClientActivity
    {
        public static UpdateClientActivity Instance { get; } = new UpdateClientActivity();

        UpdateClientActivity()
        {
        }

        public event EventHandler<UpdateActivitySendBeginArgs> UpdateActivitySendBegin;
    }
}
