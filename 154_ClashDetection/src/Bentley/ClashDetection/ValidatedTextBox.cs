using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
/*=== ValidatedTextBoxLibrary ===============================*//**
    1) Validated - I need to know when the control has been edited
                      so that it can verify user input.
    2) UndoAndSave - If the data is invalid, the control
                     needs to revert back to a valid state.
*//*+==========================================================*/
    internal class ValidatedTextBox :
            TextBox
        {
        private string                  m_lastValidValue;

        [return:MarshalAs(UnmanagedType.U1)]
        private bool Validate ()
            {
            // This runs the same validating and validated sequence used on a focus change, so
            // Enter and loss of focus share one code path.
            CancelEventArgs ce = new CancelEventArgs ();

            OnValidating ( ce );

            if ( ce.Cancel )
                return false;

            OnValidated ( ce );

            return true;
            }

        protected override void OnValidating ( System.ComponentModel.CancelEventArgs e )
            {
            base.OnValidating ( e );

            // Passing validation records the text as the fallback value, and failing validation
            // restores the last text that passed.
            if ( false == e.Cancel )
                m_lastValidValue = this.Text;
            else
                {
                this.Text  = m_lastValidValue;

                // At validation time, select everything in the text box so that
                // if the user typed bad input, they can easily retype with the
                // high light already set up for them (most text boxes work this way.) 
                this.SelectAll ();
                }
            }

        protected override void OnLostFocus ( System.EventArgs e )
            {
            // base.OnLostFocus is not called, so LostFocus handlers on this control do not run.
            Validate ();
            }

        protected override void OnKeyPress ( KeyPressEventArgs e)
            {
            base.OnKeyPress ( e );

            if (e.KeyChar == (char)(int)Keys.Enter)
                {
                // Marking the key as handled stops the Enter character from being inserted into
                // the text.
                e.Handled = true;
                Validate ();
                }
            }

        public       ValidatedTextBox ()
            {
            bool done = false;

            try
                {
                this.CausesValidation = true;
                m_lastValidValue      = string.Empty;

                done = true;
                }
            finally
                {
                if ( false == done )
                    Dispose (true);
                }
            }

        public override string Text
            {
            set
                {
                // Text set from code also counts as valid, and it becomes the value restored after
                // a failed edit.
                m_lastValidValue = value;
                base.Text = value;
                }
            }

        public virtual  string LastValidValue
            {
            get
                {
                return m_lastValidValue;
                }
            }


        } // ValidatedTextBox

    } // namespace
