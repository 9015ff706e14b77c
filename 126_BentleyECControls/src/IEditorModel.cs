using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IEditorModel: ICommitModel, IEditableObject
    {
        /// <summary></summary>
        event ItemsChangedEventHandler ItemsChanged;

        /// <summary></summary>
        event PositionChangeHandler                 PositionChanged;

        /// <summary></summary>
        int              AddNew();

        /// <summary></summary>
        bool             AllowRemove { get; }

        /// <summary></summary>
        bool             AllowEdit { get; }

        /// <summary></summary>
        bool             AllowNew { get; }

        /// <summary></summary>
        int                                                         Count { get; }

        /// <summary></summary>
        int                                                         Position {get; set; }

        /// <summary></summary>
        void                                                        RemoveIndices(IList aindices);

        /// <summary></summary>
        string                                                      Validate();
    }
}
