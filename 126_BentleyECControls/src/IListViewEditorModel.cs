using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IListViewEditorModel: ITableEditorModel
    {
        /// <summary></summary>
        bool                    SupportsCheckBoxes { get; }

        /// <summary></summary>
        bool                    SupportsRowLabelEditing { get; }
        
        /// <summary></summary>
        bool                    SetRowLabelAt(int aposition, string alabel);
        
        /// <summary></summary>
        int                     GetIndexOfImageAt(int aposition);

        /// <summary></summary>
        bool                    GetCheckedAt(int aposition);

        /// <summary></summary>
        bool                    SetCheckedAt(int aposition, bool aboolchecked);
    }
}
