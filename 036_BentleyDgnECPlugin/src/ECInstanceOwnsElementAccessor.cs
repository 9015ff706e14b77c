namespace Bentley.DgnECPlugin
    {
    using Bentley.Collections;

    /// <summary>
    /// Accessor that decideds whether the ECInstance should be the owner of the element (default).
    /// Should be false only when generating internal ECInstances (for non-user facing schemas)
    /// </summary>
    public class ECInstanceOwnsElementAccessor : NamedValueAccessor<ECInstanceOwnsElementAccessor, bool>
        {
        }
    }
