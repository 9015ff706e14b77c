using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>Arranges the controls and child forms of a GuiForm; FormManager finds it by name.</summary>
    public interface ILayoutManager
    {
        string Name { get; }
        void DoLayout(GuiForm formIn);
    }

    /// <summary>Builds the top-level Form of a GuiForm and supplies its tool bar and main menu.</summary>
    public interface ITopLevelFormCreator
    {
        Form CreateTopLevelForm(GuiForm guiForm);
        ToolBar GetToolBarForTopLevelForm(GuiForm guiForm);
        MainMenu GetMainMenuForTopLevelForm(GuiForm guiForm);
    }

    /// <summary>Direction in which a TiledLayoutManager stacks the parts: Vertical one above the other, Horizontal side by side.</summary>
    public enum Tile
    {
        Horizontal,
        Vertical
    }
}
