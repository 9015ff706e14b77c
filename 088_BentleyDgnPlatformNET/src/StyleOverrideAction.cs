/*
 * Partial display-rule action that holds an unmanaged pointer to its style override counterpart.
 */
namespace Bentley.DgnPlatformNET
{
    public partial class StyleOverrideAction : IDisplayRuleAction
    {
        unsafe DgnPlatform.StyleOverrideAction* m_action;

    }
}
