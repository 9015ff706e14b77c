/*
 * Plain property bags that nest into three shapes. AssetTypeDTO wraps one RecordsDTO holding a
 * RoleDTO array. IndustryDTO wraps one IndustryRecordsDTO holding an AssetDTO array, each with its
 * own RoleDTO array. IndustryAssetsDTO holds an array of IndustryAssetRecord, each listing
 * AssetDTO2 entries. Each top-level type pairs its Records with ErrorCode and ErrorMessage, and no
 * logic runs here.
 */
#define LOGGING_VS


#region Using directives

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Innermost element, shared by RecordsDTO.Roles and AssetDTO.Roles; AssetId is a separate
    /// field from Id.
    /// </summary>
    internal class RoleDTO
    {
        public int AssetId { get; set; }
        /// <summary>
        /// Asset type Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Name of the Asset type
        /// </summary>
        public string Name { get; set; }

    }

    internal class RecordsDTO
    {
        public int IndustryId { get; set; }
        public int Id { get; set; }
        public RoleDTO[] Roles { get; set; }

        public string Name { get; set; }
    }

    internal class AssetTypeDTO
    {
        public int ErrorCode { get; set; }
        public RecordsDTO Records { get; set; }

        public string ErrorMessage { get; set; }
    }

    internal class AssetDTO
    {
        public int IndustryId { get; set; }
        public int Id { get; set; }
        public RoleDTO[] Roles { get; set; }

        public string Name { get; set; }
    }

    internal class IndustryRecordsDTO
    {
        public int Id { get; set; }
        public AssetDTO[] Assets { get; set; }

        public string Name { get; set; }
    }

    internal class IndustryDTO
    {
        public int ErrorCode { get; set; }
        public IndustryRecordsDTO Records { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Same fields as AssetDTO but without Roles.
    /// </summary>
    internal class AssetDTO2
    {
        public int IndustryId { get; set; }
        public int Id { get; set; }


        public string Name { get; set; }
    }

    internal class IndustryAssetRecord
    {
        public int Id { get; set; }
        public AssetDTO2[] Assets { get; set; }

        public string Name { get; set; }

    }
    internal class IndustryAssetsDTO
    {
        public int ErrorCode { get; set; }
        /// <summary>
        /// An array here, unlike the single Records object in AssetTypeDTO and IndustryDTO.
        /// </summary>
        public IndustryAssetRecord[] Records { get; set; }

        public string ErrorMessage { get; set; }
    }
}
