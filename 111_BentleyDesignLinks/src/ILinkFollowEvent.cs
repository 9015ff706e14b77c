/*
 * Describes one follow of a link: its state, its path and the link itself.
 */
namespace Bentley.DesignLinks
{
    public interface ILinkFollowEvent
    {
        FollowState GetFollowState();
        string GetLinkPath();
        ILink GetLink();
    }
}
