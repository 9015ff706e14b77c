using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Denotes an error occured during parsing
    /// </summary>
    public class ErrorNode : Node 
        {
        private Node m_container;
        private string m_value;
        private Exception m_exception;
        
        /// <summary>
        /// Creates an ErrorNode
        /// </summary>
        /// <param name="container">A node first read</param>
        /// <param name="value">Actual value of node</param>
        /// <param name="ex">Exception thrown in parsing</param>
        internal ErrorNode(Node container, string value, Exception ex) 
            {
            m_container = container;
            m_value = value;
            m_exception = ex;
            }
                
        /// <summary>
        /// Returns the value of the node
        /// </summary>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Evaluates to the raw source text as a string rather than failing.
            return new ECEvaluationResult(ECObjects.StringType, m_value);
            }

        /// <summary>
        /// Returns a string containing the actual value of the node
        /// </summary>
        public override string NodeValue { get { return m_value; } }

        /// <summary>
        /// Exception thrown while parsing the node
        /// </summary>
        public Exception Exception { get { return m_exception; } }

        /// <summary>
        /// The node that was being read when parsing failed; it may be null.
        /// </summary>
        public Node Container { get { return m_container; } }

        public override string ToString(int indentation)
            {
            string containerString;
            if(m_container == null)
                containerString = Node.Indent(Node.Increment(Node.Increment(indentation))) + "null";
            else
                containerString = m_container.ToString(Node.Increment(Node.Increment(indentation)));
                
            return Node.Indent(indentation) + "ErrorNode(" + m_value + ") \n" +
                Node.Indent(Node.Increment(indentation)) + "container: \n" +
                containerString;
            }

        public override IList<Node> InOrder()
            {
            // The container is left out, so walks over the tree do not reach it.
            IList<Node> retList = new List<Node>() { this };
            return retList;
            }

        /// <summary>
        /// DO NOT USE - deprecated
        /// </summary>
        [Obsolete("DO NOT use ResetValue. It is left as a stub to maintain the interface and will be removed.")]
        public override void ResetValue()
            {
            // Clears the stored text and passes the reset on to the container.
            m_value = "";
            if (m_container != null)
                {
                m_container.ResetValue();
                }
            }
        }
    }
