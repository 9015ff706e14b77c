using System.Windows.Forms;
namespace Bentley.EC.Controls
{
    /// <summary></summary>
    interface IFieldDefinitionInternal
    {
        /// <summary></summary>
        object                  GetValueInternal(int aiId);

        /// <summary></summary>
        void                    SetValueInternal(int aiId, bool makeLocal, object aobject);
    }
}
