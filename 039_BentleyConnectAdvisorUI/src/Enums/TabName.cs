/*
 * Names two tabs, General and LearnPersonal, numbered 0 and 1.
 */
namespace Bentley.Connect.Advisor.UI.Enums
{
    public enum TabName
    {
        General = 0,
        LearnPersonal = 1
    }
}
