using System.Linq;
using System.Collections.Generic;
using Bentley.EC.Presentation.Navigation;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Implementers of this interface can be used by ECViewerMain to locate
    /// instances from NavNodes.
    /// </summary>
    public interface INavNodeInstanceLocater
    {
        /// <summary>
        /// Locates instances from the given NavNodes.
        /// </summary>
        /// <param name="session">The ECSession to use.</param>
        /// <param name="nodes">The NavNodes whose corresponding instances should be found.</param>
        /// <param name="purpose">An enum signifying the purpose for which instances are being
        /// located. Indicates whether the intention is to display command on instances, or
        /// to synchronize navigation with selection. This information can help the implementation
        /// prepare for what it expects to happen with the results.</param>
        /// <param name="extendedParameters">
        /// This can be used as necessary.
        /// </param>
        /// <returns></returns>
        IEnumerable<IECInstance> LocateInstances(ECSession session,
                                                 IEnumerable<NavNode> nodes,
                                                 InstanceLocaterPurpose purpose,
                                                 IExtendedParameters extendedParameters);
    }
}
