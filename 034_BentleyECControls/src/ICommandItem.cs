/*
 * Adds menu-style display state to a command: id, image index, tooltip, checked, enabled, default,
 * radio check and an int shortcut.
 */
namespace Bentley.EC.Controls {
    public interface ICommandItem : ICommand, IEditLabeled, ILabeled {
        #region Properties

        int Id { get; }

        int ImageIndex { get; }

        string ToolTip { get; }

        bool Checked { get; }

        bool Enabled { get; }

        bool DefaultItem { get; }

        bool RadioCheck { get; }

        int Shortcut { get; }
        #endregion
    }
}
