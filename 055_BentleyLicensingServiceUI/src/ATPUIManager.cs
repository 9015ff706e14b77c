/*
 * Implements ILicenseUI without showing any window: each dialog request is answered at once with a
 * fixed choice, and the window handle, product name, durations and text arguments are never read.
 * Every method that returns a selection goes through one of five private helpers, one per result
 * type, so each kind of answer is decided in one place. Void prompts return immediately. The class
 * keeps no state, so calls may come in any order and from any number of callers.
 */
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.ServiceUI.ViewModel;
using System;

namespace Bentley.Licensing.ServiceUI {
    public class ATPUIManager : ILicenseUI {
        /// <summary>
        /// The expired, sign-in, offline-sign-in and CFS sign-in prompts all share the same helper,
        /// so changing it changes every one of them together.
        /// </summary>
        public SignInSelection ShowExpiredDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) {
            return ATPSignInSelectionChoice();
        }

        /// <summary>
        /// The answer is SignIn whatever isSignedIn, textOverride or hasACL say, so a caller of
        /// this method never receives a declining choice.
        /// </summary>
        public NotEntitledSelection ShowNotEntitledDialog(IntPtr parentWindowHandle, string productName, bool isSignedIn = false, string textOverride = null, bool hasACL = true) {
            return ATPNotEntitledSelectionChoice();
        }

        public SignInSelection ShowSignInDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false, string textOverride = null) {
            return ATPSignInSelectionChoice();
        }

        public SignInSelection ShowOfflineSignInRequired(IntPtr parentWindowHandle, string productName, string promptFromPolicy) {
            return ATPSignInSelectionChoice();
        }

        /// <summary>
        /// Both nag prompts share one helper, so isPreActivation and isSignedIn make no difference
        /// to the answer.
        /// </summary>
        public SignInNagSelection ShowNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation) {
            return ATPSignInNagSelectionChoice();
        }

        public SignInNagSelection ShowSignInNagDialog(IntPtr parentWindowHandle, string productName, int duration, bool isPreActivation, bool isSignedIn = false) {
            return ATPSignInNagSelectionChoice();
        }

        /// <summary>
        /// Reports didLogIn as false while returning true, so a caller that checks both sees a
        /// completed call with no login having happened.
        /// </summary>
        public bool ShowCCSignInDialog(IntPtr parentWindowHandle, bool showSignInWarning, out bool didLogIn, bool isEntitled = true) {
            didLogIn = false;
            return true;
        }

        /// <summary>
        /// Nothing is displayed and nothing is reported back, so the caller continues straight
        /// after this call.
        /// </summary>
        public void ShowAccessDeniedDialog(IntPtr parentWindowHandle, string productName, bool nonSelect = false, string promptOverride = null) {
            return;
        }

        public void ShowPractitionerInUseDialog(IntPtr parentWindowHandle, string productName, string machineNameUsing) {
            return;
        }

        public SignInSelection ShowSignInCFSOver(IntPtr parentWindowHandle, string custom = "") {
            return ATPSignInSelectionChoice();
        }

        public DialogSelection ShowCFSOver(IntPtr parentWindowHandle, string custom = "") {
            return ATPDialogSelectionChoice();
        }

        public LicenseOverageStatus ShowLicenseOverageDialog(IntPtr parentWindowHandle, string productName, string textOverride = null) {
            return ATPLicenseOverageSelectionChoice();
        }

        /// <summary>
        /// The timeout is ignored, so Ok comes back at once rather than after the interval elapses,
        /// and no button labels or link are used.
        /// </summary>
        public DialogSelection ShowCustomDialog(IntPtr parentWindowHandle, string title, string productName, string message, TimeSpan timeout, string okButton, string cancelButton = null, string learnMore = null, string url = null, bool orangePalette = false) {
            return ATPDialogSelectionChoice();
        }

        public void ShowCCNotInstalled(IntPtr parentWindowHandle) {
            return;
        }

        public DialogSelection ShowUsageSkipped(IntPtr parentWindowHandle, string productName, bool isLegacy = false) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowDeferredUsage(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowClockOutOfSync(IntPtr parentWindowHandle) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowCFSOn(IntPtr parentWindowHandle, string custom = "") {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowDisabledByPolicy(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowDisabledByLogSend(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowOfflineDisabled(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowAlertingDown(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowAlertingBlocked(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowTrialExpired(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        /// <summary>
        /// The expiration is not compared with the current time, so a date already in the past
        /// gives the same Ok as one far ahead.
        /// </summary>
        public DialogSelection ShowTrialWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowEvalExpired(IntPtr parentWindowHandle, string productName) {
            return ATPDialogSelectionChoice();
        }

        public DialogSelection ShowEvalWithCountdown(IntPtr parentWindowHandle, string productName, DateTime expiration) {
            return ATPDialogSelectionChoice();
        }

        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle) {
            return;
        }

        /// <summary>
        /// Returns an empty string rather than null, so a caller gets no key but can still call
        /// string members on the result.
        /// </summary>
        public string ShowAccessKeyNeededPrompt() {
            return string.Empty;
        }

        /// <summary>
        /// The text comes from the resource table, so it follows the current UI culture's resource
        /// lookup rather than a fixed string.
        /// </summary>
        public string GetNoAvailableSESMessage() {
            return Properties.Resources.NoVersionAvailable;
        }

        public void ShowAlerts(IntPtr parentWindowHandle, Policy policy, string productName) {
            return;
        }

        /// <summary>
        /// Environment.MachineName is the local NetBIOS name, so every process on the same machine
        /// reports the same device id.
        /// </summary>
        public string GetDeviceId() {
            return Environment.MachineName;
        }

        /// <summary>
        /// The shared answer for every DialogSelection prompt, from usage, clock and alert notices
        /// to trial and evaluation notices.
        /// </summary>
        private DialogSelection ATPDialogSelectionChoice() {
            return DialogSelection.Ok;
        }

        private SignInSelection ATPSignInSelectionChoice() {
            return SignInSelection.SignIn;
        }

        private NotEntitledSelection ATPNotEntitledSelectionChoice() {
            return NotEntitledSelection.SignIn;
        }

        private SignInNagSelection ATPSignInNagSelectionChoice() {
            return SignInNagSelection.SignIn;
        }

        /// <summary>
        /// Overage prompts are answered as acknowledged instead of being handed to a user.
        /// </summary>
        private LicenseOverageStatus ATPLicenseOverageSelectionChoice() {
            return LicenseOverageStatus.Acknowledged;
        }
    }
}
