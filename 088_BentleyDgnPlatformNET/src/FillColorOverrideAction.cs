/*
 * Declares a raw native pointer field for a fill color override rule action.
 */
namespace Bentley.DgnPlatformNET
{
    public partial class FillColorOverrideAction : IDisplayRuleAction
    {
        unsafe DgnPlatform.FillColorOverrideAction* m_action;
    }
}
