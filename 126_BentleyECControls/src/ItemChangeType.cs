using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public enum ItemChangeType
    {
        /// <summary></summary>
        ItemsAdded = 0,

        /// <summary></summary>
        ItemsRemoved = 1,

        /// <summary></summary>
        ItemsModified = 2,

        /// <summary></summary>
        ItemsReset = 3,
    }
}
