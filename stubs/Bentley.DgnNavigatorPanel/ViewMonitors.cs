// Stand-in (in the view assembly's stand-in, beside the viewport that raises them) for the platform's view monitors that
// the DgnNavigator's markup controller (114) implements: told when a view group is added and when a view change is
// journalled. They are Bentley.DgnPlatformNET's names; 088 does not hold them.
namespace Bentley.DgnPlatformNET
    {
    public enum ViewChangeType { Update, Rotate, Zoom, Pan, Undo, Redo }

    public interface IDgnViewGroupMonitor
        {
        void OnViewGroupAdded (ViewGroupCollection collection, ViewGroup added);
        }

    public interface IDgnViewMonitor
        {
        void OnViewChangeJournalled (Viewport viewport, ViewChangeType changeType);
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The platform's AccuDraw undo queries: no AccuDraw runs here, so there is nothing to undo or redo.</summary>
    public static class DgnMoreMisc
        {
        public static System.IntPtr TopLevelWindowHandle { get { return System.IntPtr.Zero; } }

        public static bool CanDoAccuDrawUndo (System.IntPtr window) { return false; }

        public static bool CanDoAccuDrawRedo (System.IntPtr window) { return false; }
        }
    }
