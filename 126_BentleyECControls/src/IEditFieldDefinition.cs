using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    interface IEditFieldDefinition: IEditableObject
    {
        /// <summary></summary>
        EditStatus              EditStatus { get; }

        /// <summary></summary>
        object                  OldValue { get; }

        /// <summary></summary>
        object                  NewValue { get; }
    }
}
