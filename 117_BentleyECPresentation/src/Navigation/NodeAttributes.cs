/*
 * Defines accessor types that store values in a node's extended data; NodePriorityData holds the
 * integer class priority set by CreateClassNavigationNode.
 */
using System.Diagnostics.CodeAnalysis;

using Bentley.ECObjects.Standards;
using Bentley.EC.AbstractUI;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
    {
    [Bentley.Collections.KeyName("Bentley.EC.Presentation.Navigation.NodePriorityData")]
    public class NodePriorityData : NamedValueAccessor<NodePriorityData, int>
        {

        }

    /// <summary>
    /// Uses its own type as the stored value type, like InstanceAttributesAccessor.
    /// </summary>
    public class NodeAutoExpandAccessor : NamedValueAccessor<NodeAutoExpandAccessor, NodeAutoExpandAccessor>
        {
        }
    }
