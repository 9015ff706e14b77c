/*
 * Partial display-rule action that holds an unmanaged pointer to its transparency override
 * counterpart.
 */
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET
{
    public partial class TransparencyOverrideAction : IDisplayRuleAction
    {
        unsafe Bentley.DgnPlatform.TransparencyOverrideAction* m_action;

    }
}
