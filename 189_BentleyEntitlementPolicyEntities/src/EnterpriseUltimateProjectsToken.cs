/*
 * Token form of EnterpriseUltimateProjects: the ultimate's data becomes its token type and the
 * whole list of project ids is held as one string.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterpriseUltimateProjectsToken
    {
        public EnterpriseUltimatePolicyDataToken ProjectUltimateDataToken { get; private set; }
        public string ProjectIdsToken { get; private set; }

        public EnterpriseUltimateProjectsToken(EnterpriseUltimatePolicyDataToken projectUltimateDataToken,
           string projectIdsToken)
        {
            ProjectUltimateDataToken = projectUltimateDataToken;
            ProjectIdsToken = projectIdsToken;
        }
    }
}
