/*
 * Provider identifiers stored as ints; Invalid is zero, so a default or unset value reads as
 * Invalid.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public enum DgnECProviderId : int
    {
        ECXAttributes = 0x56FF,
        ECXData = 0xECDA,
        Element = 0xECDB,
        Model = 0xEC01,
        File = 0xEC02,
        FileExtrinsic = 0xEC03,
        ModelExtrinsic = 0xEC0C,
        Link = 0xEC04,
        View = 0xEC05,
        Invalid = 0,
    }
}
