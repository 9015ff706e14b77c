using System.Windows.Forms;
using Bentley.ECSystem.Session;
using System.Collections;
using System;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Drag-and-drop contract in the Windows Forms style: ExecuteCommand starts the drag and
    /// returns the dragged data as an IDataObject, and the other members mirror the Control drag
    /// events of the same names. Each call gets the session and the client's context hashtable, so
    /// state kept between the enter, over, leave and drop calls can live in that hashtable.
    /// DragLeave takes plain EventArgs because the Windows Forms DragLeave event has no drag data.
    /// This interface passes the Windows Forms event arguments through unchanged, while
    /// IDragDropExecutor unpacks them into the DragDropEffect enum and an IDataObject.
    /// </summary>
    public interface IAUIDragNDropExecutor
        {
        /// <summary>
        /// Process the provided DragDrop command and return dragging data.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="args">The parameters the defining the command.</param>
        /// <param name="context">The context passed by the client.</param>
        IDataObject ExecuteCommand (ECSession session, Hashtable args, Hashtable context);

        /// <summary>
        /// Process the DragDrop event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void DragDrop (ECSession session, Hashtable context, DragEventArgs eventArgs);

        /// <summary>
        /// Process the DropEnter event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void DragEnter (ECSession session, Hashtable context, DragEventArgs eventArgs);

        /// <summary>
        /// Process the DropLeave event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void DragLeave (ECSession session, Hashtable context, EventArgs eventArgs);

        /// <summary>
        /// Process the DragOver event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void DragOver (ECSession session, Hashtable context, DragEventArgs eventArgs);

        /// <summary>
        /// Process the GiveFeedback event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void GiveFeedback (ECSession session, Hashtable context, GiveFeedbackEventArgs eventArgs);

        /// <summary>
        /// Process the QueryContinueDrag event.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="context">The context passed by the client.</param>
        /// <param name="eventArgs">Provides dragging data to the event handler.</param>
        void QueryContinueDrag (ECSession session, Hashtable context, QueryContinueDragEventArgs eventArgs);
        }
    }
