using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;

namespace Bentley.ComponentSetAgent
    {
    // The members of the add-in that its native half held (not shipped), written from their callers.
    public partial class ComponentSetAddin
        {
        /// <summary>Called by the host through Load once Main has handed over; the native half needs no more start.</summary>
        public override int Run (string[] commandLine)
            {
            return 0;
            }

        /// <summary>Keeps the connection of a repository event for the related-instance queries; the event goes on to other hooks.</summary>
        public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            RepositoryConnectionEvent connectionEvent = args as RepositoryConnectionEvent;
            if (null != connectionEvent && null != connectionEvent.RepositoryConnection)
                RepConnection = connectionEvent.RepositoryConnection;
            return false;
            }

        /// <summary>Adds the design-file elements that hold the instance to the group; returns how many joined it.</summary>
        private static unsafe int GetReferenceElements (IECInstance ecInst, NamedGroup* namedGroup)
            {
            int count = 0;
            foreach (ElementData element in Module1.ElementsHoldingInstance (ecInst.InstanceId))
                if (0 == Module1.mdlNamedGroup_addMember (namedGroup, element.Id, Module1.mdlModelRef_getActive (), 0))
                    count++;
            return count;
            }
        }
    }
