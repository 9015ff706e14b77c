using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IToolBarCommandItem
    {
        /// <summary></summary>
        Bentley.EC.AbstractUI.AUICommandItem CommandItem { get; }
    }
}
