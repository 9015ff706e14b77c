/*
 * Partial display-rule action that holds an unmanaged pointer to its weight override counterpart.
 */
namespace Bentley.DgnPlatformNET
{
    public partial class WeightOverrideAction : IDisplayRuleAction
    {
        unsafe DgnPlatform.WeightOverrideAction* m_action;

    }
}
