/*
 * Holds a list of always-rejected EC instances together with an application name, and returns both
 * unchanged through the IAlwaysRejectedResults accessors.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync
{
    public class AlwaysRejectedResults : Bentley.DesignSync.Interfaces.IAlwaysRejectedResults
    {
        IList<IECInstance> m_alwaysRejectedInstances;
        string m_applicationName;

        public AlwaysRejectedResults(IList<IECInstance> alwaysRejectedInstances, String alwaysRejectApplicationName)
        {
            // Only the list reference is stored, so later changes the caller makes to that list
            // show through GetAlwaysRejectedInstances.
            m_alwaysRejectedInstances = alwaysRejectedInstances;
            m_applicationName = alwaysRejectApplicationName;
        }

        #region IAlwaysRejectedResults implementation
        public IList<IECInstance> GetAlwaysRejectedInstances()
        {
            return this.m_alwaysRejectedInstances;
        }

        public string GetApplicationName()
        {
            return this.m_applicationName;
        }
        #endregion
    }
}
