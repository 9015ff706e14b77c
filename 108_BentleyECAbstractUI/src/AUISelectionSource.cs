using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Describes current selection in AUI.
    /// </summary>
    public class AUISelectionSource : NamedValueAccessor<AUISelectionSource, AUISelectionSource>
        {
        /// <summary>
        /// Constructor for AUISelectionSource
        /// </summary>
        public AUISelectionSource(string id, bool isSubSelection)
            {
            // Both values are read-only after construction; the id is not checked for null.
            Id = id;
            IsSubSelection = isSubSelection;
            }

        /// <summary>
        /// Gets selection identifier.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets a value determining whether current selection is sub-selection.
        /// </summary>
        public bool IsSubSelection { get; private set;  }
        }
    }
