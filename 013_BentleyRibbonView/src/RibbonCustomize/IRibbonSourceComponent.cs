/*
 * Exposes a ribbon source component's name and its expanded, selected and read-only flags.
 */
namespace Bentley.RibbonView.RibbonCustomize
{
    interface IRibbonSourceComponent
    {
        bool IsExpanded { get; }

        bool IsSelected { get; }

        bool IsReadOnly { get;  }

        string Name { get; }
    }
}
