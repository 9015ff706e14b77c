/*
 * Lets a list of IECPresentationFilter items be passed around as one named type.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Bentley.ECObjects.UI
    {
    public class ECFilterList : List<IECPresentationFilter>
        {
        }
    }
