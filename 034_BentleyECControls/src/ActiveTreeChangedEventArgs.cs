using System;

using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A class for the ActiveTreeChanged event.
    /// </summary>
    public class ActiveTreeChangedEventArgs : EventArgs
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTreeChangedEventArgs"/> class.
        /// </summary>
        /// <param name="activeTree">The active <see cref="TreeDefinition">tree</see>.</param>
        public ActiveTreeChangedEventArgs(TreeDefinition activeTree)
            {
            // Not checked for null here; TreeGroupingControl raises the event only for a non-null
            // tree.
            ActiveTree = activeTree;
            }

        /// <summary>
        /// This is the active <see cref="TreeDefinition">tree</see>.
        /// </summary>
        public TreeDefinition ActiveTree { get; private set; }
        }
    }
