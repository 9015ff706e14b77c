/*
 * Pairs an ultimate's policy-data token with a token string of project ids. Both are set only in
 * the constructor, and the class carries no serialization attributes.
 */
namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class EnterpriseUltimateProjectsToken
    {
        public EnterpriseUltimatePolicyDataToken ProjectUltimateDataToken { get; private set; }

        public string ProjectIdsToken { get; private set; }

        public EnterpriseUltimateProjectsToken(EnterpriseUltimatePolicyDataToken projectUltimateDataToken, string projectIdsToken)
        {
            ProjectUltimateDataToken = projectUltimateDataToken;
            ProjectIdsToken = projectIdsToken;
        }
    }
}
