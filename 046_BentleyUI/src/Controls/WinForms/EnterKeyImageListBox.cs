/*
 * Extends ImageListBox so that pressing Return raises EnterPressed and reports the key as handled.
 * Every other key goes to the base dialog-key handling.
 */
using System;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// EnterKeyImageListBox supports ImageListBox and adds support for an EnterPressed event.
    /// </summary>
    public class EnterKeyImageListBox : ImageListBox
    {
        //////////////////////////////////////////////////////////////////////////////////////
        // Events.
        //////////////////////////////////////////////////////////////////////////////////////
        public event EventHandler EnterPressed;

        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                // raise EnterPressed on return key
                if( Keys.Return == keyData )
                {
                    // With no subscriber this Invoke throws. The empty catch swallows that, and
                    // the key falls through to base.ProcessDialogKey as if it were not Return.
                    EnterPressed.Invoke(this, System.EventArgs.Empty);
                    return true;
                }
            }
            catch(Exception)
            {
                
            }
            return base.ProcessDialogKey (keyData);
        }
    }
}
