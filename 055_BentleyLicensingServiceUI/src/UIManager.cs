/*
 * Turns each ILicenseUI call into a modal MessageBox and maps the button pressed back to the
 * interface's answer type. All calls go through Ask, which parents the box to the caller's window
 * when a handle is given; Tell shows an OK box and drops the result, Notice adds a fixed Ok
 * answer, and SignIn and Nag append a "Sign in now?" question with Yes and No buttons. Questions
 * map Yes to the accepting value and any other result to the declining one. Nothing is stored
 * between calls.
 */
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ServiceUI.ViewModel;
using System;
using System.Windows.Forms;

namespace Bentley.Licensing.ServiceUI {
    /// <summary>
    /// Implements ILicenseUI for a signed-in desktop session: each prompt is a plain message box
    /// over the calling program's window, and the user's button is the answer.
    /// </summary>
    public class UIManager : ILicenseUI {
        /// <summary>
        /// Caption of every box except ShowCustomDialog, which passes its caller's title.
        /// </summary>
        private const string Title = "Licensing";

        /// <summary>
        /// Wraps a raw handle in IWin32Window, the owner type MessageBox.Show takes; the handle is
        /// passed through unchecked.
        /// </summary>
        private sealed class Owner : IWin32Window {
            public Owner(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }

        /// <summary>
        /// A zero handle gives an ownerless box; otherwise the box is modal to that window. The
        /// DialogResult is returned unchanged for the callers to map.
        /// </summary>
        private static DialogResult Ask(IntPtr parentWindowHandle, string text, MessageBoxButtons buttons, string title = Title) {
            return parentWindowHandle == IntPtr.Zero
                ? MessageBox.Show(text, title, buttons)
                : MessageBox.Show(new Owner(parentWindowHandle), text, title, buttons);
        }

        /// <summary>
        /// The result is discarded, so the call only blocks until the box is dismissed.
        /// </summary>
        private static void Tell(IntPtr parentWindowHandle, string text) => Ask(parentWindowHandle, text, MessageBoxButtons.OK);

        /// <summary>
        /// Ok regardless of how the box closes, since an OK-only box offers one choice.
        /// </summary>
        private static DialogSelection Notice(IntPtr parentWindowHandle, string text) {
            Tell(parentWindowHandle, text);
            return DialogSelection.Ok;
        }

        /// <summary>
        /// Yes maps to SignIn and any other result to Cancel; for example "The licence for Foo has
        /// expired." becomes that sentence, a blank line and "Sign in now?".
        /// </summary>
        private static SignInSelection SignIn(IntPtr parentWindowHandle, string text) =>
            Ask(parentWindowHandle, text + "\n\nSign in now?", MessageBoxButtons.YesNo) == DialogResult.Yes ? SignInSelection.SignIn : SignInSelection.Cancel;

        /// <summary>
        /// Same question as SignIn, but declining gives Later instead of Cancel.
        /// </summary>
        private static SignInNagSelection Nag(IntPtr parentWindowHandle, string text) =>
            Ask(parentWindowHandle, text + "\n\nSign in now?", MessageBoxButtons.YesNo) == DialogResult.Yes ? SignInNagSelection.SignIn : SignInNagSelection.Later;

        /// <summary>
        /// Only productName enters the text; duration and isPreActivation do not change the box.
        /// </summary>
        public SignInSelection ShowExpiredDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) =>
            SignIn(parentWindowHandle, $"The licence for {productName} has expired.");

        /// <summary>
        /// Signed in: an OK-only box, which can never return Yes, so the answer is Cancel. Not
        /// signed in: the question is appended and Yes gives SignIn. textOverride replaces only the
        /// first sentence.
        /// </summary>
        public NotEntitledSelection ShowNotEntitledDialog(IntPtr parentWindowHandle, string productName, bool isSignedIn = false, string textOverride = null, bool hasACL = true) =>
            Ask(parentWindowHandle, (textOverride ?? $"You are not entitled to use {productName}.") + (isSignedIn ? "" : "\n\nSign in now?"),
                isSignedIn ? MessageBoxButtons.OK : MessageBoxButtons.YesNo) == DialogResult.Yes ? NotEntitledSelection.SignIn : NotEntitledSelection.Cancel;

        /// <summary>
        /// With duration 7 and no override the text reads "Foo needs you to sign in within 7
        /// days.".
        /// </summary>
        public SignInSelection ShowSignInDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false, string textOverride = null) =>
            SignIn(parentWindowHandle, textOverride ?? $"{productName} needs you to sign in within {duration} days.");

        /// <summary>
        /// A null or empty policy prompt falls back to the built-in sentence.
        /// </summary>
        public SignInSelection ShowOfflineSignInRequired(IntPtr parentWindowHandle, string productName, string promptFromPolicy) =>
            SignIn(parentWindowHandle, string.IsNullOrEmpty(promptFromPolicy) ? $"{productName} can't be used offline any longer." : promptFromPolicy);

