/// <summary>
/// DTO between the FE app and the BE service
/// </summary>
namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    /// <summary>
    /// Adds no members, so a patch body carries every field of the base model.
    /// </summary>
    public class ITwinByProjectPatchModel : iTwinByProjectModel
    {
    }
}
