using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// DisplayItemAttribute accessor that declares the class priority for the class represented by a navigation node.
    /// Applicable only to instance nodes.
    /// </summary>
    /// <remarks>
    /// Value set in ExtendedData on a node can be retrieved via:
    ///     - node.ExtendedData.TryGet (NamedValueAccessor&lt;NodePriorityData, int&gt; accessor, out int)
    ///
    /// Class priority on a node can be accessed via:
    ///     - NamedValueAccessor&lt;NodePriorityData, int&gt;.TryGetFrom (node, out int)
    /// </remarks>
    [KeyName ("Bentley.EC.Presentation.Navigation.NodePriorityData")]
    public class NodePriorityData : NamedValueAccessor<NodePriorityData, int>
        {
        }
    }
