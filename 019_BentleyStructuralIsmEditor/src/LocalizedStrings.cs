using System.Resources;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// The editor's user messages, read from LocalizedStrings.resx.
    /// </summary>
    internal static class LocalizedStrings
    {
        private static readonly ResourceManager s_resourceManager =
            new ResourceManager("Bentley.Structural.Ism.Editor.LocalizedStrings", typeof(LocalizedStrings).Assembly);

        private static string Get(string name)
        {
            return s_resourceManager.GetString(name);
        }

        internal static string AddCustomPropertyPrompt => Get(nameof(AddCustomPropertyPrompt));
        internal static string AlignNodesAddedNodesPrompt => Get(nameof(AlignNodesAddedNodesPrompt));
        internal static string AlignNodesMessage => Get(nameof(AlignNodesMessage));
        internal static string CannotFindDirectoryCaption => Get(nameof(CannotFindDirectoryCaption));
        internal static string CannotFindDirectoryMessage => Get(nameof(CannotFindDirectoryMessage));
        internal static string CannotFindFileCaption => Get(nameof(CannotFindFileCaption));
        internal static string CannotFindFileMessage => Get(nameof(CannotFindFileMessage));
        internal static string CustomDataFormCaption => Get(nameof(CustomDataFormCaption));
        internal static string DeleteCustomDataCaption => Get(nameof(DeleteCustomDataCaption));
        internal static string DeleteCustomDataMessage => Get(nameof(DeleteCustomDataMessage));
        internal static string DeleteDirectoryExportIfcCaption => Get(nameof(DeleteDirectoryExportIfcCaption));
        internal static string DeleteDirectoryExportIfcMessage => Get(nameof(DeleteDirectoryExportIfcMessage));
        internal static string DeleteDirectorySaveFsrCaption => Get(nameof(DeleteDirectorySaveFsrCaption));
        internal static string DeleteDirectorySaveFsrMessage => Get(nameof(DeleteDirectorySaveFsrMessage));
        internal static string DeleteFileExportIfcCaption => Get(nameof(DeleteFileExportIfcCaption));
        internal static string DeleteFileExportIfcMessage => Get(nameof(DeleteFileExportIfcMessage));
        internal static string DeleteFileSaveFsrCaption => Get(nameof(DeleteFileSaveFsrCaption));
        internal static string DeleteFileSaveFsrMessage => Get(nameof(DeleteFileSaveFsrMessage));
        internal static string DeleteObjectCaption => Get(nameof(DeleteObjectCaption));
        internal static string DeleteObjectsMessage => Get(nameof(DeleteObjectsMessage));
        internal static string NodeMergingToleranceMustBeNonNegative => Get(nameof(NodeMergingToleranceMustBeNonNegative));
        internal static string NodeMergingToleranceMustBeNumber => Get(nameof(NodeMergingToleranceMustBeNumber));
        internal static string OpenRepository => Get(nameof(OpenRepository));
        internal static string PlaneToleranceMustBeNumber => Get(nameof(PlaneToleranceMustBeNumber));
        internal static string PlaneToleranceMustBePositive => Get(nameof(PlaneToleranceMustBePositive));
        internal static string ReloadRepositoryCaption => Get(nameof(ReloadRepositoryCaption));
        internal static string ReloadRepositoryMessage => Get(nameof(ReloadRepositoryMessage));
        internal static string RemoveNodesCaption => Get(nameof(RemoveNodesCaption));
        internal static string RemoveNodesMessage => Get(nameof(RemoveNodesMessage));
        internal static string SaveDialogCaption => Get(nameof(SaveDialogCaption));
        internal static string SaveDialogMessage => Get(nameof(SaveDialogMessage));
        internal static string SimplifyNodePlanesMessage => Get(nameof(SimplifyNodePlanesMessage));
        internal static string SimplifyPlanesAddedNodesPrompt => Get(nameof(SimplifyPlanesAddedNodesPrompt));
        internal static string StandardCheckNoErrorsMessage => Get(nameof(StandardCheckNoErrorsMessage));
        internal static string StandardsCheckCaption => Get(nameof(StandardsCheckCaption));
        internal static string StandardsCheckDetailColumn => Get(nameof(StandardsCheckDetailColumn));
        internal static string StandardsCheckErrorColumn => Get(nameof(StandardsCheckErrorColumn));
        internal static string StandardsCheckObjectColumn => Get(nameof(StandardsCheckObjectColumn));
    }
}
