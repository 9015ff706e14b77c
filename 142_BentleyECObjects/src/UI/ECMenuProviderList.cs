using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bentley.UI.Controls.Tree;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    ///  List of IECContextMenuProvider.
    /// </summary>
    public class ECMenuProviderList : List<IECContextMenuProvider>
        {
        }
    }
