/*
 * Managed display rule action that holds a pointer to a native color override action.
 */
namespace Bentley.DgnPlatformNET
{
    public partial class ColorOverrideAction : IDisplayRuleAction
    {
        /// <summary>
        /// Raw unmanaged pointer that the garbage collector neither tracks nor frees.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ColorOverrideAction* m_action;
    }
}
