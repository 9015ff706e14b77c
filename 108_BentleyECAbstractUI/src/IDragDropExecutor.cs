using System.Windows.Forms;
using Bentley.ECSystem.Session;
using System.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Extended client interface to allow for System.Windows.Forms.DragEventHandler 
    /// style drag and drop support.
    /// </summary>
    public interface IDragDropExecutor
        {
        /// <summary>
        /// Begin a drag/drop operation.  Extensions that support drag/drop will return actual dragging data. 
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="args">Arguments defining the drag/drop action session</param>
        /// <param name="context">Context for the drag/drop action</param>
        IDataObject ExecuteCommand (ECSession session, Hashtable args, Hashtable context);

        /// <summary>
        /// Process the DragDrop event.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="effects">Allowable drag/drop action effects</param>
        /// <param name="dataObject">Data being dragged/dropped</param>
        void DragDrop (ECSession session, Hashtable context, DragDropEffect effects, IDataObject dataObject);

        /// <summary>
        /// Process the DragEnter event.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="effects">Allowable drag/drop action effects</param>
        /// <param name="dataObject">Data being dragged/dropped</param>
        void DragEnter (ECSession session, Hashtable context, DragDropEffect effects, IDataObject dataObject);

        /// <summary>
        /// Process the DragLeave event.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="effects">Allowable drag/drop action effects</param>
        /// <param name="dataObject">Data being dragged/dropped</param>
        void DragLeave (ECSession session, Hashtable context, DragDropEffect effects, IDataObject dataObject);

        /// <summary>
        /// Process the DragOver event.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="effects">Allowable drag/drop action effects</param>
        /// <param name="dataObject">Data being dragged/dropped</param>
        void DragOver (ECSession session, Hashtable context, DragDropEffect effects, IDataObject dataObject);

        /// <summary>
        /// Process the GiveFeedback event.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="eventArgs">Event arguments for the drag/drop action</param>
        void GiveFeedback (ECSession session, Hashtable context, GiveFeedbackEventArgs eventArgs);

        /// <summary>
        /// Permit a drag/drop target to query whether to cancel a drag/drop action.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="context">Context for the drag/drop action</param>
        /// <param name="eventArgs">Event arguments for the drag/drop action</param>
        void QueryContinueDrag (ECSession session, Hashtable context, QueryContinueDragEventArgs eventArgs);
        }
    }
