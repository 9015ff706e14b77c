/*
 * Named-value accessor whose first type argument is itself rather than its value type,
 * MonikerDescriptor, unlike most descriptor accessors here.
 */
using BE = Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    public class LocationMonikerDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <LocationMonikerDescriptorAccessor, MonikerDescriptor>
        { }
    }
