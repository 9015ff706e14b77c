/*
 * Holds one sync job's user, product, version, project, action and file paths, with value equality
 * over every field except FilePaths, so two jobs that differ only in their file lists compare
 * equal. GetHashCode uses the same five fields, keeping equal instances consistent in hash-based
 * collections.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class PrefJobDBEntity
    {
        String m_userGuid;
        String m_productId;
        String m_productVersion;
        String m_projectId;
        SyncJobAction m_action;
        List<String> m_filePaths;

        public PrefJobDBEntity(
            String userGuid,
            String productId,
            String productVersion,
            SyncJobAction action,
            String projectId,
            List<String> filePaths
            )
        {
            UserGuid = userGuid;
            ProductId = productId;
            ProductVersion = productVersion;
            Action = action;
            ProjectId = projectId;
            FilePaths = filePaths;
        }
        public string UserGuid { get => m_userGuid; set => m_userGuid = value; }
        public string ProductId { get => m_productId; set => m_productId = value; }
        public string ProductVersion { get => m_productVersion; set => m_productVersion = value; }
        public string ProjectId { get => m_projectId; set => m_projectId = value; }
        public SyncJobAction Action { get => m_action; set => m_action = value; }
        public List<string> FilePaths { get => m_filePaths; set => m_filePaths = value; }

        public override bool Equals(object jobEntity)
        {
            if (jobEntity == null)
                return false;
            PrefJobDBEntity job = jobEntity as PrefJobDBEntity;
            // The exact-type check makes an instance of a derived class never equal to a
            // PrefJobDBEntity, even with identical fields.
            if (job == null || job.GetType() != typeof(PrefJobDBEntity))
                return false;
            // String == compares ordinally and treats two nulls as equal.
            return job.Action == Action && job.ProductId == ProductId && job.ProductVersion == ProductVersion && job.UserGuid == UserGuid && job.ProjectId == ProjectId;
        }

        /// <summary>
        /// Combines the fields compared by Equals, so equal jobs hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // The multiply-by-31 mixing depends on field order; unchecked lets the products
                // wrap on overflow rather than throw, and null fields add 0.
                int hash = 17;
                hash = hash * 31 + Action.GetHashCode();
                hash = hash * 31 + (ProductId?.GetHashCode() ?? 0);
                hash = hash * 31 + (ProductVersion?.GetHashCode() ?? 0);
                hash = hash * 31 + (UserGuid?.GetHashCode() ?? 0);
                hash = hash * 31 + (ProjectId?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
