/*
 * Describes a named container that builds and exposes lists of ribbon source components.
 */
using System.Collections.Generic;

namespace Bentley.RibbonView.RibbonCustomize
{
    interface IRibbonSourceContainers
    {
        string Name { get; }

        IList<IRibbonSourceComponent> PopulateAvailableSourceContainers();

        IList<IRibbonSourceComponent> PotentialSourceComponents { get; }
    }
}
