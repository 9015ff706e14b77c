/*
 * Named-value accessor keyed on FSInstanceChangeEventManager itself, adding no members of its own.
 */
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;


namespace Bentley.FsrECPlugin
{
    internal class FSInstanceChangeEventManagerAccessor : NamedValueAccessor<FSInstanceChangeEventManager, FSInstanceChangeEventManager>
    {
    }
}
