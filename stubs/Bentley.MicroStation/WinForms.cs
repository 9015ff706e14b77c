// Stands in for the CAD host's WinForms adapter (Bentley.MicroStation.WinForms.Adapter): the base of an add-in's
// forms, which the host would parent to its own main window. Here the form stays an ordinary top-level window.
using System.Windows.Forms;

namespace Bentley.MicroStation.WinForms
    {
    public partial class Adapter : Form
        {
        /// <summary>Makes the form one of the add-in's top-level windows (the host would remember its place under the name).</summary>
        public void AttachAsTopLevelForm (AddIn addIn, bool savePosition, string name = null)
            {
            }

        /// <summary>Releases the form from the host.</summary>
        public void DetachFromMicroStation ()
            {
            }
        }
    }
