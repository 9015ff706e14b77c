using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IPositioningFieldDefinition: IFieldDefinition
    {
        /// <summary></summary>
        bool                    GetReadOnlyAt(int aiPosition);

        /// <summary></summary>
        object                  GetValueAt(int aiPosition);

        /// <summary></summary>
        object                  GetTooltipAt(int aiPosition);

        /// <summary></summary>
        void                    SetValueAt(int aiPosition, object aobject);

        /// <summary></summary>
        string                  ValidateAt(int aiPosition, object aobject);
    }
}
