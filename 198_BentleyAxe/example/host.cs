// The host of the editor framework's example (README), run by Mono's csharp from the part's output folder: a
// window with the navigator and viewer tabs, menus, tool and status bars, handed to DefaultEditorImpl, which fills
// them from editor.xml and opens a new document from its seed (-new).
using System.Windows.Forms;
var form = new Form { Text = "Axe", Width = 800, Height = 500 };
var navigators = new TabControl { Dock = DockStyle.Left, Width = 280 };
var viewers = new TabControl { Dock = DockStyle.Fill };
var editor = new Bentley.Axe.DefaultEditorImpl();
form.Controls.Add(viewers);
form.Controls.Add(editor.Splitter = new Splitter { Dock = DockStyle.Left });
form.Controls.Add(navigators);
form.Controls.Add(editor.ToolBar = new ToolBar());
form.Controls.Add(editor.StatusBar = new StatusBar());
editor.Form = form;
editor.NavigatorTabControl = navigators;
editor.ViewerTabControl = viewers;
editor.NavigatorMainMenu = new MainMenu();
editor.ViewMainMenu = new MainMenu();
editor.NavigatorContextMenu = new ContextMenu();
editor.ViewContextMenu = new ContextMenu();
editor.Initialize(new[] { "editor.xml", "-new" });
Application.Run(form);
