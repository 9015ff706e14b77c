using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IElementEditorModel : IEditorModel
    {
        /// <summary></summary>
        IFieldDefinition        FieldDefinitionNamed(string astringName);

        /// <summary></summary>
        IList                   FieldDefinitions { get; }
    }
}
