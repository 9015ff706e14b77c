using System;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ComboBoxTreeExNodeSelectEventHandler(object senderIn, System.EventArgs eventArgsIn);
}
