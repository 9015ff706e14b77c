using Bentley.Licensing.LicenseTool.LicenseEvents;
using GalaSoft.MvvmLight;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    /// <summary>The log viewer: the licensing service's live events.</summary>
    public class LogViewerViewModel : ViewModelBase
    {
        public LogViewerViewModel(ILicenseEventReceiver receiver)
        {
            LiveEvents = new LiveEventsViewModel(receiver);
        }

        public LiveEventsViewModel LiveEvents { get; }
    }
}
