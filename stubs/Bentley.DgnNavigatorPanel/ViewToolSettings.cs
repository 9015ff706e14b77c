// Stand-in for the design-file viewport of the DgnNavigator: the members the ISM engine's view helpers (201,
// IsmDncHelper) call. The stand-in's view tools change no view, so there is no view undo stack to step through;
// the shown design-file connection is handed out; the snap settings and the measure units (imperial or metric) are kept for the measure tool.
namespace Bentley.DgnNavigator
    {
    public partial class DgnNavigatorPanel
        {
        public int SnapMode { get; set; }
        public int KeyPointDivisor { get; set; }
        public bool MeasureInImperialUnits { get; set; }
        public Bentley.DgnPlatformNET.DgnEC.DgnRepositoryConnection DgnConnection { get { return m_dgnConnection; } }

        public bool HasViewPrevious () { return false; }
        public bool HasViewNext () { return false; }
        public void ClearViewUndo () { }
        }
    }
