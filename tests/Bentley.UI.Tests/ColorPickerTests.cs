using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Xunit;

namespace Bentley.UI.Tests
{
    public class ColorPickerTests
    {
        // Types into a field of the picker and leaves it, which is when the picker reads the field.
        static void Type(TrueColorPicker picker, string field, string text)
        {
            Control box = picker.Controls[field];
            box.Focus();
            box.Text = text;
            picker.Controls["trackBarRed"].Focus();
            Application.DoEvents();
        }

        [Fact]
        public void TypingAHueTurnsRedIntoGreenAndOutOfRangeTextIsIgnored()
        {
            using (var form = new Form())
            {
                var picker = new TrueColorPicker(Color.FromArgb(255, 0, 0), 1.0);
                form.Controls.Add(picker);
                form.Show();
                form.Activate();
                int changes = 0;
                picker.ValueChanged += delegate { changes++; };

                Type(picker, "hueTextBox", "120");
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), picker.SelectedColor.ToArgb());
                Assert.Equal("255", picker.Controls["greenTextBox"].Text);
                Assert.Equal(1, changes);

                Type(picker, "hueTextBox", "400");
                Type(picker, "redTextBox", "red");
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), picker.SelectedColor.ToArgb());
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void TooManyDigitsAreIgnoredLikeOtherBadText()
        {
            using (var form = new Form())
            {
                var picker = new TrueColorPicker(Color.FromArgb(255, 0, 0), 1.0);
                form.Controls.Add(picker);
                form.Show();
                form.Activate();

                // An error in the picker's handler reaches the application's ThreadException.
                System.Exception error = null;
                System.Threading.ThreadExceptionEventHandler onError = (sender, e) => error = e.Exception;
                Application.ThreadException += onError;
                try { Type(picker, "redTextBox", "99999999999"); }
                finally { Application.ThreadException -= onError; }
                Assert.Null(error);
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), picker.SelectedColor.ToArgb());
            }
        }

        [Fact]
        public void HueOf360IsRedAgain()
        {
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Bentley.UI.Drawing.ColorUtilities.ColorFromHSB(360, 1, 1).ToArgb());
        }
    }
}
