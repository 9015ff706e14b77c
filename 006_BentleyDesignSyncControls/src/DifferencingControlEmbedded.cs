/*
 * Declares callback signatures for the differencing control's accept, reject, preview and
 * display-model clicks, and an internal enum naming kinds of grid row data source.
 */
using System.ComponentModel;

using Bentley.EC.Persistence;

namespace Bentley.DesignSync.Controls
{
    public delegate void DifferencingAcceptClickedEventHandler(ChangeSet changeSet, CancelEventArgs cancel);

    public delegate void DifferencingDisplayModelClickedEventHandler(bool isNewModel);

    public delegate void DifferencingPreviewClickedEventHandler(ChangeSet changeSet);

    public delegate void DifferencingRejectClickedEventHandler();

    internal enum GridRowDataSourceType
    {
        Default = 0,
        ECKeyList = 1,
    }
}
