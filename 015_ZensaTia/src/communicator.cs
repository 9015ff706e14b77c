/*
 * Declares the COM-facing wrapper interfaces for two library types, an aluminum material and the
 * top-level API object. Each interface's Guid attribute sets its COM interface ID. These IDs are
 * the same values listed in the TypeCasting GUID table, so a client can pass them to
 * TypeCasting.Is and TypeCasting.As. Members that return other library objects use the matching
 * wrapper interfaces, such as IIsmModel and IIsmCustomData, so client code stays within the
 * wrapper layer. Each interface also declares a GetInterface method that COM cannot see, which
 * hands back the underlying Bentley.Structural.Ism.Api_5_0 object to managed code.
 */
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// The base list spells out the whole chain of material and object interfaces this wrapper
    /// stands for. Calling Type.GetInterface by name on an implementing type therefore finds each
    /// of those names as well. The GUID is table slot 9.
    /// </summary>
    [System.Runtime.InteropServices.Guid("19910275-4DC5-4C17-A215-C5304A47B577")]
    public interface IIsmAluminum: IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The new modifier hides the inherited GetInterface members of the base wrapper
        /// interfaces, so this one returns the more specific aluminum library interface.
        /// ComVisible(false) keeps it off the COM interface, so only managed code can call it.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmAluminum GetInterface();
    }

    /// <summary>
    /// Wraps the library's entry-point API. IIsmApi has no base wrapper interfaces, so its
    /// GetInterface below needs no new modifier. The GUID is table slot 34.
    /// </summary>
    [System.Runtime.InteropServices.Guid("38E7A367-6B53-4D5D-8E19-92C179682EEE")]
    public interface IIsmApi
    {
        IIsmGeometryApi GeometryApi {
get; }
IIsmProjectWiseApi ProjectWiseApi {
get; }
/// <summary>
/// Managed code can use this to reach the underlying library API object. COM clients do not see it
/// and must use the wrapper members that follow.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmApi GetInterface();
/// <summary>
/// SetApiUnits and GetApiUnits work as a pair: the getter returns the five unit kinds through out
/// parameters, in the same order the setter takes them.
/// </summary>
void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit);
void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit);
void SetUserUnits(IsmUserUnits userUnits);
void SetApplicationName(string applicationName);
IIsmCustomData NewCustomData(System.Guid applicationId, string dataId);
void SetCustomData(string repositoryPath, IIsmCustomData customData);
IIsmCustomData GetCustomData(string repositoryPath, System.Guid applicationId, string dataId);
IList_IIsmCustomData_ GetCustomDataIds(string repositoryPath);
IList_IIsmDesignHistoryRevision_ GetDesignHistory(string ismRepositoryPath);
void MergeDesignHistoryRevisions(IIsmDesignHistoryRevision startRevision, IIsmDesignHistoryRevision endRevision, string description);
void RecoverDesignHistoryRevision(IIsmDesignHistoryRevision revision, string description);
void UndoDesignHistoryRevisionsBackTo(IIsmDesignHistoryRevision revision);
IIsmModel CreateModel();
/// <summary>
/// Three repository-reading overloads take a path, while the ones further down take a
/// design-history revision. All of them share the same three filter arguments.
/// </summary>
IIsmModel ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
IIsmModel ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
IIsmModel ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
IIsmModel ReadRepository(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
IIsmModel ReadRepositoryWithoutUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
IIsmModel ReadRepositoryWithUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
void CreateRepository(string repositoryPath, IIsmModel model, string historyLogMessage);
void CreateRepositoryWithoutUi(string repositoryPath, IIsmModel model, string historyLogMessage);
bool CreateRepositoryWithUi(string repositoryPath, IIsmModel model, string applicationModelId);
bool UpdateRepository(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
bool UpdateRepositoryWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
void UpdateRepositoryWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, IsmChangeMagnitude magnitude, string historyLogMessage);
void LiteralUpdateRepository(string repositoryPath, IIsmModel appModel, IsmChangeMagnitude magnitude, string historyLogMessage);
IIsmUpdateApplicationInfo UpdateApplication(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
IIsmUpdateApplicationInfo UpdateApplicationWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
IIsmUpdateApplicationInfo UpdateApplicationWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer);
void CompareModels(IIsmModel baseModel, IIsmModel revisedModel, string caption);
void DisplayModel(IIsmModel model, string caption);
void DisplayRepository(string ismRepositoryPath, string caption);
void ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged);
void CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption);
IIsmModel ReadFsr(string fsrPath);
void WriteFsr(IIsmModel model, string fsrPath);
void DisplayFsr(string fsrPath, string caption);
void CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption);
void WriteIModelWithUI(string ismRepositoryPath);
/// <summary>
/// Types from the WellaNor namespace stand in for a nullable value and for lists, because those
/// cannot be passed through this COM interface directly.
/// </summary>
void WriteIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, WellaNor.INullableDateTime expiry);
void WriteDgnDbIModel(string ismRepositoryPath, string iModelPath, WellaNor.IList_string_ documentsToEmbed);
void WriteIfc(IIsmModel model, string ifcPath);
IIsmModel ImportIfc(string ifcPath, WellaNor.IList_string_ tableSectionStandards);
IIsmModel ImportIfcWithUI(string ifcPath);
IList_IsmObjectType_ GetAllTypes();
IList_IIsmPropertyInfo_ GetPropertyInfoForType(IsmObjectType ismType);
string GenerateShortId(string id);
void BuildCaches();
void ClearCaches();
string ImplementationVersion();
/// <summary>
/// Command takes its arguments as a WellaNor.Object_Array. SupportsCommand lets a caller check
/// whether a command name is accepted before calling it.
/// </summary>
object Command(string command, WellaNor.Object_Array parameters);
bool SupportsCommand(string command);
void Test_FilterModel(IIsmModel model, string dllPath, string filterClassName, string filterInitializer);
IIsmTestResult Test_CompareModels(string testName, IIsmModel expectedModel, IIsmModel actualModel);
    }
}
