using Bentley.ECSystem;
using Bentley.Exceptions;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Bentley.EC.Persistence
{
/// <summary>
/// Asserts that the store is able to provide access to StreamBacked Resources via a URI. Note that this
/// is the point where a particular implementation and the general protocol, with its own terms, meet. Because
/// a store may cover more than one url protocols (for instance it may offer both 'file' and 'bingo'), the provider
/// of those protocols may also need to reflect which of them is actually supported.
/// </summary>
[DataContract]
public sealed class SupportsFileAccessUrlPolicyAssertion : PolicyAssertion
    {
    [DataMember]
    bool m_requiresConfirmation;

    [DataMember]
    bool m_supportsReadAccess;

    [DataMember]
    bool m_supportsWriteAccess;

    [DataMember]
    IEnumerable<FileAccessUrlType> m_supportedTypes;

    /// <inheritdoc/>
    public SupportsFileAccessUrlPolicyAssertion(bool supported) : base(supported)
        {
        // A supported assertion starts out allowing both read and write, and an unsupported one
        // neither; RequiresConfirmation starts false either way.
        m_supportsReadAccess = m_supportsWriteAccess = supported;
        }

    /// <summary>
    /// Some stores may lock down read or write acces to created file access urls, only until the client has 
    /// notified the store that it has requested file access and is now finished. This would be the store 
    /// signaling to the client that it depends on confirmation of access being a drawn or not.
    /// </summary>
    public bool RequiresConfirmation
        {
        get
            {
            return m_requiresConfirmation;
            }
        set
            {
            // Setting false is always allowed, so a supported assertion can be narrowed but an
            // unsupported one can never claim the capability.
            if (!Supported & value)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsFileAccessUrlPolicyAssertion.RequiresConfirmation to true when Supported is false."));
                }
            m_requiresConfirmation = value;
            }
        }

    public bool SupportsReadAccess
        {
        get
            {
            return m_supportsReadAccess;
            }
        set
            {
            // Same rule as RequiresConfirmation: true is refused while Supported is false.
            if (!Supported & value)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsFileAccessUrlPolicyAssertion.SupportsReadAccess to true when Supported is false."));
                }
            m_supportsReadAccess = value;
            }
        }

    public bool SupportsWriteAccess
        {
        get
            {
            return m_supportsWriteAccess;
            }
        set
            {
            // Same rule as RequiresConfirmation: true is refused while Supported is false.
            if (!Supported & value)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsFileAccessUrlPolicyAssertion.SupportsWriteAccess to true when Supported is false."));
                }
            m_supportsWriteAccess = value;
            }
        }

    public IEnumerable<FileAccessUrlType> SupportedTypes
        {
        get
            {
            return m_supportedTypes;
            }
        set
            {
            // Here null plays the part that false plays for the flags above: only null may be set
            // when Supported is false, and null is also the starting value.
            if (!Supported && value != null)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsFileAccessUrlPolicyAssertion.SupportedTypes when Supported is false."));
                }
            m_supportedTypes = value;
            }
        }

    }
} //closing Bentley.EC.Persistence
