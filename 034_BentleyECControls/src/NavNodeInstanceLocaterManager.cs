using System.Collections.Generic;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// The NavNodeInstanceLocaterManager identifies and calls the INavNodeInstanceLocaters
    /// </summary>
    public static class NavNodeInstanceLocaterManager
    {
        /// <summary>
        /// This method locates the instances of the specified nodes.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="purpose">The purpose of the instances.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>Instances located from the nodes.</returns>
        public static IEnumerable<IECInstance> LocateInstances(ECSession session, IEnumerable<NavNode> nodes, InstanceLocaterPurpose purpose, IExtendedParameters extendedParameters)
        {
            var instances = new List<IECInstance>();
            // Every shared locater is asked. Their results are concatenated in the order returned,
            // and duplicates are kept.
            INavNodeInstanceLocater[] locaters = (INavNodeInstanceLocater[])ExtensionDirectory.GetSharedImplementationsOf(typeof(INavNodeInstanceLocater));

            // With no registered locaters the result is an empty list, never null.
            if (locaters == null)
                return instances;

            foreach (var locater in locaters)
            {
                IEnumerable<IECInstance> contributions = locater.LocateInstances(session, nodes, purpose, extendedParameters);
                // A locater returning null contributes nothing.
                if (contributions != null)
                    instances.AddRange(contributions);
            }

            return instances;
        }

        /// <summary>
        /// This method locates the instances of the specified DisplayItems.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="displayItems">The DisplayItems.</param>
        /// <param name="purpose">The purpose of the instances.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>Instances located from the DisplayItems.</returns>
        public static IEnumerable<IECInstance> LocateInstances(ECSession session, IEnumerable<AUIDisplayItem> displayItems, InstanceLocaterPurpose purpose, IExtendedParameters extendedParameters)
        {
            IList<NavNode> navNodes = new List<NavNode>();
            // Items that are not NavNode are dropped. If none remain, the locaters are still
            // called with an empty list.
            foreach (AUIDisplayItem item in displayItems)
            {
                NavNode navNode = item as NavNode;
                if (navNode != null)
                    navNodes.Add(navNode);
            }

            return LocateInstances(session, navNodes, purpose, extendedParameters);
        }
    }
}
