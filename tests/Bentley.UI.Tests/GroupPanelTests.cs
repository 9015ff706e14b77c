using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Xunit;

namespace Bentley.UI.Tests
{
    public class GroupPanelTests
    {
        [Fact]
        public void SingleOpenContainerClosesTheOtherGroupAndStacksThePanels()
        {
            using (var form = new Form { ClientSize = new Size(300, 400) })
            {
                var container = new GroupPanelContainer { Dock = DockStyle.Fill, AllowMultipleOpenGroups = false };
                GroupPanel first = new GroupPanel { Title = "General" }, second = new GroupPanel { Title = "Job data" };
                container.Controls.Add(first);
                container.Controls.Add(second);
                form.Controls.Add(container);
                form.Show();
                second.DisplayState = GroupDisplayState.Closed;
                var reasons = new System.Collections.Generic.List<GroupDisplayStateChangeReason>();
                container.GroupPanelDisplayStateChanged += (sender, args) => reasons.Add(args.Reason);

                container.ActivateGroup(second);
                container.PerformLayout();

                Assert.Equal(GroupDisplayState.Closed, first.DisplayState);
                Assert.Equal(GroupDisplayState.Open, second.DisplayState);
                Assert.Contains(GroupDisplayStateChangeReason.AnotherGroupOpening, reasons);
                Assert.Equal(container.Padding.Top, first.Top);
                Assert.Equal(first.Bottom + container.InterGroupPadding, second.Top);
                Assert.Equal(first.Width, second.Width);
            }
        }

        [Fact]
        public void SettingsFileWithUnknownContentIsSetAsideAsBad()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(path, "<GroupPanelPersistentSettings><GroupPanelContainer Key=\"Tools\"><Notes/></GroupPanelContainer></GroupPanelPersistentSettings>");
            try
            {
                Assert.True(Task.Run(() => PersistentSettingsManager.ConfigureInstance(path)).Wait(10000));
                Assert.True(File.Exists(path + ".bad"));
            }
            finally
            {
                PersistentSettingsManager.ConfigureInstance(null);
                File.Delete(path);
                File.Delete(path + ".bad");
            }
        }
    }
}
