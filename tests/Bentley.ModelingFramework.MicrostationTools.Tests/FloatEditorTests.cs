using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bentley.ModelingFramework.MicrostationTools;
using Xunit;

namespace Bentley.ModelingFramework.MicrostationTools.Tests
{
    /// <summary>The in-view edit box: the value shown at its precision, and the typed text parsed back.</summary>
    public class FloatEditorTests
    {
        [Fact]
        public void TypedTextIsParsedAndEmptyOrBadTextFallsBack()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                using (FloatEditor editor = new FloatEditor(2))
                {
                    TextBox box = Assert.IsType<TextBox>(Assert.Single(editor.Controls.Cast<Control>()));
                    editor.PropertyValue = 2.5;
                    Assert.Equal("2.50", box.Text);

                    box.Text = "-12.75";
                    Assert.Equal(-12.75, editor.PropertyValue);

                    // An emptied box keeps the last value set; text that is no number gives 0.
                    box.Text = "";
                    Assert.Equal(2.5, editor.PropertyValue);
                    box.Text = "12,5 mm";
                    Assert.Equal(0.0, editor.PropertyValue);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheBoxOpensAboveTheGivenScreenPoint()
        {
            using (FloatEditor editor = new FloatEditor(2))
            {
                editor.globalLocation = new System.Drawing.Point(300, 200);
                editor.globalLocation = new System.Drawing.Point(300, 200);
                Assert.Equal(new System.Drawing.Point(300, 185), editor.Location);
            }
        }
    }
}
