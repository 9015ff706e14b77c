using Bentley.ECObjects.Expressions;
using System.Windows.Documents;
using System.Windows.Input;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Derived <c>Run</c> to create formats out of when creating the Menu
    /// </summary>
    internal class NodeRun : Run
        {
        Node m_node;
        
        /// <summary>
        /// Basic constructor
        /// </summary>
        public NodeRun()
            {}

        /// <summary>
        /// Constructs a text-only <see cref="NodeRun"/>
        /// </summary>
        public NodeRun(string text) : base(text)
            {
            // The node is null for a text-only run.
            m_node = null;
            }


        /// <summary>
        /// The <see cref="ECObjects.Expressions.Node"/> that defines the tooltip run 
        /// </summary>
        public Node Node
            {
            get { return m_node; }
            set { m_node = value; }
            }

        /// <summary>
        /// Creates a <see cref="Run"/> with a <c>MouseEvent</c> and the <c>Node</c> to attach to
        /// </summary>
        public NodeRun(string text, Node node, MouseEventHandler mouseEvent)
            : base(text)
            {
            m_node = node;
            // Each call adds the handler again, and it is never removed here.
            MouseEnter += new MouseEventHandler(mouseEvent);
            }
        }
    }
