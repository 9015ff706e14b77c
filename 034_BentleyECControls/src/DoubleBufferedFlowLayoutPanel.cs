/*
 * Two layout panels, one flowing and one a table, each of which only turns on double buffering in
 * its constructor so that the panel paints through an off-screen buffer.
 */
using System.Windows.Forms;
using System.Security;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;

namespace Bentley.EC.Controls
    {
    public class DoubleBufferedFlowLayoutPanel : FlowLayoutPanel
        {
        public DoubleBufferedFlowLayoutPanel ()
            {
            this.DoubleBuffered = true;
            }
        }

    public class DoubleBufferedTableLayoutPanel : TableLayoutPanel
        {
        public DoubleBufferedTableLayoutPanel ()
            {
            this.DoubleBuffered = true;
            }
        }
    }
