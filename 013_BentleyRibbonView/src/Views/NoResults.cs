/*
 * An empty marker placed as the only result entry when nothing matches.
 */
namespace Bentley.RibbonView.Views
{
    internal class NoResults
    {
    }
}
