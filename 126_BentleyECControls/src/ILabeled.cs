using System.Reflection.Emit;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ILabeled
    {
        /// <summary></summary>
        string                  Label { get; }
    }
}
