using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICommandFieldDefinition: IFieldDefinition, ILabeled, INamable
    {
        /// <summary></summary>
        object Command { get; }
    }
}
