/*
 * Defines a WinForms panel whose paint override only calls the base Panel painting.
 */
namespace Bentley.UI.Controls.WinForms.PanelFramework
{
    using System.Windows.Forms;

    public class ProjectExplorer : Panel
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
    }
}
