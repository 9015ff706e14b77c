namespace Bentley.OpenPlant.Modeler.Api
{
    // Members of the API that its callers use and no piece holds, written from those callers.
    public partial class BMECApi
    {
        /// <summary>
        /// Whether the id is one a design file gave a stored instance ("element id:instance number", as the design-file
        /// EC store numbers them) rather than the id of an instance not yet written.
        /// </summary>
        public bool IsPersistentId(string instanceId)
        {
            int colon = null == instanceId ? -1 : instanceId.IndexOf(':');
            ulong elementId;
            uint number;
            return colon > 0 && ulong.TryParse(instanceId.Substring(0, colon), out elementId) && 0 != elementId
                && uint.TryParse(instanceId.Substring(colon + 1), out number);
        }

        /// <summary>Shows the message in the host's message center: errors as errors, everything else as information.</summary>
        public void SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority priority, string briefMessage, string detailedMessage)
        {
            if (Bentley.DgnPlatform.OutputMessagePriority.Error == priority)
                Bentley.MstnPlatformNET.MessageCenter.Instance.ShowErrorMessage(briefMessage, detailedMessage, false);
            else
                Bentley.MstnPlatformNET.MessageCenter.Instance.ShowInfoMessage(briefMessage, detailedMessage, false);
        }

        public void SendToMessageCenter(Bentley.DgnPlatformNET.OutputMessagePriority priority, string briefMessage, string detailedMessage)
        {
            SendToMessageCenter(Bentley.DgnPlatformNET.OutputMessagePriority.Error == priority ? Bentley.DgnPlatform.OutputMessagePriority.Error
                : Bentley.DgnPlatform.OutputMessagePriority.Info, briefMessage, detailedMessage);
        }
    }
}
