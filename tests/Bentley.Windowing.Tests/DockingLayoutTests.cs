using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bentley.General;
using Bentley.Windowing.Docking;
using Xunit;

namespace Bentley.Windowing.Tests
{
    public class DockingLayoutTests
    {
        /// <summary>The per-process singleton map that the host application records before it uses the WindowManager.</summary>
        private class HostSingletonMap : ISingletonMap
        {
            private readonly Dictionary<object, object> _data = new Dictionary<object, object>();
            public void SetData(object key, object value) { _data[key] = value; }
            public object GetData(object key) { object value; return _data.TryGetValue(key, out value) ? value : null; }
        }

        static DockingLayoutTests()
        {
            if (Switchboard.SingletonMap == null)
                Switchboard.RecordProcessSingletonMapInCurrentAppDomain(new HostSingletonMap());
        }

        /// <summary>Runs the body with a shown 800x600 main window managed by the WindowManager.</summary>
        private static void WithManager(Action<Form, WindowManager> body)
        {
            using (Form form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 800, 600) })
            {
                form.Show();
                Application.DoEvents();
                WindowManager manager = WindowManager.Get(form);
                try
                {
                    body(form, manager);
                }
                finally
                {
                    manager.Dispose();
                }
            }
        }

        /// <summary>Alpha and Gamma share a tabbed zone docked left, Beta is docked at the bottom.</summary>
        private static void AssertTree(WindowContent alpha, WindowContent beta, WindowContent gamma)
        {
            ZoneHost tabbed = alpha.Zone.ParentZone;
            Assert.Equal(ZoneHostType.Tabbed, tabbed.HostType);
            Assert.Equal(new Zone[] { alpha.Zone, gamma.Zone }, tabbed.GetAllContentZones().Cast<Zone>());
            Assert.Same(gamma.Zone, tabbed.ActiveContentZone);
            Assert.True(gamma.Zone.Visible);
            Assert.False(alpha.Zone.Visible);
            Assert.Equal(DockStyle.Left, tabbed.Dock);
            Assert.Equal(200, tabbed.Width);

            ZoneHost window = tabbed.ParentZone;
            Assert.IsType<ZoneWindow>(window);
            Assert.Same(window, beta.Zone.ParentZone);
            Assert.Equal(DockStyle.Bottom, beta.Zone.Dock);
            Assert.Equal(120, beta.Zone.Height);
            Assert.False(beta.Tabbed);
        }

        [Fact]
        public void DockedPanelsAndATabbedZoneFormTheZoneTreeAndComeBackFromTheSavedLayout()
        {
            byte[] layout = null;
            WithManager((form, manager) =>
            {
                WindowContent alpha = manager.DockPanel(new Panel { Size = new Size(200, 300) }, "alpha", "Alpha", DockLocation.Left);
                WindowContent beta = manager.DockPanel(new Panel { Size = new Size(300, 120) }, "beta", "Beta", DockLocation.Bottom);
                WindowContent gamma = alpha.Zone.TabDockPanel(new Panel(), "gamma", "Gamma", Size.Empty, Size.Empty);
                Application.DoEvents();

                AssertTree(alpha, beta, gamma);
                Assert.True(gamma.Tabbed);
                Assert.Equal(3, manager.Windows.Count);

                MemoryStream saved = new MemoryStream();
                manager.SaveLayoutToStream(saved, Encoding.UTF8);
                layout = saved.ToArray();
            });

            // A new session loads the layout; content asked to float returns to its saved place.
            WithManager((form, manager) =>
            {
                manager.LoadLayoutFromStream(new MemoryStream(layout));
                WindowContent alpha = manager.DockPanel(new Panel(), "alpha", "Alpha", DockLocation.Floating);
                WindowContent beta = manager.DockPanel(new Panel(), "beta", "Beta", DockLocation.Floating);
                WindowContent gamma = manager.DockPanel(new Panel(), "gamma", "Gamma", DockLocation.Floating);
                manager.ReselectTabsFromLastSession();
                Application.DoEvents();

                AssertTree(alpha, beta, gamma);
            });
        }

        [Fact]
        public void LayoutRefusesAMissingWindowOrIdAndIgnoresACorruptLayout()
        {
            Assert.Throws<ArgumentNullException>(() => WindowManager.Get((ContainerControl)null));

            WithManager((form, manager) =>
            {
                Assert.Throws<ArgumentException>(() => manager.DockPanel(new Panel(), null, "No id", DockLocation.Left));
                Assert.Throws<ArgumentException>(() => manager.DockPanel(new Panel(), "", "Empty id", DockLocation.Left));
                Assert.Equal(0, manager.Windows.Count);

                WindowContent alpha = manager.DockPanel(new Panel { Size = new Size(200, 300) }, "alpha", "Alpha", DockLocation.Left);
                manager.LoadLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes("<NotALayout/>")));
                manager.LoadLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes("no xml at all")));

                Assert.IsType<ZoneWindow>(alpha.Zone.ParentZone);
                Assert.Equal(DockStyle.Left, alpha.Zone.Dock);
            });
        }

        [Fact]
        public void ContentRemovedOnCloseStaysUsableAfterItsZoneIsGone()
        {
            WithManager((form, manager) =>
            {
                Panel panel = new Panel { Size = new Size(200, 300) };
                WindowContent alpha = manager.DockPanel(panel, "alpha", "Alpha", DockLocation.Left);
                alpha.Closing += (sender, e) => e.Action = ContentCloseAction.Remove;
                alpha.Close();
                Assert.Equal(0, manager.Windows.Count);
                Assert.False(panel.IsDisposed);

                // The disposed zone no longer follows the content's minimum size.
                alpha.MinimumSize = new Size(250, 350);
                Assert.Equal(new Size(250, 350), alpha.MinimumSize);
            });
        }
    }
}
