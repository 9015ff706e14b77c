/*
 * Lists the ways ribbon buttons can be sized: one fixed size, or automatic.
 */
namespace Bentley.RibbonView.RibbonCustomize
{
    internal enum ButtonResizeType
    {
        AllLarge,
        AllSmall,
        AllMedium,
        Auto
    }
}
