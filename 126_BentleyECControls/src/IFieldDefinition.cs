using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IFieldDefinition: ILabeled, INamable
    {
        /// <summary></summary>
        FieldDataType           FieldDataType { get; }

        /// <summary></summary>
        string                  Category { get; }

        /// <summary></summary>
        object                  DefaultValue { get; }

        /// <summary></summary>
        CommandItemCollection   ExtraEditCommands { get; }

        /// <summary></summary>
        string                  Notes { get; }
    }
}
