/*
 * Declares the contract for every licence prompt the engine can raise. Most methods take the
 * handle of the window that owns the dialog and return the user's answer as one of the selection
 * enums, so callers branch on a value rather than on a window. Three members take no handle and
 * return strings instead: 39, 40 and 42.
 */
using System;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.ServiceUI.ViewModel {
    /// <summary>
    /// The licence prompts the licence engine raises; the service registers one implementation
    /// (a window, no window, or the fixed answers of a test run).
    /// </summary>
    public interface ILicenseUI {
        /// <summary>
        /// The answer is SignIn or Cancel. The duration and pre-activation flag are passed through
        /// as given.
        /// </summary>
        SignInSelection ShowExpiredDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation);
        /// <summary>
        /// hasACL defaults to true and textOverride to null, so callers that omit them get the
        /// implementation's default text.
        /// </summary>
        NotEntitledSelection ShowNotEntitledDialog(IntPtr parentWindowHandle, string productName, bool isSignedIn = false, string textOverride = null, bool hasACL = true);
        SignInSelection ShowSignInDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false, string textOverride = null);
        SignInSelection ShowOfflineSignInRequired(IntPtr parentWindowHandle, string productName, string promptFromPolicy);
        SignInNagSelection ShowNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation);
        SignInNagSelection ShowSignInNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false);
        /// <summary>
        /// Two results come back: the bool return value and the didLogIn out parameter, which the
        /// implementation must assign on every path.
        /// </summary>
        bool ShowCCSignInDialog(IntPtr parentWindowHandle, bool showSignInWarning, out bool didLogIn, bool isEntitled = true);
        void ShowAccessDeniedDialog(IntPtr parentWindowHandle, string productName, bool nonSelect = false, string promptOverride = null);
        void ShowPractitionerInUseDialog(IntPtr parentWindowHandle, string productName, string machineNameUsing);
        /// <summary>
        /// custom defaults to an empty string rather than null.
        /// </summary>
        SignInSelection ShowSignInCFSOver(IntPtr parentWindowHandle, string custom = "");
        DialogSelection ShowCFSOver(IntPtr parentWindowHandle, string custom = "");
        LicenseOverageStatus ShowLicenseOverageDialog(IntPtr parentWindowHandle, string productName, string textOverride = null);
        /// <summary>
        /// The only prompt given a TimeSpan timeout. cancelButton, learnMore and url default to
        /// null, and orangePalette to false.
        /// </summary>
        DialogSelection ShowCustomDialog(IntPtr parentWindowHandle, string title, string productName, string message, TimeSpan timeout, string okButton, string cancelButton = null, string learnMore = null, string url = null, bool orangePalette = false);
        void ShowCCNotInstalled(IntPtr parentWindowHandle);
        DialogSelection ShowUsageSkipped(IntPtr parentWindowHandle, string productName, bool isLegacy = false);
        DialogSelection ShowDeferredUsage(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowClockOutOfSync(IntPtr parentWindowHandle);
        DialogSelection ShowCFSOn(IntPtr parentWindowHandle, string custom = "");
        DialogSelection ShowDisabledByPolicy(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowDisabledByLogSend(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowOfflineDisabled(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowAlertingDown(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowAlertingBlocked(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowTrialExpired(IntPtr parentWindowHandle, string productName);
        /// <summary>
        /// Takes the expiration as a DateTime, so the countdown is worked out by the
        /// implementation.
        /// </summary>
        DialogSelection ShowTrialWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration);
        DialogSelection ShowEvalExpired(IntPtr parentWindowHandle, string productName);
        DialogSelection ShowEvalWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration);
        void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle);
        string ShowAccessKeyNeededPrompt();
        string GetNoAvailableSESMessage();
        /// <summary>
        /// Receives the whole Policy instead of a single prompt text.
        /// </summary>
        void ShowAlerts(IntPtr parentWindowHandle, Policy policy, string productName);
        string GetDeviceId();
    }
}
