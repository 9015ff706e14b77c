using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Arguments for event that's raised when a node of the tree receives the DoubleClick event.
    /// </summary>
    public class TreeNodeDoubleClickEvent : TreeEvent
        {
        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        [System.CLSCompliant(false)]
        public new const int EVENTCODE = 9;

        /// <summary>
        /// The ID of this event.  This should be unique to the event across all ECPlatform events
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Initializes a new instance of the TreeNodeDoubleClickEvent class.
        /// </summary>
        /// <param name="connection">Connection associated with the event.</param>
        /// <param name="selectedItem">Tree node on which user did dbl-click.</param>
        public TreeNodeDoubleClickEvent (RepositoryConnection connection, AUIDisplayItem selectedItem) : base(connection)
            {
            // Stored without a null check; the setter is private, so the item cannot change after
            // construction.
            SelectedItem = selectedItem;
            }

        /// <summary>
        /// Gets a node on which user did dbl-click in the tree .
        /// </summary>
        public AUIDisplayItem SelectedItem { get; private set; }
        }
    }
