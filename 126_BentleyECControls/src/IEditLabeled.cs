/*
 * Hides ILabeled.Label with a new declaration that also has a setter, so the label can be written.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IEditLabeled : ILabeled
    {
        /// <summary></summary>
        new string Label
        {
            get;
            set;
        }
    }
}
