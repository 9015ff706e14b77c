using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Used to communicate full details of an array command in the context menu for this control. Commands supported are:
    /// Add, Truncate, Clear.
    /// </summary>
    public class ArrayMenuCommandEventArgs : EventArgs 
        {
        /// <summary>
        /// The IECArray that the command operates on
        /// </summary>
        public IECArrayValue Array { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="arrayValue">The array the command operates on</param>
        public ArrayMenuCommandEventArgs(IECArrayValue arrayValue)
            {
            // The array the command applies to.
            this.Array = arrayValue;
            }
        }
    }
