using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICommandItem: ICommand
    {
        /// <summary></summary>
        int                     Id { get; }

        /// <summary></summary>
        int                     ImageIndex { get; }

        /// <summary></summary>
        string                  ToolTip { get; }

        /// <summary></summary>
        bool                    Checked { get; }

        /// <summary></summary>
        bool                    Enabled { get; }

        /// <summary></summary>
        bool                    DefaultItem { get; }

        /// <summary></summary>
        bool                    RadioCheck { get; }

        /// <summary></summary>
        int                     Shortcut { get; }
    }
}
