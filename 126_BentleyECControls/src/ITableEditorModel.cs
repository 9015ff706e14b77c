using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ITableEditorModel: IEditorModel
    {
        /// <summary></summary>
        bool                    SupportsSorting { get; }

        /// <summary></summary>
        bool                    SupportsColumnReordering { get; }

        /// <summary></summary>
        bool                    SupportsRowReordering { get; }
        
        /// <summary></summary>
        bool                    SupportsRowHeightResizing { get; }

        /// <summary></summary>
        bool                    SupportsColumnLabelEditing { get; }

        /// <summary></summary>
        bool                    SupportsColumnWidthResizing { get; }
        
        /// <summary></summary>
        IList                   ColumnDefinitions { get; }

        /// <summary></summary>
        string                  GetRowLabelAt(int aindex);
    }
}
