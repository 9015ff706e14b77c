// The WCF contract between the ISM engine server (020, IsmEngineIpcService) and its applications (017, IsmIpcApplicationSide):
// one operation for each of the server's requests, as the server implements them.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IpcServiceContract
{
    [ServiceContract]
    public interface IIsmIpcServiceContract
    {
        [OperationContract]
        void Exit(int serviceRequestId);

        [OperationContract]
        void StillAliveAndKicking(int serviceRequestId);

        [OperationContract]
        string GetDesignHistory(int serviceRequestId, string ismRepositoryPath, out int[] majorRevisions, out int[] minorRevisions, out string[] authors, out string[] descriptions);

        [OperationContract]
        string MergeDesignHistoryRevisions(int serviceRequestId, string ismRepositoryPath, int startMajorVersion, int startMinorVersion, int endMajorVersion, int endMinorVersion, string description);

        [OperationContract]
        string RecoverDesignHistoryRevision(int serviceRequestId, string ismRepositoryPath, int majorVersion, int minorVersion, string description);

        [OperationContract]
        string UndoDesignHistoryRevisionsBackTo(int serviceRequestId, string ismRepositoryPath, int majorVersion, int minorVersion);

        [OperationContract]
        string SetCustomData(int serviceRequestId, string repositoryPath, Guid applicationId, string applicationName, string dataId, string dataName, Dictionary<string, string> data);

        [OperationContract]
        string GetCustomData(int serviceRequestId, string repositoryPath, Guid applicationId, out string applicationName, string dataId, out string dataName, out Dictionary<string, string> data);

        [OperationContract]
        string GetCustomDataIds(int serviceRequestId, string repositoryPath, out Guid[] applicationId, out string[] applicationName, out string[] dataId, out string[] dataName);

        [OperationContract]
        string CompareTxrs(int serviceRequestId, string baseTxrPath, string revisedTxrPath, string caption);

        [OperationContract]
        string CreateRepositoryWithUi(int serviceRequestId, string dgnRepositoryPath, string sourceTxrPath, string applicationModelId, out bool operationCompleted);

        [OperationContract]
        string CreateRepositoryWithoutUi(int serviceRequestId, string dgnRepositoryPath, string sourceTxrPath, string historyLogMessage);

        [OperationContract]
        string ReadFilteredRepositoryWithoutUi(int serviceRequestId, string dgnRepositoryPath, int majorVersion, int minorVersion, string filterDllPath, string filterClassName, string filterInitializer, out string targetFilteredTxrPath);

        [OperationContract]
        string ReadFilteredRepositoryWithUi(int serviceRequestId, string dgnRepositoryPath, int majorVersion, int minorVersion, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId, out string targetFilteredTxrPath);

        [OperationContract]
        string SetUiUnits(int serviceRequestId, IsmUserUnits userUnits);

        [OperationContract]
        string UpdateRepositoryWithUi(int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string appTxrPath, string applicationModelId, out bool operationCompleted);

        [OperationContract]
        string UpdateRepositoryWithoutUi(int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string appTxrPath, bool majorChange, string historyLogMessage);

        [OperationContract]
        string LiteralUpdateRepository(int serviceRequestId, string dgnRepositoryPath, string appTxrPath, bool majorChange, string historyLogMessage);

        [OperationContract]
        string UpdateApplicationWithUi(int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string appTxrPath, string applicationModelId, out string updatedAppTxrPath, out string addedObjectsTxrPath, out string deletedObjectsTxrPath, out string modifiedObjectsTxrPath);

        [OperationContract]
        string UpdateApplicationWithoutUi(int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string appTxrPath, out string updatedAppTxrPath, out string addedObjectsTxrPath, out string deletedObjectsTxrPath, out string modifiedObjectsTxrPath);

        [OperationContract]
        string FsrToTxr(int serviceRequestId, string fsrPath, string txrPath);

        [OperationContract]
        string TxrToFsr(int serviceRequestId, string txrPath, string fsrPath);

        [OperationContract]
        string DgnToTxr(int serviceRequestId, string dgnPath, string txrPath);

        [OperationContract]
        string TxrToDgn(int serviceRequestId, string txrPath, string dgnPath, string historyLog);

        [OperationContract]
        string DgnToFsr(int serviceRequestId, string dgnPath, string fsrPath);

        [OperationContract]
        string FsrToDgn(int serviceRequestId, string fsrPath, string dgnPath, string historyLog);

        [OperationContract]
        string DisplayTxr(int serviceRequestId, string txrPath, string caption);

        [OperationContract]
        string DisplayDgn(int serviceRequestId, string dgnPath, string caption);

        [OperationContract]
        string ShowRevisionHistory(int serviceRequestId, string dgnPath, out bool latestVersionChanged);

        [OperationContract]
        string WriteIfc(int serviceRequestId, string txrOrDgnPath, bool isDgn, string ifcPath);

        [OperationContract]
        string WriteIModel(int serviceRequestId, string iModelPath, string txrOrDgnPath, bool isDgn, bool allowPrinting, bool allowExport, string password, DateTime? expiry);

        [OperationContract]
        string WriteDgnDbIModel(int serviceRequestId, string iModelPath, string txrOrDgnPath, bool isDgn, IList<string> documentsToEmbed);

        [OperationContract]
        string WriteIModelWithUI(int serviceRequestId, string txrOrDgnPath, bool isDgn);

        [OperationContract]
        string ImportIfc(int serviceRequestId, string ifcPath, IList<string> tableSectionStandards, out string txrPath);

        [OperationContract]
        string ImportIfcWithUI(int serviceRequestId, string ifcPath, out string txrPath);

        [OperationContract]
        bool PwIsIntegrationAvailable(int serviceRequestId);

        [OperationContract]
        bool PwOpenRepositoryDialog(int serviceRequestId, out string localFilePath, out string documentTitle, ref bool readOnly);

        [OperationContract]
        bool PwSaveRepositoryDialog(int serviceRequestId, string fileName, ref string localFilePath);

        [OperationContract]
        bool PwIsProjectWiseDocument(int serviceRequestId, string localFilePath, out bool isOpen, out bool isOutToMe);

        [OperationContract]
        bool PwGetDocumentProperties(int serviceRequestId, string localFilePath, out string documentTitle, out string documentMoniker);

        [OperationContract]
        bool PwGetAllOpenDocuments(int serviceRequestId, out string[] localFilePaths);

        [OperationContract]
        bool PwOpenDocument(int serviceRequestId, ref string localFilePath, bool readOnly);

        [OperationContract]
        bool PwCloseDocument(int serviceRequestId, string localFilePath, bool freeDocument);
    }
}
