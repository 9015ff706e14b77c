using System.ComponentModel;
using System.Globalization;

namespace Bentley.ClashDetection
    {
    internal partial class CoordinateTextBox
        {
        /// <summary>A distance as the text box shows it.</summary>
        private static string _UorsToString ( double value )
            {
            return value.ToString ( "0.####", CultureInfo.CurrentCulture );
            }

        /// <summary>A text that is no non-negative number is refused, naming the field; else it becomes the value.</summary>
        private void ValidatingHandler ( object sender, CancelEventArgs e )
            {
            double value;
            if ( !double.TryParse ( Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value ) || value < 0.0 )
                {
                e.Cancel = true;
                Utility.ShowErrorMessage ( "Message_InvalidDistance", "Message_InvalidDistance", false, m_localizedName );
                return;
                }
            m_lastUorValue = value;
            }
        }

    internal partial class CoordinateLabel
        {
        /// <summary>The master unit of the active model, in brackets.</summary>
        private static unsafe string _GetLabelText ()
            {
            return "(" + Utility.GetMasterUnitLabel ( Module1.fw () ) + ")";
            }
        }

    internal sealed partial class AdvancedSettingsDialog
        {
        /// <summary>The tolerance box validates its own text; nothing more is asked of it here.</summary>
        private void ToleranceValidatingHandler ( object sender, CancelEventArgs e )
            {
            }

        /// <summary>A discovery limit that is no whole number is refused.</summary>
        private void DiscoveryLimitValidatingHandler ( object sender, CancelEventArgs e )
            {
            if ( e.Cancel ) return;
            uint limit;
            if ( !uint.TryParse ( m_discoveryLimit.Text.Trim (), out limit ) )
                {
                e.Cancel = true;
                Utility.ShowErrorMessage ( "Message_InvalidDiscoveryLimit", "Message_InvalidDiscoveryLimit", false );
                }
            }
        }
    }
