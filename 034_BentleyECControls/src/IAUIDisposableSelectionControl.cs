using System;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A selection control that only lives for one selection event: the selection manager copies
    /// its items and disposes it.
    /// </summary>
    public interface IAUIDisposableSelectionControl : IAUISelectionControl, IDisposable
        {
        }
    }
