using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Used to communicate full details of an array command in the context menu for this control. Commands supported are:
    /// Add, Truncate, Clear.
    /// </summary>
    public class IndexedArrayMenuCommandEventArgs : ArrayMenuCommandEventArgs
        {
        /// <summary>
        /// The index in array that the command operates on
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="arrayValue">The array the command operates on</param>
        /// <param name="index">The index in the array</param>
        public IndexedArrayMenuCommandEventArgs(IECArrayValue arrayValue, int index) : base(arrayValue)
            {
            // No range check here; the index is passed on exactly as given.
            this.Index = index;
            }
        }
    }
