using System.Reflection.Emit;
using System.Windows.Forms;
namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IBindingFieldDefinition: IFieldDefinition, ILabeled, INamable
    {
        /// <summary></summary>
        string                  FormLabel { get; }

        /// <summary></summary>
        object                  Value { get; set; }

        /// <summary></summary>
        bool                    Enabled { get; }

        /// <summary></summary>
        bool                    ReadOnly { get; }

        /// <summary></summary>
        string                  Validate(object aobject);
    }
}
