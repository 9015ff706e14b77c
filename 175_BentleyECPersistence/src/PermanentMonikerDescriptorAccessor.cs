/*
 * Like the location moniker accessor, it is keyed by its own type while holding a
 * MonikerDescriptor value.
 */
using BE = Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    public class PermanentMonikerDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <PermanentMonikerDescriptorAccessor, MonikerDescriptor>
        { }
    }
