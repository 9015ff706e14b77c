namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Display rule action that wraps an unmanaged pointer to a native weight override.
    /// </summary>
    public class WeightOverrideAction : IDisplayRuleAction
    {
        unsafe DgnPlatform.WeightOverrideAction* m_action;

    }
}
