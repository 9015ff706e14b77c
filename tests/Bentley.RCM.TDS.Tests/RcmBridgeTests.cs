using System;
using System.Linq;
using System.Windows.Forms;
using Bentley.RCM.TDS;
using Xunit;

namespace Bentley.RCM.TDS.Tests
{
    public class RcmBridgeTests
    {
        /// <summary>Presses the named button of the modal dialog once the dialog's loop is idle.</summary>
        static void PressWhenShown(string button)
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                Button b = form?.Controls.OfType<Button>().FirstOrDefault(c => c.Text == button);
                if (b == null)
                    return;
                Application.Idle -= idle;
                b.PerformClick();
            };
            Application.Idle += idle;
        }

        [Fact]
        public unsafe void CableDrumsDialogOpensOverTheHostsTreeAndAnswersOk()
        {
            long tree = 0;
            PressWhenShown("OK");
            DialogResult result = ecManagedCableDrumsWrapper.___GetInstance().___ShowDialog((ecTree*)&tree);
            ecManagedCableDrumsWrapper.___DeleteInstance();
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public unsafe void CableSizingCancelIsRoutedToOkButCableDrumsCancelIsNot()
        {
            long tree = 0;
            PressWhenShown("Cancel");
            DialogResult sizing = ecManagedCableSizingWrapper.___GetInstance().___ShowDialog((ecTree*)&tree);
            ecManagedCableSizingWrapper.___DeleteInstance();
            PressWhenShown("Cancel");
            DialogResult drums = ecManagedCableDrumsWrapper.___GetInstance().___ShowDialog((ecTree*)&tree);
            ecManagedCableDrumsWrapper.___DeleteInstance();
            Assert.Equal(DialogResult.OK, sizing);
            Assert.Equal(DialogResult.Cancel, drums);
        }

        [Fact]
        public void GetInstanceKeepsOneWrapperUntilDeleted()
        {
            ecManagedPanelManagerWrapper first = ecManagedPanelManagerWrapper.___GetInstance();
            Assert.Same(first, ecManagedPanelManagerWrapper.___GetInstance());
            ecManagedPanelManagerWrapper.___DeleteInstance();
            Assert.NotSame(first, ecManagedPanelManagerWrapper.___GetInstance());
            ecManagedPanelManagerWrapper.___DeleteInstance();
        }

        [Fact]
        public unsafe void ValueFromAGridRowThatIsNotThereIsRefused()
        {
            char* value = null;
            fixed (char* grid = "Data", fun = "Name")
                Assert.False(ecManagedCableManagerWrapper.___GetInstance().___getValueFromGrid(grid, fun, 3, 0, &value));
            ecManagedCableManagerWrapper.___DeleteInstance();
            Assert.True(value == null);
        }

        [Fact]
        public unsafe void SupportEditWithoutTheHostsDataManagerAborts()
        {
            long tree = 0;
            char* parameters = null;
            Assert.Equal(DialogResult.Abort, new ecCPEditToolWrapper().___ShowDialog(null, (ecTree*)&tree, &parameters));
        }

        [Fact]
        public unsafe void SupportEditHandsTheDialogsParametersBackToTheHost()
        {
            long tree = 0, manager = 0;
            char* parameters = null;
            EventHandler idle = null;
            idle = (s, e) =>
            {
                var tool = Application.OpenForms.OfType<Bentley.RCM.UI.DConcreteTrenchSupportTool>().FirstOrDefault(f => f.Visible);
                if (tool == null)
                    return;
                Application.Idle -= idle;
                tool.___cSupportParameters = "Width=0.6;Depth=0.9";
                tool.Close();
            };
            Application.Idle += idle;
            new ecCPEditToolWrapper().___ShowDialog((ecR5CPDataManager*)&manager, (ecTree*)&tree, &parameters);
            Assert.Equal("Width=0.6;Depth=0.9", new string(parameters));
        }

        [Theory]
        [InlineData(" _[TCM_ID]_ ", true)]
        [InlineData("[tag]_", false)]
        [InlineData("_[open", false)]
        public void OnlyValuesWrappedInUnderscoreBracketsNeedTranslation(string value, bool expected)
        {
            Assert.Equal(expected, new Common().IsNeedTranslation(value));
        }
    }
}
