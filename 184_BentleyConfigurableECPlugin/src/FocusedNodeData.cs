/*
 * Holds a navigation node and an initialization flag; the command extension reads an instance from
 * the context under "ConfigurableFocusNode" to decide whether focus and unfocus commands are
 * offered.
 */
using Bentley.EC.Presentation.Navigation;
namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// Dataclass for saving the last focused node.
    /// </summary>
    public class FocusedNodeData
    {
        private NavNode m_focusedNode;
        private bool m_isInitialized;

        internal NavNode FocusedNode
        {
            get { return m_focusedNode; }
            set { m_focusedNode = value; }
        }
        internal bool IsInitialized
        {
            get { return m_isInitialized; }
            set { m_isInitialized = value; }
        }
    }
}
