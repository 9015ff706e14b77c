/*
 * A DataGridView that turns on double buffering when constructed, reducing flicker on repaint.
 */
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    public class DifferencingDataGridView : DataGridView
    {
        public DifferencingDataGridView() : base()
        {
            DoubleBuffered = true;
        }
    }
}
