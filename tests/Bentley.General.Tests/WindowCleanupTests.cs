/*
 * Checks that closing the forms of the current AppDomain disposes an open form.
 */
using System.Windows.Forms;
using Bentley.General;
using Xunit;

namespace Bentley.General.Tests
{
    public class WindowCleanupTests
    {
        [Fact]
        public void ClosesOpenForms()
        {
            var form = new Form { Text = "leftover" };
            form.Show();
            WindowCleanup.CloseFormsInCurrentDomain();
            Assert.True(form.IsDisposed);
        }
    }
}
