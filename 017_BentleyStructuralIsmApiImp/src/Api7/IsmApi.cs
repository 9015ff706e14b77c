using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmApi : Api_7_0.IIsmApi
    {
        Api_7_0.IIsmGeometryApi Api_7_0.IIsmApi.GeometryApi
        {
            get { return (Api_7_0.IIsmGeometryApi)((Api_5_0.IIsmApi)this).GeometryApi; }
        }
        Api_7_0.IIsmProjectWiseApi Api_7_0.IIsmApi.ProjectWiseApi
        {
            get { return (Api_7_0.IIsmProjectWiseApi)((Api_5_0.IIsmApi)this).ProjectWiseApi; }
        }
        Api_7_0.IIsmPropertyComparisonApi Api_7_0.IIsmApi.PropertyComparisonApi
        {
            get { throw new NotSupportedException("ISM 7.0: IIsmApi.PropertyComparisonApi is not implemented"); }
        }
        void Api_7_0.IIsmApi.SetApiUnits(Api_7_0.IsmLengthUnit lengthUnit, Api_7_0.IsmForceUnit forceUnit, Api_7_0.IsmMassUnit massUnit, Api_7_0.IsmAngleUnit angleUnit, Api_7_0.IsmTemperatureUnit temperatureUnit) { ((Api_5_0.IIsmApi)this).SetApiUnits((Api_5_0.IsmLengthUnit)lengthUnit, (Api_5_0.IsmForceUnit)forceUnit, (Api_5_0.IsmMassUnit)massUnit, (Api_5_0.IsmAngleUnit)angleUnit, (Api_5_0.IsmTemperatureUnit)temperatureUnit); }
        void Api_7_0.IIsmApi.GetApiUnits(out Api_7_0.IsmLengthUnit lengthUnit, out Api_7_0.IsmForceUnit forceUnit, out Api_7_0.IsmMassUnit massUnit, out Api_7_0.IsmAngleUnit angleUnit, out Api_7_0.IsmTemperatureUnit temperatureUnit) { Api_5_0.IsmLengthUnit t_lengthUnit; Api_5_0.IsmForceUnit t_forceUnit; Api_5_0.IsmMassUnit t_massUnit; Api_5_0.IsmAngleUnit t_angleUnit; Api_5_0.IsmTemperatureUnit t_temperatureUnit; ((Api_5_0.IIsmApi)this).GetApiUnits(out t_lengthUnit, out t_forceUnit, out t_massUnit, out t_angleUnit, out t_temperatureUnit); lengthUnit = (Api_7_0.IsmLengthUnit)t_lengthUnit; forceUnit = (Api_7_0.IsmForceUnit)t_forceUnit; massUnit = (Api_7_0.IsmMassUnit)t_massUnit; angleUnit = (Api_7_0.IsmAngleUnit)t_angleUnit; temperatureUnit = (Api_7_0.IsmTemperatureUnit)t_temperatureUnit; }
        void Api_7_0.IIsmApi.SetUserUnits(Api_7_0.IsmUserUnits userUnits) { ((Api_5_0.IIsmApi)this).SetUserUnits((Api_5_0.IsmUserUnits)userUnits); }
        void Api_7_0.IIsmApi.SetApplicationName(string applicationName) { ((Api_5_0.IIsmApi)this).SetApplicationName(applicationName); }
        Api_7_0.IIsmCustomData Api_7_0.IIsmApi.NewCustomData(Guid applicationId, string dataId) { var r = ((Api_5_0.IIsmApi)this).NewCustomData(applicationId, dataId); return (Api_7_0.IIsmCustomData)r; }
        void Api_7_0.IIsmApi.SetCustomData(string repositoryPath, Api_7_0.IIsmCustomData customData) { ((Api_5_0.IIsmApi)this).SetCustomData(repositoryPath, (Api_5_0.IIsmCustomData)customData); }
        Api_7_0.IIsmCustomData Api_7_0.IIsmApi.GetCustomData(string repositoryPath, Guid applicationId, string dataId) { var r = ((Api_5_0.IIsmApi)this).GetCustomData(repositoryPath, applicationId, dataId); return (Api_7_0.IIsmCustomData)r; }
        IList<Api_7_0.IIsmCustomData> Api_7_0.IIsmApi.GetCustomDataIds(string repositoryPath) { var r = ((Api_5_0.IIsmApi)this).GetCustomDataIds(repositoryPath); return r == null ? null : (IList<Api_7_0.IIsmCustomData>)r.Cast<Api_7_0.IIsmCustomData>().ToList(); }
        IList<Api_7_0.IIsmDesignHistoryRevision> Api_7_0.IIsmApi.GetDesignHistory(string ismRepositoryPath) { var r = ((Api_5_0.IIsmApi)this).GetDesignHistory(ismRepositoryPath); return r == null ? null : (IList<Api_7_0.IIsmDesignHistoryRevision>)r.Cast<Api_7_0.IIsmDesignHistoryRevision>().ToList(); }
        void Api_7_0.IIsmApi.MergeDesignHistoryRevisions(Api_7_0.IIsmDesignHistoryRevision startRevision, Api_7_0.IIsmDesignHistoryRevision endRevision, string description) { ((Api_5_0.IIsmApi)this).MergeDesignHistoryRevisions((Api_5_0.IIsmDesignHistoryRevision)startRevision, (Api_5_0.IIsmDesignHistoryRevision)endRevision, description); }
        void Api_7_0.IIsmApi.RecoverDesignHistoryRevision(Api_7_0.IIsmDesignHistoryRevision revision, string description) { ((Api_5_0.IIsmApi)this).RecoverDesignHistoryRevision((Api_5_0.IIsmDesignHistoryRevision)revision, description); }
        void Api_7_0.IIsmApi.UndoDesignHistoryRevisionsBackTo(Api_7_0.IIsmDesignHistoryRevision revision) { ((Api_5_0.IIsmApi)this).UndoDesignHistoryRevisionsBackTo((Api_5_0.IIsmDesignHistoryRevision)revision); }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.CreateModel() { var r = ((Api_5_0.IIsmApi)this).CreateModel(); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepository(Api_7_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).ReadRepository((Api_5_0.IIsmDesignHistoryRevision)revision, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepositoryWithoutUi(Api_7_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).ReadRepositoryWithoutUi((Api_5_0.IIsmDesignHistoryRevision)revision, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadRepositoryWithUi(Api_7_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).ReadRepositoryWithUi((Api_5_0.IIsmDesignHistoryRevision)revision, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmModel)r; }
        void Api_7_0.IIsmApi.CreateRepository(string repositoryPath, Api_7_0.IIsmModel model, string historyLogMessage) { ((Api_5_0.IIsmApi)this).CreateRepository(repositoryPath, (Api_5_0.IIsmModel)model, historyLogMessage); }
        void Api_7_0.IIsmApi.CreateRepositoryWithoutUi(string repositoryPath, Api_7_0.IIsmModel model, string historyLogMessage) { ((Api_5_0.IIsmApi)this).CreateRepositoryWithoutUi(repositoryPath, (Api_5_0.IIsmModel)model, historyLogMessage); }
        bool Api_7_0.IIsmApi.CreateRepositoryWithUi(string repositoryPath, Api_7_0.IIsmModel model, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).CreateRepositoryWithUi(repositoryPath, (Api_5_0.IIsmModel)model, applicationModelId); return r; }
        bool Api_7_0.IIsmApi.UpdateRepository(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).UpdateRepository(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer, applicationModelId); return r; }
        bool Api_7_0.IIsmApi.UpdateRepositoryWithUi(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).UpdateRepositoryWithUi(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer, applicationModelId); return r; }
        void Api_7_0.IIsmApi.UpdateRepositoryWithoutUi(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, Api_7_0.IsmChangeMagnitude magnitude, string historyLogMessage) { ((Api_5_0.IIsmApi)this).UpdateRepositoryWithoutUi(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer, (Api_5_0.IsmChangeMagnitude)magnitude, historyLogMessage); }
        void Api_7_0.IIsmApi.LiteralUpdateRepository(string repositoryPath, Api_7_0.IIsmModel appModel, Api_7_0.IsmChangeMagnitude magnitude, string historyLogMessage) { ((Api_5_0.IIsmApi)this).LiteralUpdateRepository(repositoryPath, (Api_5_0.IIsmModel)appModel, (Api_5_0.IsmChangeMagnitude)magnitude, historyLogMessage); }
        Api_7_0.IIsmUpdateApplicationInfo Api_7_0.IIsmApi.UpdateApplication(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).UpdateApplication(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer, applicationModelId); return (Api_7_0.IIsmUpdateApplicationInfo)r; }
        Api_7_0.IIsmUpdateApplicationInfo Api_7_0.IIsmApi.UpdateApplicationWithUi(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) { var r = ((Api_5_0.IIsmApi)this).UpdateApplicationWithUi(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer, applicationModelId); return (Api_7_0.IIsmUpdateApplicationInfo)r; }
        Api_7_0.IIsmUpdateApplicationInfo Api_7_0.IIsmApi.UpdateApplicationWithoutUi(string repositoryPath, Api_7_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer) { var r = ((Api_5_0.IIsmApi)this).UpdateApplicationWithoutUi(repositoryPath, (Api_5_0.IIsmModel)appModel, filterDllPath, filterClassName, filterInitializer); return (Api_7_0.IIsmUpdateApplicationInfo)r; }
        void Api_7_0.IIsmApi.CompareModels(Api_7_0.IIsmModel baseModel, Api_7_0.IIsmModel revisedModel, string caption) { ((Api_5_0.IIsmApi)this).CompareModels((Api_5_0.IIsmModel)baseModel, (Api_5_0.IIsmModel)revisedModel, caption); }
        void Api_7_0.IIsmApi.DisplayModel(Api_7_0.IIsmModel model, string caption) { ((Api_5_0.IIsmApi)this).DisplayModel((Api_5_0.IIsmModel)model, caption); }
        void Api_7_0.IIsmApi.DisplayRepository(string ismRepositoryPath, string caption) { ((Api_5_0.IIsmApi)this).DisplayRepository(ismRepositoryPath, caption); }
        void Api_7_0.IIsmApi.ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged) { ((Api_5_0.IIsmApi)this).ShowRevisionHistory(ismRepositoryPath, out latestVersionChanged); }
        void Api_7_0.IIsmApi.CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption) { ((Api_5_0.IIsmApi)this).CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption); }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ReadFsr(string fsrPath) { var r = ((Api_5_0.IIsmApi)this).ReadFsr(fsrPath); return (Api_7_0.IIsmModel)r; }
        void Api_7_0.IIsmApi.WriteFsr(Api_7_0.IIsmModel model, string fsrPath) { ((Api_5_0.IIsmApi)this).WriteFsr((Api_5_0.IIsmModel)model, fsrPath); }
        void Api_7_0.IIsmApi.DisplayFsr(string fsrPath, string caption) { ((Api_5_0.IIsmApi)this).DisplayFsr(fsrPath, caption); }
        void Api_7_0.IIsmApi.CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption) { ((Api_5_0.IIsmApi)this).CompareFsrs(baseFsrPath, revisedFsrPath, caption); }
        void Api_7_0.IIsmApi.PublishDgnDbIModelWithUI(string ismRepositoryPath) { throw new NotSupportedException("ISM 7.0: IIsmApi.PublishDgnDbIModelWithUI is not implemented"); }
        void Api_7_0.IIsmApi.PublishDgnDbIModel(string ismRepositoryPath, string iModelPath, IList<string> documentsToEmbed, bool publishToPersonalShare, bool publishToProjectShare) { throw new NotSupportedException("ISM 7.0: IIsmApi.PublishDgnDbIModel is not implemented"); }
        void Api_7_0.IIsmApi.PublishDgnIModelWithUI(string ismRepositoryPath) { throw new NotSupportedException("ISM 7.0: IIsmApi.PublishDgnIModelWithUI is not implemented"); }
        void Api_7_0.IIsmApi.PublishDgnIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, DateTime? expiry) { throw new NotSupportedException("ISM 7.0: IIsmApi.PublishDgnIModel is not implemented"); }
        void Api_7_0.IIsmApi.WriteIfc(Api_7_0.IIsmModel model, string ifcPath) { ((Api_5_0.IIsmApi)this).WriteIfc((Api_5_0.IIsmModel)model, ifcPath); }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ImportIfc(string ifcPath, IList<string> tableSectionStandards) { var r = ((Api_5_0.IIsmApi)this).ImportIfc(ifcPath, tableSectionStandards); return (Api_7_0.IIsmModel)r; }
        Api_7_0.IIsmModel Api_7_0.IIsmApi.ImportIfcWithUI(string ifcPath) { var r = ((Api_5_0.IIsmApi)this).ImportIfcWithUI(ifcPath); return (Api_7_0.IIsmModel)r; }
        void Api_7_0.IIsmApi.SetCurrentProjectWiseProject(string projectId) { throw new NotSupportedException("ISM 7.0: IIsmApi.SetCurrentProjectWiseProject is not implemented"); }
        string Api_7_0.IIsmApi.GetAssociatedProjectWiseProject(string repositoryPath) { throw new NotSupportedException("ISM 7.0: IIsmApi.GetAssociatedProjectWiseProject is not implemented"); }
        void Api_7_0.IIsmApi.SetAssociatedProjectWiseProject(string repositoryPath, string projectId) { throw new NotSupportedException("ISM 7.0: IIsmApi.SetAssociatedProjectWiseProject is not implemented"); }
        IList<Api_7_0.IsmObjectType> Api_7_0.IIsmApi.GetAllTypes() { var r = ((Api_5_0.IIsmApi)this).GetAllTypes(); return r == null ? null : (IList<Api_7_0.IsmObjectType>)r.Select(x => (Api_7_0.IsmObjectType)x).ToList(); }
        IList<Api_7_0.IIsmPropertyInfo> Api_7_0.IIsmApi.GetPropertyInfoForType(Api_7_0.IsmObjectType ismType) { var r = ((Api_5_0.IIsmApi)this).GetPropertyInfoForType((Api_5_0.IsmObjectType)ismType); return r == null ? null : (IList<Api_7_0.IIsmPropertyInfo>)r.Cast<Api_7_0.IIsmPropertyInfo>().ToList(); }
        string Api_7_0.IIsmApi.GenerateShortId(string id) { var r = ((Api_5_0.IIsmApi)this).GenerateShortId(id); return r; }
        void Api_7_0.IIsmApi.BuildCaches() { ((Api_5_0.IIsmApi)this).BuildCaches(); }
        void Api_7_0.IIsmApi.ClearCaches() { ((Api_5_0.IIsmApi)this).ClearCaches(); }
        string Api_7_0.IIsmApi.ImplementationVersion() { var r = ((Api_5_0.IIsmApi)this).ImplementationVersion(); return r; }
        object Api_7_0.IIsmApi.Command(string command, object[] parameters) { var r = ((Api_5_0.IIsmApi)this).Command(command, parameters); return r; }
        bool Api_7_0.IIsmApi.SupportsCommand(string command) { var r = ((Api_5_0.IIsmApi)this).SupportsCommand(command); return r; }
        void Api_7_0.IIsmApi.Test_FilterModel(Api_7_0.IIsmModel model, string dllPath, string filterClassName, string filterInitializer) { ((Api_5_0.IIsmApi)this).Test_FilterModel((Api_5_0.IIsmModel)model, dllPath, filterClassName, filterInitializer); }
        Api_7_0.IIsmTestResult Api_7_0.IIsmApi.Test_CompareModels(string testName, Api_7_0.IIsmModel expectedModel, Api_7_0.IIsmModel actualModel) { var r = ((Api_5_0.IIsmApi)this).Test_CompareModels(testName, (Api_5_0.IIsmModel)expectedModel, (Api_5_0.IIsmModel)actualModel); return (Api_7_0.IIsmTestResult)r; }
    }
}
