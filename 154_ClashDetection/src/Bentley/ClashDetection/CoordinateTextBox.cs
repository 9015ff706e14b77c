/*
 * Provides a validated text box that holds a coordinate as a double and shows it as text produced
 * by _UorsToString. Writing CoordinateValue updates both the stored number and the displayed text
 * together. The constructor sizes the box to the measured width of a sample digit string in the
 * current font, looks up its localized name, and hooks ValidatingHandler into validation.
 */
using System.Windows.Forms;
using Bentley.Ustn;
using Bentley.Exceptions;
using ustn=Bentley.Interop.MicroStationDGN;
using System.Drawing;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementTool
    ******************************************************************************/
    internal partial class CoordinateTextBox :
                  ValidatedTextBox
        {
        private double                  m_lastUorValue;
        private string                  m_localizedName;

        public         CoordinateTextBox ( string localizableKey )
            {
            bool done = false;

            try
                {
                // Sets the value first, so the box starts out holding 0.0 and showing its
                // formatted text.
                CoordinateValue = 0.0;

                Size temp = TextRenderer.MeasureText ("012345689", Font);

                // Only the width comes from the measurement; the height keeps the box's current
                // value.
                Size = new Size ( temp.Width, Size.Height );

                m_localizedName = Utility.GetLocalizedString ( localizableKey );

                Validating += ValidatingHandler;

                done = true;
                }
            finally
                {
                if ( false == done )
                    Dispose (true);
                }
            }

        public virtual    double       CoordinateValue
            {
            get
                {
                return m_lastUorValue;
                }

            set
                {
                // The getter returns this stored number rather than parsing Text, so typed edits
                // change CoordinateValue only when code writes the property.
                m_lastUorValue = value;
                Text           = _UorsToString ( value );
                }
            }

        } // CoordinateTextBox


    internal class ToleranceTextBox :
                  CoordinateTextBox
        {
        public         ToleranceTextBox ( string localizableKey )
                :
                base ( localizableKey )
            {
            }
        } // ToleranceTextBox

    } //Bentley.ClashDetection
