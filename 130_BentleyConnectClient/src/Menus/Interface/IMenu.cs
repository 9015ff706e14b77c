// Written from its callers: the tray menu contract that MenuBase implements and the system-tray menus export
// ([Export(typeof(IMenu))] with "Type" and "Order" metadata); MenuManager collects them.
using System.Windows.Forms;

namespace Bentley.Connect.Client.Menus.Interface
{
    /// <summary>A tray menu entry.</summary>
    public interface IMenu
    {
        string Name { get; }
        ToolStripItem ToolStripItem { get; }
    }

    /// <summary>The metadata the tray menus export with.</summary>
    public interface IMenuMetadata
    {
        string Type { get; }
        int Order { get; }
    }
}
