/*
 * Maps EC class names to the graphics producers registered as shared extension implementations;
 * the map is built once on first use and then reused. Producers without a class name are skipped,
 * and two producers with the same class name make Dictionary.Add throw while the inventory is
 * built.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal class GraphicsProducerInventory
    {
        private Dictionary<string, IsmGraphicsProducer> m_graphicsProducers;

        protected GraphicsProducerInventory()
        {
            m_graphicsProducers = new Dictionary<string, IsmGraphicsProducer>();

            foreach (IsmGraphicsProducer graphicsProducer in ExtensionDirectory.GetSharedImplementationsOf<IsmGraphicsProducer>())
            {
                if (null != graphicsProducer.ECClassName)
                {
                    m_graphicsProducers.Add(graphicsProducer.ECClassName, graphicsProducer);
                }
            }

            return;
        }

        private static GraphicsProducerInventory s_inventory = null;

        /// <summary>
        /// The first call creates the inventory; later calls return that same object.
        /// </summary>
        public static GraphicsProducerInventory GetInstance()
        {
            if (null == s_inventory)
            {
                s_inventory = new GraphicsProducerInventory();
            }

            return s_inventory;

        } // GetInstance()


        /// <summary>
        /// Matches only the instance's own class name, so a producer registered for a base class is
        /// not found for a derived instance. A null instance or an unmatched class returns null.
        /// </summary>
        public IsmGraphicsProducer FindGraphicsProducer(IECInstance instance)
        {
            IsmGraphicsProducer graphicsProducer = null;
            if (null == instance)
            {
                Debug.Assert(false);
                return null;
            }

            // Don't think we have to walk the class hierarchy...
            string className = instance.ClassDefinition.Name;
            if (!m_graphicsProducers.TryGetValue(className, out graphicsProducer))
            {
                return null;
            }

            return graphicsProducer;

        } // FindGraphicsProducer()


        public IEnumerable<IsmGraphicsProducer> GraphicsProducerEnumeration
        {
            get
            {
                return m_graphicsProducers.Values;
            }

        } // GraphicsProducerEnumeration


    } // GraphicsProducerInventory
}