        /// <summary>
        /// With duration 3 the box reads "Foo: 3 days left to sign in." followed by the sign-in
        /// question.
        /// </summary>
        public SignInNagSelection ShowNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) =>
            Nag(parentWindowHandle, $"{productName}: {duration} days left to sign in.");

        public SignInNagSelection ShowSignInNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false) =>
            Nag(parentWindowHandle, $"{productName}: {duration} days left to sign in.");

        public bool ShowCCSignInDialog(IntPtr parentWindowHandle, bool showSignInWarning, out bool didLogIn, bool isEntitled = true) {
            // Signing in happens in the connection client; this only asks whether to go there.
            didLogIn = false;
            // True only for Yes; showSignInWarning and isEntitled do not change the question.
            return Ask(parentWindowHandle, "Sign in with the connection client?", MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// promptOverride replaces the whole text when not null.
        /// </summary>
        public void ShowAccessDeniedDialog(IntPtr parentWindowHandle, string productName, bool nonSelect = false, string promptOverride = null) =>
            Tell(parentWindowHandle, promptOverride ?? $"Access to {productName} is denied.");

        public void ShowPractitionerInUseDialog(IntPtr parentWindowHandle, string productName, string machineNameUsing) =>
            Tell(parentWindowHandle, $"{productName} is in use on {machineNameUsing}.");

        /// <summary>
        /// An empty custom text falls back to the built-in sentence, then the sign-in question is
        /// added.
        /// </summary>
        public SignInSelection ShowSignInCFSOver(IntPtr parentWindowHandle, string custom = "") =>
            SignIn(parentWindowHandle, string.IsNullOrEmpty(custom) ? "Licensing fallback has ended." : custom);

        public DialogSelection ShowCFSOver(IntPtr parentWindowHandle, string custom = "") =>
            Notice(parentWindowHandle, string.IsNullOrEmpty(custom) ? "Licensing fallback has ended." : custom);

        /// <summary>
        /// Yes gives Acknowledged, anything else Rejected; the continue question is added even
        /// after a textOverride.
        /// </summary>
        public LicenseOverageStatus ShowLicenseOverageDialog(IntPtr parentWindowHandle, string productName, string textOverride = null) =>
            Ask(parentWindowHandle, (textOverride ?? $"All licences of {productName} are in use.") + "\n\nContinue over the licensed amount?", MessageBoxButtons.YesNo) == DialogResult.Yes
                ? LicenseOverageStatus.Acknowledged : LicenseOverageStatus.Rejected;

        /// <summary>
        /// A non-null cancelButton only switches to OK and Cancel buttons with the standard labels;
        /// clicking Cancel gives Option and any other result Ok. A non-empty url is appended after
        /// a blank line, and timeout, learnMore and orangePalette do not affect the box.
        /// </summary>
        public DialogSelection ShowCustomDialog(IntPtr parentWindowHandle, string title, string productName, string message, TimeSpan timeout, string okButton, string cancelButton = null, string learnMore = null, string url = null, bool orangePalette = false) =>
            Ask(parentWindowHandle, message + (string.IsNullOrEmpty(url) ? "" : "\n\n" + url), cancelButton == null ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel, title) == DialogResult.Cancel
                ? DialogSelection.Option : DialogSelection.Ok;

        public void ShowCCNotInstalled(IntPtr parentWindowHandle) => Tell(parentWindowHandle, "The connection client is not installed.");

        public DialogSelection ShowUsageSkipped(IntPtr parentWindowHandle, string productName, bool isLegacy = false) => Notice(parentWindowHandle, $"Usage of {productName} could not be recorded.");

        public DialogSelection ShowDeferredUsage(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"Usage of {productName} will be sent later.");

        /// <summary>
        /// Each of the following notices shows one sentence and returns Ok through Notice.
        /// </summary>
        public DialogSelection ShowClockOutOfSync(IntPtr parentWindowHandle) => Notice(parentWindowHandle, "The system clock is out of step; licensed products are disabled.");

        public DialogSelection ShowCFSOn(IntPtr parentWindowHandle, string custom = "") => Notice(parentWindowHandle, string.IsNullOrEmpty(custom) ? "Licensing fallback is on." : custom);

        public DialogSelection ShowDisabledByPolicy(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"{productName} is disabled by policy.");

        public DialogSelection ShowDisabledByLogSend(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"{productName} is disabled until its usage logs are sent.");

        public DialogSelection ShowOfflineDisabled(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"{productName} can't be used offline.");

        public DialogSelection ShowAlertingDown(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"Usage alerts for {productName} can't be checked.");

        public DialogSelection ShowAlertingBlocked(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"{productName} is blocked: all licences are in use.");

        public DialogSelection ShowTrialExpired(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"The trial of {productName} has ended.");

        /// <summary>
        /// The d format prints the expiration as a short date in the current culture.
        /// </summary>
        public DialogSelection ShowTrialWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) => Notice(parentWindowHandle, $"The trial of {productName} ends on {expiration:d}.");

        public DialogSelection ShowEvalExpired(IntPtr parentWindowHandle, string productName) => Notice(parentWindowHandle, $"The evaluation of {productName} has ended.");

        public DialogSelection ShowEvalWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) => Notice(parentWindowHandle, $"The evaluation of {productName} ends on {expiration:d}.");

        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle) => Tell(parentWindowHandle, "Access to this feature level is denied.");

        /// <summary>
        /// No handle is passed in, so the box has no owner; the empty string tells the caller no
        /// key was entered.
        /// </summary>
        public string ShowAccessKeyNeededPrompt() {
            Tell(IntPtr.Zero, "An access key is needed; set one with the licence tool.");
            return string.Empty;
        }

        public string GetNoAvailableSESMessage() => Properties.Resources.NoVersionAvailable;

        /// <summary>
        /// Only productName shapes the text; the policy's contents are not shown.
        /// </summary>
        public void ShowAlerts(IntPtr parentWindowHandle, Policy policy, string productName) =>
            Tell(parentWindowHandle, $"There are licensing alerts for {productName}.");

        /// <summary>
        /// The machine name serves as device id, as in NoUIManager.
        /// </summary>
        public string GetDeviceId() => Environment.MachineName;
    }
}
