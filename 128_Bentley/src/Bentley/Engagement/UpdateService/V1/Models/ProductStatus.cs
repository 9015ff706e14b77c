namespace Bentley.Engagement.UpdateService.V1.Models
{
    /// <summary>The state of an installed product, as the update request reports it.</summary>
    public enum ProductStatus
    {
        OK = 0
    }
}
