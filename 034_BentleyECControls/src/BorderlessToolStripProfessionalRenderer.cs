using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    //Because the QueryForm paints the border itself, there is no need to render the border for the toolstrip.
    class BorderlessToolStripProfessionalRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Left empty so the toolstrip border is never drawn, since the owning form draws its own.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            //Do not paint the border!
        }
    }
}
