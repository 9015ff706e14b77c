using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IRedLineStrike
    {
        /// <summary></summary>
        bool                    IsRedLined { get; }
    }
}
