/*
 * Defines four window behaviour options, each pinned to an explicit integer value.
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum WindowBehaviour
    {
        None = 0,
        Resize = 1,
        Dock = 2,
        // UIController's default style.
        Floating = 3
    }
}
