/*
 * Declares a named value accessor that holds a bool and adds no members.
 */
namespace Bentley.DgnECPlugin
    {
    using Bentley.Collections;

    public class DoNotAutomaticallySaveChangesAccessor : NamedValueAccessor<DoNotAutomaticallySaveChangesAccessor, bool>
        {
        }
    }
