using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ISyntaxGuidanceMenuHook
    {
        /// <summary></summary>
        event EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequested;
    }
}
