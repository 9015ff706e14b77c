/*
 * Declares an internal handler signature taking a sender and plain EventArgs, with no extra data.
 */
namespace Bentley.EC.Controls {
    using System;

    internal delegate void ECBrowserUserSettingsChangedHandler(object sender, System.EventArgs args);
}
