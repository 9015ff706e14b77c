using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// For <see cref="InstanceChangePreviewEvent"/>, an event listener should use this in order to determine if they have time
    /// or not to validate the entire tree of instances.
    /// </summary>
    public class AreChildrenValidAccessor : NamedValueAccessor<AreChildrenValidAccessor, bool>
        {
        /// <summary>
        /// The flag is stored on an extendable object and read by preview listeners to decide how
        /// much of the instance tree to validate.
        /// </summary>
        public AreChildrenValidAccessor()
            {
            }
        }
    }
