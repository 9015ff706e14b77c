/*
 * Checks that ATPUIManager, called through ILicenseUI with a zero window handle, gives a fixed
 * answer from each prompt it is asked, and that its no-versions message is the expected English
 * text.
 */
using System;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Xunit;

namespace Bentley.Licensing.ServiceUI.Tests
{
    public class ATPUIManagerTests
    {
        // The service registers ATPUIManager as its ILicenseUI for test runs; every prompt answers
        // without a window: sign in, acknowledge the overage, OK, and no sign-in reported.
        [Fact]
        public void PromptsAnswerWithoutAWindow()
        {
            // The manager is held as the interface, so each call goes through the ILicenseUI
            // members the service uses.
            ILicenseUI ui = new ATPUIManager();

            Assert.Equal(SignInSelection.SignIn, ui.ShowExpiredDialog(IntPtr.Zero, "Product", 0, false));
            Assert.Equal(NotEntitledSelection.SignIn, ui.ShowNotEntitledDialog(IntPtr.Zero, "Product", isSignedIn: true, hasACL: false));
            Assert.Equal(SignInNagSelection.SignIn, ui.ShowNagDialog(IntPtr.Zero, "Product", 3, true));
            Assert.Equal(LicenseOverageStatus.Acknowledged, ui.ShowLicenseOverageDialog(IntPtr.Zero, "Product"));
            Assert.Equal(DialogSelection.Ok, ui.ShowTrialWithCountdown(IntPtr.Zero, "Product", DateTime.UtcNow.AddDays(1)));

            // The call reports itself handled (true) even though no login happened, so callers
            // must read didLogIn and not the return value.
            Assert.True(ui.ShowCCSignInDialog(IntPtr.Zero, true, out bool didLogIn));
            Assert.False(didLogIn);
            // No access key is supplied, only the empty string.
            Assert.Equal(string.Empty, ui.ShowAccessKeyNeededPrompt());
        }

        [Fact]
        public void NoAvailableSESMessageComesFromResources()
        {
            Assert.Equal("No Versions Available", new ATPUIManager().GetNoAvailableSESMessage());
        }
    }
}
