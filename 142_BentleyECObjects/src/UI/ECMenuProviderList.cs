using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    ///  List of IECContextMenuProvider.
    /// </summary>
    public class ECMenuProviderList : List<IECContextMenuProvider>
        {
        }
    }
