/*
 * Declares the COM entry point of the wrapper. It exposes three sub-APIs as properties, then
 * groups members for units, custom data, design history, reading, creating and updating
 * repositories, FSR and IFC files, iModel publishing, ProjectWise association, type metadata,
 * caches and a string-keyed command call. Models travel between these members as IIsmModel, and
 * repositories are named by path string or by an IIsmDesignHistoryRevision. Many read, update and
 * test members take the same trio of filter strings: DLL path, class name and initializer.
 * GetInterface hands back the wrapped Bentley.Structural.Ism.Api_7_0 interface.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    /// <summary>
    /// The Guid fixes this interface's COM identity, so COM clients bound to it stop matching if it
    /// changes.
    /// </summary>
    [Guid("6E4D47CE-2316-4D04-8457-6C6E3EB19BAE")]
    public interface IIsmApi
    {
        IIsmGeometryApi GeometryApi { get; }
        IIsmProjectWiseApi ProjectWiseApi { get; }
        IIsmPropertyComparisonApi PropertyComparisonApi { get; }
        /// <summary>
        /// ComVisible(false) hides this member from COM clients while .NET callers can still reach
        /// the wrapped Bentley interface.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmApi GetInterface();
        void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit);
        /// <summary>
        /// Mirrors SetApiUnits with out parameters in the same order: length, force, mass, angle,
        /// temperature.
        /// </summary>
        void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit);
        void SetUserUnits(IsmUserUnits userUnits);
        void SetApplicationName(String applicationName);
        /// <summary>
        /// Custom data is keyed by an application Guid plus a data id string; SetCustomData and
        /// GetCustomData then tie it to a repository path.
        /// </summary>
        IIsmCustomData NewCustomData(Guid applicationId, String dataId);
        void SetCustomData(String repositoryPath, IIsmCustomData customData);
        IIsmCustomData GetCustomData(String repositoryPath, Guid applicationId, String dataId);
        IList_IIsmCustomData_ GetCustomDataIds(String repositoryPath);
        /// <summary>
        /// The revisions returned here are the values the revision-taking members below accept.
        /// </summary>
        IList_IIsmDesignHistoryRevision_ GetDesignHistory(String ismRepositoryPath);
        void MergeDesignHistoryRevisions(IIsmDesignHistoryRevision startRevision, IIsmDesignHistoryRevision endRevision, String description);
        void RecoverDesignHistoryRevision(IIsmDesignHistoryRevision revision, String description);
        void UndoDesignHistoryRevisionsBackTo(IIsmDesignHistoryRevision revision);
        IIsmModel CreateModel();
        IIsmModel ReadRepository(String repositoryPath, String filterDllPath, String filterClassName, String filterInitializer);
        IIsmModel ReadRepositoryWithoutUi(String repositoryPath, String filterDllPath, String filterClassName, String filterInitializer);
        /// <summary>
        /// Only the path-based ReadRepositoryWithUi takes an applicationModelId; the revision-based
        /// overload does not.
        /// </summary>
        IIsmModel ReadRepositoryWithUi(String repositoryPath, String filterDllPath, String filterClassName, String filterInitializer, String applicationModelId);
        IIsmModel ReadRepository(IIsmDesignHistoryRevision revision, String filterDllPath, String filterClassName, String filterInitializer);
        IIsmModel ReadRepositoryWithoutUi(IIsmDesignHistoryRevision revision, String filterDllPath, String filterClassName, String filterInitializer);
        IIsmModel ReadRepositoryWithUi(IIsmDesignHistoryRevision revision, String filterDllPath, String filterClassName, String filterInitializer);
        void CreateRepository(String repositoryPath, IIsmModel model, String historyLogMessage);
        void CreateRepositoryWithoutUi(String repositoryPath, IIsmModel model, String historyLogMessage);
        /// <summary>
        /// CreateRepositoryWithUi returns a Boolean, while the plain and WithoutUi variants return
        /// void and take a history log message.
        /// </summary>
        Boolean CreateRepositoryWithUi(String repositoryPath, IIsmModel model, String applicationModelId);
        Boolean UpdateRepository(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer, String applicationModelId);
        Boolean UpdateRepositoryWithUi(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer, String applicationModelId);
        /// <summary>
        /// The WithoutUi update takes a change magnitude and history message in place of the
        /// applicationModelId the other update variants take.
        /// </summary>
        void UpdateRepositoryWithoutUi(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer, IsmChangeMagnitude magnitude, String historyLogMessage);
        /// <summary>
        /// Takes no filter strings, unlike the other update members.
        /// </summary>
        void LiteralUpdateRepository(String repositoryPath, IIsmModel appModel, IsmChangeMagnitude magnitude, String historyLogMessage);
        IIsmUpdateApplicationInfo UpdateApplication(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer, String applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithUi(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer, String applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithoutUi(String repositoryPath, IIsmModel appModel, String filterDllPath, String filterClassName, String filterInitializer);
        void CompareModels(IIsmModel baseModel, IIsmModel revisedModel, String caption);
        void DisplayModel(IIsmModel model, String caption);
        void DisplayRepository(String ismRepositoryPath, String caption);
        /// <summary>
        /// The only result comes through the out flag latestVersionChanged.
        /// </summary>
        void ShowRevisionHistory(String ismRepositoryPath, out Boolean latestVersionChanged);
        void CompareRepositories(String baseRepositoryPath, String revisedRepositoryPath, String caption);
        /// <summary>
        /// FSR members mirror the repository ones: read, write, display and compare, each keyed by
        /// file path.
        /// </summary>
        IIsmModel ReadFsr(String fsrPath);
        void WriteFsr(IIsmModel model, String fsrPath);
        void DisplayFsr(String fsrPath, String caption);
        void CompareFsrs(String baseFsrPath, String revisedFsrPath, String caption);
        void PublishDgnDbIModelWithUI(String ismRepositoryPath);
        void PublishDgnDbIModel(String ismRepositoryPath, String iModelPath, IList_string_ documentsToEmbed, Boolean publishToPersonalShare, Boolean publishToProjectShare);
        void PublishDgnIModelWithUI(String ismRepositoryPath);
        /// <summary>
        /// The password and expiry arguments apply to the DGN iModel variant only; expiry is
        /// nullable.
        /// </summary>
        void PublishDgnIModel(String ismRepositoryPath, String iModelPath, Boolean allowPrint, Boolean allowExport, String password, INullableDateTime expiry);
        void WriteIfc(IIsmModel model, String ifcPath);
        IIsmModel ImportIfc(String ifcPath, IList_string_ tableSectionStandards);
        IIsmModel ImportIfcWithUI(String ifcPath);
        void SetCurrentProjectWiseProject(String projectId);
        String GetAssociatedProjectWiseProject(String repositoryPath);
        void SetAssociatedProjectWiseProject(String repositoryPath, String projectId);
        IList_IsmObjectType_ GetAllTypes();
        IList_IIsmPropertyInfo_ GetPropertyInfoForType(IsmObjectType ismType);
        String GenerateShortId(String id);
        void BuildCaches();
        void ClearCaches();
        String ImplementationVersion();
        /// <summary>
        /// Parameters travel as an Object_Array and the result is a plain object, so callers must
        /// cast it.
        /// </summary>
        object Command(String command, Object_Array parameters);
        Boolean SupportsCommand(String command);
        /// <summary>
        /// Test_FilterModel and Test_CompareModels apply the same filter-string trio or compare an
        /// expected model with an actual one, returning an IIsmTestResult.
        /// </summary>
        void Test_FilterModel(IIsmModel model, String dllPath, String filterClassName, String filterInitializer);
        IIsmTestResult Test_CompareModels(String testName, IIsmModel expectedModel, IIsmModel actualModel);
    }
}
