using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Used internally by the BentleyPropertyEditor class to handle structures normally edited via the PropertyGrid
    /// expanding-membership experience.
    /// </summary>
    /// <remarks>
    /// This is an internal item only, but is not otherwise marked with the [EditorBrowsable(EditorBrowsableState.Never)]
    /// attribute because a) users of this control need the constructor to instantiate the guest type descriptors,
    /// and b) users of the PropertyGrid control need to instantiate it in order to edit structures in PropertyGrids.
    /// </remarks>
    internal class StructureUIEditor : UITypeEditor
        {
        private TypeEditorControl m_parent;
        /// <summary>
        /// The editor service comes from the first provider and is reused after that.
        /// </summary>
        private IWindowsFormsEditorService m_edSvc;

        /// <summary>
        /// StructureUIEditor
        /// </summary>
        public StructureUIEditor (TypeEditorControl parent) : base ()
            {
            m_parent = parent;
            }

        /// <summary>
        /// GetEditStyle
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
            {
            // Always show an ellipses on the editor.
            return UITypeEditorEditStyle.Modal;
            }

        /// <summary>
        /// EditValue
        /// </summary>
        public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            // Get an instance of the IWindowsFormsEditorService that will give us a DropDownControl.
            if (m_edSvc == null)
                m_edSvc = (IWindowsFormsEditorService) provider.GetService (typeof (IWindowsFormsEditorService));
            if (null != m_edSvc)
                {
                Rectangle bounds = m_parent.Bounds;

                // The normal mode of operation is that the stuff contained in the 'context' parameter allows us to
                // create a control to drop down.
                if (context is IDropControlProviderContext)
                    {
                    // Only a context that supplies a drop control shows anything. For any other
                    // context, or a null control, nothing opens.
                    Control dropControl = (context as IDropControlProviderContext).DropControl;
                    if (dropControl != null)
                        {
                        // The style is Modal, which shows an ellipsis button, yet the control
                        // still opens through DropDownControl.
                        m_edSvc.DropDownControl (dropControl);
                        }
                    }
                }

            // The incoming value is always returned, so this editor never swaps in a new object.
            // Any change is made by the drop control.
            return value;
            }
        }

    /// <summary>
    /// Type attribute so we can mark some properties with what type of structure they are. Makes it
    /// easier to pick up some actions in the BentleyPropertyEditor.
    /// </summary>
    public class CustomAttributes : System.Attribute
        {
        /// <summary>
        /// Empty until the constructor runs, which stores the given string as is, including null.
        /// </summary>
        private string m_type = string.Empty;

        /// <summary>
        /// CustomAttributes
        /// </summary>
        /// <param name="type"></param>
        public CustomAttributes (string type)
            {
            m_type = type;
            }

        /// <summary>
        /// Type
        /// </summary>
        public string Type
            {
            get
                {
                return m_type;
                }
            }
        }
    }
