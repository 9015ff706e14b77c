/*
 * Binds the standard collection editor to HoleArrayCollection but reports no edit style, so the
 * property grid offers no button to open the editor dialog.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
	public class HoleArrayCollectionEditor : CollectionEditor
	{
		public HoleArrayCollectionEditor() : base(typeof(HoleArrayCollection)) { }
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            return UITypeEditorEditStyle.None;
		}
    }
}
