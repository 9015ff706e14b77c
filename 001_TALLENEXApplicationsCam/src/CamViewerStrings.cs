/*
 * Serves the CAM viewer's user-facing texts as static properties. Each property looks up a key
 * with the same name in the embedded string resources on every read. The resource manager is built
 * on the first read of any text and then kept. Every lookup passes the Culture property, so
 * setting Culture once changes the language of all later reads, and leaving it null follows the
 * current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The CAM viewer's texts, read from CamViewerStrings.resx in the current UI culture.
    /// </summary>
    public static class CamViewerStrings
    {
        /// <summary>
        /// Held once built, so the resources are located only on the first read of any text and not
        /// on each property access.
        /// </summary>
        private static ResourceManager sResourceManager;

        /// <summary>
        /// Builds the manager on the first get. The base name is the namespace-qualified resource
        /// name and must match the name the strings are embedded under in this assembly, or the
        /// first lookup throws a MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (sResourceManager == null)
                {
                    // Passing this class's own assembly makes lookups search its embedded neutral
                    // resources and any satellite assemblies beside it for other cultures.
                    sResourceManager = new ResourceManager("TALLENEX.Applications.Cam.CamViewerStrings", typeof(CamViewerStrings).Assembly);
                }

                return sResourceManager;
            }
        }

        /// <summary>
        /// Null unless set, and a null culture makes ResourceManager.GetString use the current UI
        /// culture. A culture with no translation of a key falls back through its parent cultures
        /// to the neutral resources.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property reads its key anew, so a change to Culture shows on the next read, and a
        /// key missing from every fallback culture gives null rather than an error. The quoted key
        /// must stay equal to the resource name, since renaming a property does not change what it
        /// reads.
        /// </summary>
        public static string AboutStruCNCCaption { get { return ResourceManager.GetString("AboutStruCNCCaption", Culture); } }
        public static string ActionStatement { get { return ResourceManager.GetString("ActionStatement", Culture); } }
        public static string BatchExtendNegativeLength { get { return ResourceManager.GetString("BatchExtendNegativeLength", Culture); } }
        public static string BottomCaption { get { return ResourceManager.GetString("BottomCaption", Culture); } }
        public static string BottomFlangeCaption { get { return ResourceManager.GetString("BottomFlangeCaption", Culture); } }
        public static string CamViewerApplicationCaption { get { return ResourceManager.GetString("CamViewerApplicationCaption", Culture); } }
        public static string ChopExtendDisplayLengthDisabledCaption { get { return ResourceManager.GetString("ChopExtendDisplayLengthDisabledCaption", Culture); } }
        public static string ChopExtendDisplayLengthDisabledTitleCaption { get { return ResourceManager.GetString("ChopExtendDisplayLengthDisabledTitleCaption", Culture); } }
        public static string CommandLineBatchResultsTitleCaption { get { return ResourceManager.GetString("CommandLineBatchResultsTitleCaption", Culture); } }
        public static string CopeErrorCornerCopesOnSameFaceIntersect { get { return ResourceManager.GetString("CopeErrorCornerCopesOnSameFaceIntersect", Culture); } }
        public static string CopeErrorEdgeIntersectsInnerprofile { get { return ResourceManager.GetString("CopeErrorEdgeIntersectsInnerprofile", Culture); } }
        public static string CopeErrorEdgeIntersectsOppositeCope { get { return ResourceManager.GetString("CopeErrorEdgeIntersectsOppositeCope", Culture); } }
        public static string CopeErrorEdgeOutsidePieceBounds { get { return ResourceManager.GetString("CopeErrorEdgeOutsidePieceBounds", Culture); } }
        public static string CopeErrorNone { get { return ResourceManager.GetString("CopeErrorNone", Culture); } }
        public static string CopeErrorRemovesInnerprofile { get { return ResourceManager.GetString("CopeErrorRemovesInnerprofile", Culture); } }
        public static string CopeErrorUnableToDetermineCopeOrigin { get { return ResourceManager.GetString("CopeErrorUnableToDetermineCopeOrigin", Culture); } }
        public static string CopeInvalidParametersCaption { get { return ResourceManager.GetString("CopeInvalidParametersCaption", Culture); } }
        public static string CopeInvalidSkewCutAngleHeaderCaption { get { return ResourceManager.GetString("CopeInvalidSkewCutAngleHeaderCaption", Culture); } }
        public static string CutsToScribesClashScribesCaption { get { return ResourceManager.GetString("CutsToScribesClashScribesCaption", Culture); } }
        public static string CutsToScribesResultsCaption { get { return ResourceManager.GetString("CutsToScribesResultsCaption", Culture); } }
        public static string DeleteToolUnGroupHolesCaption { get { return ResourceManager.GetString("DeleteToolUnGroupHolesCaption", Culture); } }
        public static string DeletedMatchingCriteria { get { return ResourceManager.GetString("DeletedMatchingCriteria", Culture); } }
        public static string EditHolesUnGroupHolesCaption { get { return ResourceManager.GetString("EditHolesUnGroupHolesCaption", Culture); } }
        public static string ErrorFaceHeightZero { get { return ResourceManager.GetString("ErrorFaceHeightZero", Culture); } }
        public static string ErrorLoadingCamFile { get { return ResourceManager.GetString("ErrorLoadingCamFile", Culture); } }
        public static string ErrorPieceDiameterZero { get { return ResourceManager.GetString("ErrorPieceDiameterZero", Culture); } }
        public static string ErrorPieceLengthZero { get { return ResourceManager.GetString("ErrorPieceLengthZero", Culture); } }
        public static string ErrorPieceThicknessZero { get { return ResourceManager.GetString("ErrorPieceThicknessZero", Culture); } }
        public static string FailedToProcess { get { return ResourceManager.GetString("FailedToProcess", Culture); } }
        public static string FeniceMachineParameterFileFilter { get { return ResourceManager.GetString("FeniceMachineParameterFileFilter", Culture); } }
        public static string FeniceMachineParameterFilePrompt { get { return ResourceManager.GetString("FeniceMachineParameterFilePrompt", Culture); } }
        public static string FileNotSupportedText { get { return ResourceManager.GetString("FileNotSupportedText", Culture); } }
        public static string FilterStatement { get { return ResourceManager.GetString("FilterStatement", Culture); } }
        public static string HolesPrompt { get { return ResourceManager.GetString("HolesPrompt", Culture); } }
        public static string HolesWarning { get { return ResourceManager.GetString("HolesWarning", Culture); } }
        public static string LoadCamFilter { get { return ResourceManager.GetString("LoadCamFilter", Culture); } }
        public static string LoadingCamFile { get { return ResourceManager.GetString("LoadingCamFile", Culture); } }
        public static string MaximumCaption { get { return ResourceManager.GetString("MaximumCaption", Culture); } }
        public static string MinimumCaption { get { return ResourceManager.GetString("MinimumCaption", Culture); } }
        public static string ModifiedMatchingCriteria { get { return ResourceManager.GetString("ModifiedMatchingCriteria", Culture); } }
        public static string NoFeaturesMatchingCriteriaCaption { get { return ResourceManager.GetString("NoFeaturesMatchingCriteriaCaption", Culture); } }
        public static string NoFilesToProcess { get { return ResourceManager.GetString("NoFilesToProcess", Culture); } }
        public static string NoneStatement { get { return ResourceManager.GetString("NoneStatement", Culture); } }
        public static string NotSavedFiniceCamFileCaption { get { return ResourceManager.GetString("NotSavedFiniceCamFileCaption", Culture); } }
        public static string OverallLength { get { return ResourceManager.GetString("OverallLength", Culture); } }
        public static string RemovingScribes { get { return ResourceManager.GetString("RemovingScribes", Culture); } }
        public static string RestrictedToViewingTooltipCaption { get { return ResourceManager.GetString("RestrictedToViewingTooltipCaption", Culture); } }
        public static string SaveChanges { get { return ResourceManager.GetString("SaveChanges", Culture); } }
        public static string SaveFilter { get { return ResourceManager.GetString("SaveFilter", Culture); } }
        public static string SavedCamFileCaption { get { return ResourceManager.GetString("SavedCamFileCaption", Culture); } }
        public static string StartedProcessing { get { return ResourceManager.GetString("StartedProcessing", Culture); } }
        public static string StruCNCApplicationCaption { get { return ResourceManager.GetString("StruCNCApplicationCaption", Culture); } }
        public static string StruCNCEvolutionApplicationCaption { get { return ResourceManager.GetString("StruCNCEvolutionApplicationCaption", Culture); } }
        public static string SuccessfullyProcessed { get { return ResourceManager.GetString("SuccessfullyProcessed", Culture); } }
        public static string TopCaption { get { return ResourceManager.GetString("TopCaption", Culture); } }
        public static string TopFlangeCaption { get { return ResourceManager.GetString("TopFlangeCaption", Culture); } }
        public static string UndoFailedCloseChopExtendTool { get { return ResourceManager.GetString("UndoFailedCloseChopExtendTool", Culture); } }
        public static string VShapeToMitreAngleLimitsCaption { get { return ResourceManager.GetString("VShapeToMitreAngleLimitsCaption", Culture); } }
        public static string VShapeToMitreAnglesPieceCaption { get { return ResourceManager.GetString("VShapeToMitreAnglesPieceCaption", Culture); } }
        public static string VShapeToMitreBotExtendCaption { get { return ResourceManager.GetString("VShapeToMitreBotExtendCaption", Culture); } }
        public static string VShapeToMitreChoseBotCaption { get { return ResourceManager.GetString("VShapeToMitreChoseBotCaption", Culture); } }
        public static string VShapeToMitreChoseBotNotPreferredCaption { get { return ResourceManager.GetString("VShapeToMitreChoseBotNotPreferredCaption", Culture); } }
        public static string VShapeToMitreChoseTopCaption { get { return ResourceManager.GetString("VShapeToMitreChoseTopCaption", Culture); } }
        public static string VShapeToMitreChoseTopNotPreferredCaption { get { return ResourceManager.GetString("VShapeToMitreChoseTopNotPreferredCaption", Culture); } }
        public static string VShapeToMitreFailShapeCaption { get { return ResourceManager.GetString("VShapeToMitreFailShapeCaption", Culture); } }
        public static string VShapeToMitreTopBotAnglesFailCaption { get { return ResourceManager.GetString("VShapeToMitreTopBotAnglesFailCaption", Culture); } }
        public static string VShapeToMitreTopExtendCaption { get { return ResourceManager.GetString("VShapeToMitreTopExtendCaption", Culture); } }
        public static string WarningCaption { get { return ResourceManager.GetString("WarningCaption", Culture); } }
        public static string WebFrontCaption { get { return ResourceManager.GetString("WebFrontCaption", Culture); } }
        public static string WebRearCaption { get { return ResourceManager.GetString("WebRearCaption", Culture); } }
        public static string WhereStatement { get { return ResourceManager.GetString("WhereStatement", Culture); } }
    }
}
