/*
 * Shows text from _GetLabelText in a left-aligned label that sizes itself to fit. The text is set
 * when the label is constructed and refreshed when a job property change equal to All is reported.
 * ToleranceLabel behaves the same way and passes its parent straight to the base constructor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementTool
    ******************************************************************************/
    internal partial class CoordinateLabel :
            Label
        {
        void UpdateText ()
            {
            // Adds a trailing space after the text from _GetLabelText. The refresh in
            // NotifyActiveJobPropertyChanged sets the text without this space.
            Text = _GetLabelText () + " ";
            }

        internal void NotifyActiveJobPropertyChanged
        (
        InterferenceJobProperty     modifiedProperties )
            {
            // Only a change reported as exactly All refreshes the text. Combined flags that
            // contain All are ignored.
            if ( InterferenceJobProperty.All == modifiedProperties )
                Text = _GetLabelText ();
            }

        public         CoordinateLabel ( InterferenceManagerDialog parent )
            {
            // Stays false until every setup step has run, so the finally block can tell whether
            // construction failed.
            bool loaded = false;

            try
                {
                Anchor    = AnchorStyles.Left;
                TextAlign = ContentAlignment.MiddleLeft;
                AutoSize  = true;

                UpdateText ();

                loaded = true;
                }
            finally
                {
                // If a setup step throws, the half-built label disposes itself before the
                // exception propagates.
                if ( false == loaded )
                    Dispose (true);
                }
            }

        }


    /**************************************************************************//**
        @ingroup GROUP_ElementTool
    ******************************************************************************/
    internal class ToleranceLabel :
            CoordinateLabel
        {

        public         ToleranceLabel ( InterferenceManagerDialog parent )
                :
                base ( parent )
            {
            }

        }


    }//namespace
