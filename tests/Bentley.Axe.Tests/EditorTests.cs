using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.Axe;
using Xunit;

namespace Bentley.Axe.Tests
{
    public class EditorTests
    {
        /// <summary>The editor as the README's host builds it, initialized with a configuration in the test's folder.</summary>
        private static DefaultEditorImpl Open(params string[] args)
        {
            var form = new Form();
            var editor = new DefaultEditorImpl();
            form.Controls.Add(editor.Splitter = new Splitter());
            form.Controls.Add(editor.ToolBar = new ToolBar());
            form.Controls.Add(editor.StatusBar = new StatusBar());
            editor.Form = form;
            form.Controls.Add(editor.NavigatorTabControl = new TabControl());
            form.Controls.Add(editor.ViewerTabControl = new TabControl());
            editor.NavigatorMainMenu = new MainMenu();
            editor.ViewMainMenu = new MainMenu();
            editor.NavigatorContextMenu = new ContextMenu();
            editor.ViewContextMenu = new ContextMenu();
            editor.CommandLineOnly = false;
            editor.Initialize(args);
            return editor;
        }

        [Fact]
        public void The_example_configuration_loads_its_extensions_and_opens_a_new_document_from_its_seed()
        {
            string dir = Path.GetDirectoryName(typeof(EditorTests).Assembly.Location);
            Directory.SetCurrentDirectory(dir);
            DefaultEditorImpl editor = Open("editor.xml", "-new");

            Assert.Equal("Axe example", editor.Form.Text);
            Assert.Equal(6, editor.Extensions.Count);
            Assert.IsType<TreeViewNavigator>(Assert.Single(editor.Navigators));
            Assert.Equal("plant", editor.DocumentWithFocus.DocumentElement.Name);
            Assert.Equal(3, editor.DocumentWithFocus.DocumentElement.ChildNodes.Count);
        }

        /// <summary>Choosing a pump in the tree shows its attributes, each row as the example's renderer draws it.</summary>
        [Fact]
        public void Choosing_a_pump_lists_its_attributes_by_name_and_value()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(EditorTests).Assembly.Location));
            DefaultEditorImpl editor = Open("editor.xml", "-new");
            editor.Form.Show();
            TreeView tree = All(editor.NavigatorTabControl).OfType<TreeView>().Single();
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "pump P-101");

            ListView attributes = All(editor.ViewerTabControl).OfType<ListView>().Single();
            Assert.Equal(new[] { "tag = 'P-101'", "flow = '12.5'" }, attributes.Items.Cast<ListViewItem>().Select(i => i.Text));
            editor.Form.Dispose();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        [Fact]
        public void A_command_line_argument_splits_into_token_and_argument()
        {
            string token = null, arg = null;
            DefaultEditorImpl.GetTokenAndArg(ref token, ref arg, "-out=plant.xml");
            Assert.Equal(("out", "plant.xml"), (token, arg));
            DefaultEditorImpl.GetTokenAndArg(ref token, ref arg, "-new");
            Assert.Equal(("new", ""), (token, arg));
        }

        [Fact]
        public void An_extension_that_cant_be_made_leaves_the_editor_without_extensions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "axe-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "bad.xml"), "<Application><Extension assembly='Bentley.Axe' class='Bentley.Axe.NoSuchNavigator' /></Application>");
                Directory.SetCurrentDirectory(dir);
                DefaultEditorImpl editor = Open("bad.xml");
                Assert.Empty(editor.Extensions);
                Assert.Empty(editor.Navigators);
            }
            finally
            {
                Directory.SetCurrentDirectory(Path.GetTempPath());
                Directory.Delete(dir, true);
            }
        }

        /// <summary>A column whose select finds nothing shows no value, not the row node's own text.</summary>
        [Fact]
        public void A_select_that_finds_nothing_gives_no_value()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<pump>P-101</pump>");
            Assert.Null(Utility.StringFromXPath(doc.DocumentElement, "flow", null));
        }

        [Fact]
        public void Deleting_a_text_node_keeps_its_sibling_elements()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<pump>P-101<flow>12.5</flow></pump>");
            Assert.True(Utility.DeleteNodeIfPossible(doc.DocumentElement.FirstChild));
            Assert.Equal("<pump><flow>12.5</flow></pump>", doc.DocumentElement.OuterXml);
        }
    }
}
