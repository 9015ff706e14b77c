using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.Editor;
using Xunit;

namespace IsmEditor.Tests
{
    /// <summary>
    /// The editor as its user drives it: the main window created in this process (under Xvfb), its menu items
    /// clicked, its property tables edited, and the message boxes it raises answered with OK (their texts kept).
    /// The ISM installation (the 5.0 entry point's 021 and 017) lies beside this assembly.
    /// </summary>
    public sealed class EditorSession : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly Timer _answerer = new Timer { Interval = 100 };

        public MainWindow Window { get; private set; }
        public List<string> Messages { get; } = new List<string>();

        public EditorSession()
        {
            string bin = Path.GetDirectoryName(typeof(EditorSession).Assembly.Location);
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", Path.Combine(bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            _answerer.Tick += AnswerDialogs;
            _answerer.Start();
            Window = new MainWindow();
            Window.Show();
            Application.DoEvents();
        }

        private void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is MainWindow)).ToList())
            {
                FieldInfo text = form.GetType().GetField("msgbox_text", Private);
                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                // a message box and the save's comment form answer OK; the file dialog that follows a missing file is cancelled
                form.DialogResult = text != null || form is DesignHistoryCommentForm ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        /// <summary>Clicks a menu item once the window has brought its menus up to date, as it does when idle.</summary>
        public void Click(string menuItem)
        {
            typeof(MainWindow).GetMethod("Idle", Private).Invoke(Window, new object[] { null, EventArgs.Empty });
            ((ToolStripItem)typeof(MainWindow).GetField(menuItem, Private).GetValue(Window)).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Picks an object type in the upper contents list: its objects fill the upper property table.</summary>
        public void ShowType(string ismType)
        {
            Window.TopContentsList.Items.Cast<ListViewItem>().First(i => (string)i.Tag == ismType).Selected = true;
            Application.DoEvents();
        }

        /// <summary>Types a value into a cell of the upper property table (DBNull.Value: what the grid stores for an emptied cell).</summary>
        public void Edit(int row, string property, object value)
        {
            DataGridView table = Window.TopPropertyTable;
            table.Rows[row].Cells[table.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == property).Index].Value = value;
            Application.DoEvents();
        }

        public string Cell(int row, string property)
        {
            DataGridView table = Window.TopPropertyTable;
            return (string)table.Rows[row].Cells[table.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == property).Index].Value;
        }

        public void Dispose()
        {
            _answerer.Stop();
            Window.Close();
            Window.Dispose();
        }
    }

    public class IsmEditorTests
    {
        [Fact]
        public void NewModel_GetsTwoNodesAndAMemberBetweenThem_ThroughTheMenus()
        {
            using (var editor = new EditorSession())
            {
                editor.Click("m_newMenuItem");
                editor.ShowType("Node");
                editor.Click("m_addObjectMenuItem");
                editor.Edit(0, "Name", "N1");
                editor.Edit(0, "Location", "0,0,0");
                editor.Click("m_addObjectMenuItem");
                editor.Edit(1, "Name", "N2");
                editor.Edit(1, "Location", "20,0,0");
                editor.ShowType("CurveMember");
                editor.Click("m_addObjectMenuItem");
                editor.Edit(0, "Name", "M1");
                editor.Edit(0, "Location", "<LineSegment3D><Point3D x=\"0\" y=\"0\" z=\"0\"/><Point3D x=\"20\" y=\"0\" z=\"0\"/></LineSegment3D>");

                Assert.Equal("Untitled", editor.Window.Text);
                Assert.Contains("Are you sure you want to add a \"CurveMember\"?", editor.Messages);
                Assert.Equal(2, editor.Messages.Count(m => m == "Are you sure you want to add a \"Node\"?"));
                Assert.Equal("M1", editor.Cell(0, "Name"));
                var items = editor.Window.TopContentsList.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                Assert.Contains("Node (2)", items);
                Assert.Contains("CurveMember (1)", items);

                IIsmModel model = DataManagement.Instance.Model;
                var nodes = model.GetNodes().OrderBy(n => n.Name).ToList();
                var member = (IIsmCurveMember)model.GetObjects(IsmObjectType.CurveMember).Single();
                Assert.Equal(new[] { "N1", "N2" }, nodes.Select(n => n.Name));
                Assert.Equal(nodes[0].Location.X, member.Location.StartPoint.X, 9);
                Assert.Equal(nodes[1].Location.X, member.Location.EndPoint.X, 9);
                Assert.True(nodes[1].Location.X > 0);

                // saved through the engine (to the file that Save As's dialog returns) and opened again
                string saved = Path.Combine(Path.GetTempPath(), "ism-editor-" + Guid.NewGuid().ToString("N") + ".ism.dgn");
                DataManagement.Instance.SaveAs(saved);
                editor.Window.OpenFile(saved);
                Assert.Equal(saved, DataManagement.Instance.RepositoryPath);
                Assert.Equal(2, DataManagement.Instance.Model.GetNodes().Count());
                Assert.Equal(20, ((IIsmCurveMember)DataManagement.Instance.Model.GetObjects(IsmObjectType.CurveMember).Single()).Location.Length, 9);

                // File > Save into the reopened repository: a third node is added once, the others stay once each
                editor.ShowType("Node");
                editor.Click("m_addObjectMenuItem");
                editor.Edit(2, "Name", "N3");
                editor.Edit(2, "Location", "40,0,0");
                editor.ShowType("CurveMember");
                editor.Edit(0, "Camber", "1");
                editor.Click("m_saveMenuItem");
                var revision = DataManagement.IsmApi.GetDesignHistory(saved).Last();
                Assert.Equal("1.2", revision.MajorVersion + "." + revision.MinorVersion);
                DataManagement.Instance.Close();
                editor.Window.OpenFile(saved);
                Assert.Equal(new[] { "M1", "N1", "N2", "N3" }, DataManagement.Instance.Model.GetObjects().Select(o => o.Name).OrderBy(n => n));
                Assert.NotNull(((IIsmCurveMember)DataManagement.Instance.Model.GetObjects(IsmObjectType.CurveMember).Single()).Camber);

                // a deleted object, a renamed one and an emptied value are saved onto the stored ones
                DataManagement.Instance.DeleteObject(DataManagement.Instance.Model.GetNodes().Single(n => n.Name == "N3"));
                DataManagement.Instance.Model.GetNodes().Single(n => n.Name == "N1").Name = "N4";
                editor.ShowType("CurveMember");
                editor.Edit(0, "Camber", "");
                editor.Click("m_saveMenuItem");
                DataManagement.Instance.Close();
                editor.Window.OpenFile(saved);
                Assert.Equal(new[] { "M1", "N2", "N4" }, DataManagement.Instance.Model.GetObjects().Select(o => o.Name).OrderBy(n => n));
                Assert.Null(((IIsmCurveMember)DataManagement.Instance.Model.GetObjects(IsmObjectType.CurveMember).Single()).Camber);
                // the deleted node's element left the design file with it (the stand-in's XML marks it deleted): each live graphic element holds an object
                Assert.All(XDocument.Load(saved).Descendants("Element").Where(e => (bool)e.Attribute("IsGraphic") && !(bool)e.Attribute("Deleted")),
                    e => Assert.NotNull(e.Element("EcInstance")));
                Assert.DoesNotContain(editor.Messages, m => m.StartsWith("An error occurred"));
            }
        }

        [Fact]
        public void EmptiedCell_ClearsTheProperty()
        {
            using (var editor = new EditorSession())
            {
                editor.Click("m_newMenuItem");
                editor.ShowType("CurveMember");
                editor.Click("m_addObjectMenuItem");
                editor.Edit(0, "Camber", "1");
                var member = (IIsmCurveMember)DataManagement.Instance.Model.GetObjects(IsmObjectType.CurveMember).Single();
                Assert.NotNull(member.Camber);

                editor.Edit(0, "Camber", DBNull.Value);
                Assert.Null(member.Camber);
                Assert.DoesNotContain(editor.Messages, m => m.StartsWith("Could not modify"));
            }
        }

        [Fact]
        public void OpeningAFileThatIsNotAModel_IsRefusedWithItsMessage()
        {
            string notAModel = Path.Combine(Path.GetTempPath(), "ism-editor-not-a-model.ism.dgn");
            File.WriteAllText(notAModel, "not a model");
            using (var editor = new EditorSession())
            {
                // as Program does with its file argument
                editor.Window.OpenFile(notAModel);
                Assert.StartsWith("An error occurred (\"", editor.Messages.Last());
                Assert.False(DataManagement.Instance.HasModel);
                Assert.Null(DataManagement.Instance.RepositoryPath);
                Assert.Equal("ISM Editor", editor.Window.Text);

                string missing = notAModel + ".missing";
                editor.Window.OpenFile(missing);
                Assert.Contains("Cannot find the file \"" + missing + "\".", editor.Messages);
                Assert.False(DataManagement.Instance.HasModel);
            }
            File.Delete(notAModel);
        }
    }
}
