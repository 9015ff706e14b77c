/*
 * Declares three drop positions, numbered one to three.
 */
namespace Bentley.UI.Controls.WinForms
{
    public enum DropHints
    {
        /// <summary>
        /// No member is zero, so default(DropHints) matches no named value.
        /// </summary>
        Above = 1,
        Below = 2,
        Into = 3
    }
}
