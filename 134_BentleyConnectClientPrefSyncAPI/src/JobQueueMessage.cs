/*
 * Carries one sync job: the user, product, version and project it concerns, the action, the plugin
 * that runs it and, for pushes, the file paths. GetPrefJobDBEntity turns it into a storable
 * PrefJobDBEntity without the plugin reference, and ToString formats it for log lines.
 */
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    public class JobQueueMessage
    {
        string m_userGuid;
        string m_productId;
        string m_productVersion;
        string m_projectId;

        SyncJobAction m_action;
        IRoamingProfilePlugin m_plugin;
        List<string> m_filePaths;

        public JobQueueMessage(string userGuid, string productId, string productVersion,string projectId, SyncJobAction action, IRoamingProfilePlugin plugin)
        {
            m_userGuid = userGuid;
            m_productId = productId;
            m_productVersion = productVersion;
            m_projectId = projectId;
            m_action = action;
            m_plugin = plugin;
            m_filePaths = null;
        }

        /// <summary>
        /// Runs the six-argument constructor, then sets the file paths; the list is stored as
        /// given.
        /// </summary>
        public JobQueueMessage(string userGuid, string productId, string productVersion, string projectId, SyncJobAction action, IRoamingProfilePlugin plugin, List<string> filePaths) :
            this(userGuid, productId, productVersion, projectId, action, plugin)
        {
            m_filePaths = filePaths;
        }

        public PrefJobDBEntity GetPrefJobDBEntity()
        {
            // The entity constructor takes action before projectId, an order that differs from
            // this class's constructor.
            return new PrefJobDBEntity(m_userGuid, m_productId, m_productVersion, m_action, m_projectId, m_filePaths);
        }

        public IRoamingProfilePlugin GetPlugin()
        {
            return m_plugin;
        }

        public string GetProductId()
        {
            return m_productId;
        }

        public string GetProductVersion()
        {
            return m_productVersion;
        }

        public string GetProjectId()
        {
            return m_projectId;
        }

        public SyncJobAction GetAction()
        {
            return m_action;
        }
        public List<string> GetFilePaths()
        {
            return m_filePaths;
        }

        public override string ToString()
        {
            String fileP = String.Empty;
            if (null != m_filePaths)
            {
                foreach (String file in m_filePaths)
                    fileP += file;
            }
            // File paths are joined with no separator; a PUSH for product P, project X, version 1
            // and file a.zip prints "JobMsg: PUSH-P-X-1-a.zip".
            return String.Format("JobMsg: {0}-{1}-{2}-{3}-{4}", m_action.ToString(), m_productId, m_projectId, m_productVersion, fileP);
        }
    }
}
