using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IAlternativeTableEditorModel: ITableEditorModel
    {
        /// <summary></summary>
        int                     GetActiveAlternativeID(string alternativeTypeName);

        /// <summary></summary>
        void                    SetActiveAlternativeID(string alternativeTypeName, int alternativeID);
    }
}
