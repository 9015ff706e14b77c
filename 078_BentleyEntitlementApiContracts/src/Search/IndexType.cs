namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// The entitlement search indexes whose records can be written or deleted; the name is the route segment.
    /// </summary>
    public enum IndexType
    {
        Ultimate,
        UserSecurable,
        DefaultQualifiers,
        QualifierOverrideWithMessage,
        SecurableAttributeValue,
        Sel,
        Message
    }
}
