/*
 * Four discovery choices: all, none, or one of two scan kinds.
 */
namespace Bentley.DgnECPlugin
{
    public enum DiscoverComponentTypesOption
    {
        All,

        None,

        ScanForSchemasStoredInTheFile,

        ScanForComponentsUsedInTheFile
    }
}
