using Bentley.Collections;

namespace Bentley.EC.Presentation.View
{
    /// <summary>
    /// Extended-parameter flag asking view providers for the special grid view (from 043's
    /// ViewServiceContractAndObjects.cs; the EC browser sets it, configurable view providers read it).
    /// </summary>
    public class SupportsSpecialGridViewAccessor : NamedValueAccessor<SupportsSpecialGridViewAccessor, bool>
    {
    }
}
