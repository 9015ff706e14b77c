using System.Reflection.Emit;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface INamable
    {
        /// <summary></summary>
        string                  Name { get; }
    }
}
