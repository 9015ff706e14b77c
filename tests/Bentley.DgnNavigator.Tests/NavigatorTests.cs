using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Controls;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.Navigation;
using Bentley.UI.Controls.WinForms;
using Xunit;

namespace Bentley.DgnNavigator.Tests
    {
    /// <summary>
    /// The navigator control as a program embeds it: a design file (example/plant.dgn: two pumps and a valve with EC
    /// instances on their elements) is opened by setting DgnPath; its Items tab lists the file's classes, and selecting
    /// one lists its instances in the details panel.
    /// </summary>
    public class NavigatorTests : IDisposable
        {
        private readonly string m_folder = Path.Combine (Path.GetTempPath (), "navigator-" + Guid.NewGuid ().ToString ("N"));
        private readonly Form m_form = new Form { Width = 900, Height = 600 };
        private readonly DgnNavigatorControl m_control = new DgnNavigatorControl { Dock = DockStyle.Fill };
        private int m_fileOpened;

        public NavigatorTests ()
            {
            Directory.CreateDirectory (m_folder);
            m_control.FileOpened += (sender, e) => m_fileOpened++;
            m_form.Controls.Add (m_control);
            m_form.Show ();
            Pump ();
            }

        public void Dispose ()
            {
            m_form.Dispose ();
            Directory.Delete (m_folder, true);
            }

        private static void Pump ()
            {
            for (int i = 0; i < 25; i++)
                {
                Application.DoEvents ();
                System.Threading.Thread.Sleep (20);
                }
            }

        private static IEnumerable<Control> All (Control control) => new[] { control }.Concat (control.Controls.Cast<Control> ().SelectMany (All));

        private string Copy (string name)
            {
            string path = Path.Combine (m_folder, name);
            File.Copy (Path.Combine (Path.GetDirectoryName (typeof (NavigatorTests).Assembly.Location), "plant.dgn"), path);
            return path;
            }

        /// <summary>The Items tab's tree; its search bar is turned off (its watermark box needs Windows' user32).</summary>
        private TreeDefinition ShowItemsTab ()
            {
            TabControl tabs = All (m_control).OfType<TabControlEx> ().Single ();
            tabs.SelectedTab = tabs.TabPages["ItemsPanel"];
            TreeDefinition tree = All (m_control).OfType<ECBrowserControl> ().Single ().Controller.ActiveTreeDefinition;
            tree.IsSearchSupported = false;
            Pump ();
            return tree;
            }

        /// <summary>The control and its children drawn with DrawToBitmap (Mono's draws a control without its children).</summary>
        private static void Draw (Control control, Graphics graphics, Point offset)
            {
            if (!control.Visible || control.Width <= 0 || control.Height <= 0)
                return;
            using (Bitmap image = new Bitmap (control.Width, control.Height))
                {
                control.DrawToBitmap (image, new Rectangle (Point.Empty, image.Size));
                graphics.DrawImage (image, offset);
                }
            for (int i = control.Controls.Count - 1; i >= 0; i--)
                {
                Control child = control.Controls[i];
                Draw (child, graphics, new Point (offset.X + child.Left, offset.Y + child.Top));
                }
            }

        private static List<NavNode> RootNodes (NavigationControl tree)
            {
            List<NavNode> nodes = new List<NavNode> ();
            for (NavNode node = tree.GetFirstNode (); null != node; node = tree.GetNextNode (node))
                if (null == tree.GetParentNode (node))
                    nodes.Add (node);
            return nodes;
            }

        [Fact]
        public void ADesignFileOpened_ListsItsClassesInTheItemsTree_AndTheSelectedClassesInstancesInTheDetails ()
            {
            m_control.DgnPath = Copy ("plant.dgn");
            Pump ();
            Assert.False (m_control.IsError ());
            Assert.Equal (1, m_fileOpened);
            Assert.Equal ("plant.dgn", m_control.Connection.DisplayLabel);

            NavigationControl tree = ShowItemsTab ().NavigationTreeControl;
            List<NavNode> classes = RootNodes (tree);
            Assert.Equal (new[] { "Pump", "Valve" }, classes.Select (n => n.Label));

            tree.SelectNode (m_control.Connection, classes[0]);
            Pump ();
            Control details = All (m_control).Single (c => c.Name == "m_panelDetails");
            Assert.True (details.Visible);
            DataGridView grid = All (details).OfType<DataGridView> ().Single ();
            List<string> columns = grid.Columns.Cast<DataGridViewColumn> ().Select (c => c.HeaderText).ToList ();
            int tag = columns.IndexOf ("Tag");
            Assert.True (tag >= 0, "columns: " + string.Join (",", columns));
            Assert.Equal (new[] { "P-101", "P-102" }, grid.Rows.Cast<DataGridViewRow> ().Where (r => !r.IsNewRow).Select (r => Convert.ToString (r.Cells[tag].FormattedValue)).OrderBy (t => t));

            using (Bitmap image = new Bitmap (m_control.Width, m_control.Height))
                {
                using (Graphics graphics = Graphics.FromImage (image))
                    Draw (m_control, graphics, Point.Empty);
                image.Save ("/tmp/navigator.png", ImageFormat.Png);
                }
            }

        /// <summary>
        /// The browser toolbar's isolate button, run through the command executor the EC system finds, toggles the
        /// viewer panel published under the view-context key and checks the button; without one in its parameters it
        /// acts on the viewer that the control shows for the file (published on the connection); a command the viewer
        /// has not runs nothing; run without a connection, it still toggles the viewer.
        /// </summary>
        [Fact]
        public void TheIsolateCommand_TogglesTheViewerAndChecksItsToolbarButton_AndNeedsAViewer ()
            {
            const string isolate = "DgnToolBarProvider_IsolateItems";
            m_control.DgnPath = Copy ("plant.dgn");
            RepositoryConnection connection = m_control.Connection;
            IExtendedParameters ecb = ExtendedParameters.Create ();
            ecb["EngineeringContentBrowserIdentificator"] = true;
            AUICommandItem button = new DgnToolBarProvider ().GetToolBars (connection.Session, ecb).SelectMany (list => list.Cast<AUICommandItem> ()).Single (item => item.CommandId == isolate);

            DgnModelViewerPanel viewer = new DgnModelViewerPanel (connection.Session, connection, null);
            IExtendedParameters parameters = ExtendedParameters.Create ();
            parameters[DgnNavigatorContentGroupRenderer.DGNVIEWCONTEXT_KEY] = viewer;
            AUICommandExecutor executor = AUICommandExecutor.GetInstance ();
            Assert.True (executor.ExecuteCommand (connection, isolate, parameters));
            Assert.True (viewer.ViewPanel.Isolate);
            Assert.True (button.Checked);
            Assert.True (executor.ExecuteCommand (connection, isolate, parameters));
            Assert.False (viewer.ViewPanel.Isolate);
            Assert.False (button.Checked);

            Assert.True (executor.ExecuteCommand (connection, isolate, ExtendedParameters.Create ()));
            Assert.False (executor.ExecuteCommand (connection, "NoSuchCommand", parameters));

            // Without a connection the toggle still acts on the viewer in the parameters.
            Assert.True (executor.ExecuteCommand (isolate, parameters));
            Assert.True (viewer.ViewPanel.Isolate);
            viewer.Dispose ();
            }

        [Fact]
        public void AFileThatIsNoDesignFile_IsReportedInTheControl_AndAGoodFileClearsIt ()
            {
            string text = Path.Combine (m_folder, "notes.dgn");
            File.WriteAllText (text, "not a design file");
            m_control.DgnPath = text;
            Assert.True (m_control.IsError ());
            Assert.Equal ("The file could not be opened.", m_control.ErrorMessage);
            Assert.Null (m_control.Connection);
            Assert.Equal (1, m_fileOpened);

            // A good file afterwards clears the error.
            m_control.DgnPath = Copy ("plant.dgn");
            Assert.False (m_control.IsError ());
            Assert.NotNull (m_control.Connection);
            }
        }
    }
