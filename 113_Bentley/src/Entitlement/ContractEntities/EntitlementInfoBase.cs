namespace Bentley.Entitlement.ContractEntities;

using System.Collections.Generic;

/// <summary>
/// Entitlements information extension
/// </summary>
public abstract class EntitlementInfoBase
{
    /// <summary>
    /// Default type tag; subclasses overwrite it in their constructor.
    /// </summary>
    internal string Type = "Ultimate";
    
    /// <summary>
    /// Product information for the entitlements
    /// </summary>
    public List<ProductInfo> Products { get; set; }

    protected EntitlementInfoBase()
    {
        // Starts empty so callers can add products without a null check.
        Products = new List<ProductInfo>();
    }
}
