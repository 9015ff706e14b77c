/*
 * Called with each link follow event, where FollowState tells whether it comes before or after the
 * follow.
 */
namespace Bentley.DesignLinks
{
    public interface ILinkFollowHandler
    {
        void OnLinkFollow(ILinkFollowEvent FollowEvent);
    }
}
