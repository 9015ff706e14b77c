using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICompositeCommandItem : ICommandItem
    {
        /// <summary></summary>
		CommandItemCollection						CommandItems { get; }
	}
}
