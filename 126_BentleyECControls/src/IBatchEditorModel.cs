using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IBatchEditorModel: IEditorModel
    {
        /// <summary></summary>
        void                    BeginBatch(ItemChangeType itemChangeType, string label);

        /// <summary></summary>
        void                    EndBatch();
    }
}
