/*
 * Answers every ILicenseUI call at once without showing any window. Yes/no prompts get their
 * declining value (Cancel, Later, Rejected or false), notices get Ok or do nothing, and the
 * access-key prompt yields an empty string. No state is kept, so calls may come in any order and
 * any number of times. The only values drawn from outside the class are the machine name used as
 * the device id and the localized no-version message looked up through Resources.
 */
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ServiceUI.ViewModel;
using System;

namespace Bentley.Licensing.ServiceUI {
    /// <summary>
    /// Implements ILicenseUI for sessions that cannot show a window (a service or a session
    /// without a desktop). Nobody can answer, so every prompt is declined: no sign-in, no overage
    /// acknowledgement, and no access key; notices are only dismissed.
    /// </summary>
    public class NoUIManager : ILicenseUI {
        /// <summary>
        /// Cancel is the value UIManager's SignIn returns when the user answers No, so callers take
        /// the same path as for a declined sign-in.
        /// </summary>
        public SignInSelection ShowExpiredDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) => SignInSelection.Cancel;

        public NotEntitledSelection ShowNotEntitledDialog(IntPtr parentWindowHandle, string productName, bool isSignedIn = false, string textOverride = null, bool hasACL = true) => NotEntitledSelection.Cancel;

        public SignInSelection ShowSignInDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false, string textOverride = null) => SignInSelection.Cancel;

        public SignInSelection ShowOfflineSignInRequired(IntPtr parentWindowHandle, string productName, string promptFromPolicy) => SignInSelection.Cancel;

        /// <summary>
        /// Later rather than Cancel: in UIManager a declined nag also yields Later, which leaves
        /// the sign-in for another time.
        /// </summary>
        public SignInNagSelection ShowNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) => SignInNagSelection.Later;

        public SignInNagSelection ShowSignInNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false) => SignInNagSelection.Later;

        /// <summary>
        /// The out parameter must be assigned on every path; false for both the result and didLogIn
        /// means no sign-in was started or completed.
        /// </summary>
        public bool ShowCCSignInDialog(IntPtr parentWindowHandle, bool showSignInWarning, out bool didLogIn, bool isEntitled = true) {
            didLogIn = false;
            return false;
        }

        public void ShowAccessDeniedDialog(IntPtr parentWindowHandle, string productName, bool nonSelect = false, string promptOverride = null) { }

        public void ShowPractitionerInUseDialog(IntPtr parentWindowHandle, string productName, string machineNameUsing) { }

        /// <summary>
        /// Sign-in after fallback ends is declined, while the plain notice that follows only
        /// reports Ok.
        /// </summary>
        public SignInSelection ShowSignInCFSOver(IntPtr parentWindowHandle, string custom = "") => SignInSelection.Cancel;

        public DialogSelection ShowCFSOver(IntPtr parentWindowHandle, string custom = "") => DialogSelection.Ok;

        /// <summary>
        /// Rejected because no one can acknowledge use over the licensed amount.
        /// </summary>
        public LicenseOverageStatus ShowLicenseOverageDialog(IntPtr parentWindowHandle, string productName, string textOverride = null) => LicenseOverageStatus.Rejected;

        /// <summary>
        /// Ok and not Option: UIManager returns Option only when its Cancel button is clicked, and
        /// here nothing is clicked; title, message, timeout and button texts have no effect.
        /// </summary>
        public DialogSelection ShowCustomDialog(IntPtr parentWindowHandle, string title, string productName, string message, TimeSpan timeout, string okButton, string cancelButton = null, string learnMore = null, string url = null, bool orangePalette = false) => DialogSelection.Ok;

        public void ShowCCNotInstalled(IntPtr parentWindowHandle) { }

        public DialogSelection ShowUsageSkipped(IntPtr parentWindowHandle, string productName, bool isLegacy = false) => DialogSelection.Ok;

        public DialogSelection ShowDeferredUsage(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowClockOutOfSync(IntPtr parentWindowHandle) => DialogSelection.Ok;

        public DialogSelection ShowCFSOn(IntPtr parentWindowHandle, string custom = "") => DialogSelection.Ok;

        public DialogSelection ShowDisabledByPolicy(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowDisabledByLogSend(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowOfflineDisabled(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowAlertingDown(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowAlertingBlocked(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowTrialExpired(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowTrialWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) => DialogSelection.Ok;

        public DialogSelection ShowEvalExpired(IntPtr parentWindowHandle, string productName) => DialogSelection.Ok;

        public DialogSelection ShowEvalWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) => DialogSelection.Ok;

        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle) { }

        /// <summary>
        /// The same empty string UIManager returns after its notice, so callers see no key entered.
        /// </summary>
        public string ShowAccessKeyNeededPrompt() => string.Empty;

        /// <summary>
        /// Looks up the string under Resources.Culture; when that is null, ResourceManager uses the
        /// current UI culture.
        /// </summary>
        public string GetNoAvailableSESMessage() => Properties.Resources.NoVersionAvailable;

        public void ShowAlerts(IntPtr parentWindowHandle, Policy policy, string productName) { }

        /// <summary>
        /// Same source as UIManager, so the device id does not depend on which manager handles the
        /// session.
        /// </summary>
        public string GetDeviceId() => Environment.MachineName;
    }
}
