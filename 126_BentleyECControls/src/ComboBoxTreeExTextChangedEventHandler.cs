using System;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ComboBoxTreeExTextChangedEventHandler(object senderIn, EventArgs eventArgsIn);
}
