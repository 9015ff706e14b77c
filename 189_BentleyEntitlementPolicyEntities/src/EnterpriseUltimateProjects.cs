/*
 * Pairs the policy data of one ultimate with the ids of the projects it applies to. Only the
 * constructor sets them, and it stores the references it is given.
 */
using CommonModels;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterpriseUltimateProjects
    {
        public EnterpriseUltimatePolicyData ProjectUltimateData { get; private set; }
        public List<Guid> ProjectIds { get; private set; }

        public EnterpriseUltimateProjects(EnterpriseUltimatePolicyData projectUltimateData,
            List<Guid> projectIds)
        {
            ProjectUltimateData = projectUltimateData;
            ProjectIds = projectIds;
        }
    }
}
