using System;
using BE = Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// The moniker is never null once built, because both the constructor and the setter reject
    /// null.
    /// </summary>
    [Serializable]
    public class MonikerDescriptor
        {
        // Properties
        private string m_moniker;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonikerDescriptor"/> class.
        /// </summary>
        /// <param name="moniker">The moniker.</param>
        public MonikerDescriptor(string moniker)
            {
            // Only null is rejected. An empty moniker is accepted.
            if (moniker == null) throw BE.ThrowingPolicy.Apply(new ArgumentNullException("moniker"));
            m_moniker = moniker;
            }

        /// <summary>
        /// Gets or sets the moniker.
        /// </summary>
        public string Moniker
            {
            get
                {
                return m_moniker;
                }
            set
                {
                // The setter keeps the constructor's rule that the moniker is never null.
                if (null == value) throw BE.ThrowingPolicy.Apply(new ArgumentNullException("value"));
                m_moniker = value;
                }
            }
        }
    }
