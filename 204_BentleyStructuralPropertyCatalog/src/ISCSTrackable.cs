/*
 * Declares the modified flag and notification locking that trackable catalog data exposes.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public interface ISCSTrackable
    {
        bool IsModified();
        void SetModified(bool Modified);
        void LockAllNotification();
        void UnLockAllNotification();
    }
}
