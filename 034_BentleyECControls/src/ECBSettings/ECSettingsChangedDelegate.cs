/*
 * Declares the handler signature for events that carry ECSettingsChangedEventArgs.
 */
namespace Bentley.EC.Controls.ECBSettings
    {
    internal delegate void ECSettingsChangedEventHandler (object sender, ECSettingsChangedEventArgs e);
    }
