using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICommitModel: ILabeled, IDisposable
    {
        /// <summary></summary>
        int                     Commit();

        /// <summary></summary>
        bool                    IsDirty { get; }
    }
}
