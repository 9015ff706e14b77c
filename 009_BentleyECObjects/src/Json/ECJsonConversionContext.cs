/*
 * Holds state shared by one JSON conversion: a counter that issues instance identifiers and two
 * maps pairing instances with those string identifiers, one filled while writing and one while
 * reading.
 */
namespace Bentley.ECObjects.Json
{
    using System;
    using System.Collections.Generic;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;

    public class ECJsonConversionContext
        {
        /// <summary>
        /// Starts at zero, so the first read of NextId yields 1.
        /// </summary>
        private int m_idCounter            = 0;
        private IDictionary<IECInstance, String> m_writtenInstances = new Dictionary<IECInstance, String>();
        private IDictionary<String, IECInstance> m_readInstances    = new Dictionary<String, IECInstance>();

        public IDictionary<IECInstance, String> WrittenInstances
            {
            get { return m_writtenInstances; }
            }

        public IDictionary<String, IECInstance> ReadInstances
            {
            get { return m_readInstances; }
            }

        /// <summary>
        /// The next ECInstance identifier, to be used when serializing an instance
        /// </summary>
        public int NextId
            {
            get
                {
                // Each read increments the counter before returning it, so reading the property
                // twice consumes two identifiers, for example 1 and then 2.
                ++m_idCounter; return m_idCounter;
                }
            }

        /// <summary>
        /// The context.
        /// </summary>
        public ECJsonConversionContext()
            {
            }
        }
    }
