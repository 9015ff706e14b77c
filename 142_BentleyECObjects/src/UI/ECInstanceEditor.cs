using System.Windows.Forms;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
{
    //====================================================================================
    //=====================================ECInstanceEditor==================================
    //====================================================================================
    /// <summary>
    /// PropertyGrid subclass that makes associating an ECInstance simple.
    /// </summary>
    //====================================================================================
    //=====================================ECInstanceEditor==================================
    //====================================================================================
    public class ECInstanceEditor : PropertyGrid
    {
        /// <summary>
        /// Constructor for the ECInstanceEditor
        /// </summary>
        public ECInstanceEditor()
            : base()
        {
        }

        /// <summary>
        /// Associates the input instance with this control and repopulates the controls property grid
        /// </summary>
        public void SetECInstance (IECInstance instance)
        {
            // Layout is suspended while SelectedObject changes, and ResumeLayout(false) does not
            // force an immediate layout pass.
            SuspendLayout();
            if (null != instance)
                {
                // The grid shows the adapter wrapping the instance, not the instance itself. The
                // same instance is passed in both argument positions.
                ECInstancePropertyAdapter inst = new ECInstancePropertyAdapter (instance, instance);
                SelectedObject = inst;
                }
            else
                {
                // Null clears the grid rather than throwing.
                SelectedObject = null;
                }
            ResumeLayout (false);
        }
    }
}
