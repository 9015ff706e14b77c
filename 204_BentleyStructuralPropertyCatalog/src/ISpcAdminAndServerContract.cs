/*
 * Defines the WCF contracts a client uses to reach the property catalog server. ISpcAdminContract
 * covers client registration and lists catalog versions, with the cultures available for each.
 * ISpcServerContract takes a data version and culture through Initialize, optionally with an
 * SCSFilter. It then offers name lists and single lookups for each catalog area (local
 * conventions, table properties, materials, sections, metal decks, joists, antennas, pipe
 * supports). It also covers queries returning SCSQueryResult, file transfer in chunks, error
 * reporting, template saving and a DataTable import. Both contracts require sessions, so all calls
 * made through one client proxy share a single session.
 */
using System;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Delegate shape for handing over one log message string; the logger returns nothing.
    /// </summary>
    public delegate void DBManagerLogMessage(string msg);

    public interface ISpcAdminCallback
    {
        // We expose the messages that we have logged via this operation
        [OperationContract]
        void ServerLogMessages(string msg);
    }

    /// <summary>
    /// SessionMode.Required makes WCF refuse bindings that cannot carry a session, so registration
    /// and later calls from one proxy belong to the same session.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface ISpcAdminContract
    {
        /// <summary>
        /// RegisterClient and UnRegisterClient take no arguments, so any notion of which client is
        /// meant has to come from the session itself.
        /// </summary>
        [OperationContract]
        void RegisterClient();

        [OperationContract]
        void UnRegisterClient();

        [OperationContract]
        string GetServerVersion();

        [OperationContract]
        string GetServerName();

        [OperationContract]
        string[] GetAllAvailableCatalogVersions();

        /// <summary>
        /// Takes a catalog version string of the kind GetAllAvailableCatalogVersions lists, so
        /// cultures are listed per version rather than globally.
        /// </summary>
        [OperationContract]
        string[] GetAllAvailableCultures(string strCatalogVersion);

    }

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface ISpcServerContract
    {
        //General Infomation
        [OperationContract]
        bool Initialize(string strDataVersion, string strCulture);

        /// <summary>
        /// WCF cannot publish two operations under one name, so this overload goes on the wire as
        /// InitializeWithFilter while C# callers still call Initialize.
        /// </summary>
        [OperationContract(Name = "InitializeWithFilter")]
        bool Initialize(string strDataVersion, string strCulture, SCSFilter filter);

        /// <summary>
        /// Filter operations identify filters by their name string and report with int results,
        /// except AddFilter, which takes the whole SCSFilter.
        /// </summary>
        [OperationContract]
        int AddFilter (SCSFilter filter);

        [OperationContract]
        SCSFilter GetFilter (string filterName);

        [OperationContract]
        int UpdateFilter(string filterName, SCSFilter filter);

        [OperationContract]
        int RemoveFilter(string filterName);

        [OperationContract]
        int SetActiveFilter(string filterName);

        /// <summary>
        /// Unlike RemoveActiveFilter, this getter still takes a filter name.
        /// </summary>
        [OperationContract]
        SCSFilter GetActiveFilter(string filterName);

        [OperationContract]
        int RemoveActiveFilter();

        [OperationContract]
        string GetCurrentCulture();

        [OperationContract]
        string GetDataVersion();

        [OperationContract]
        void IAmAlive();

        //Local Convention
        [OperationContract]
        string[] GetLocalConventionNames();

        [OperationContract]
        SCSLocalConvention GetLocalConvention(string strID);

        [OperationContract]
        SCSLocalConventionDefinitions GetLocalConventionDefinitions(string strID);

        //TableProperty
        [OperationContract]
        string[] GetTablePropertyTypeNames();

        [OperationContract]
        SCSTablePropertyType GetTablePropertyType(string strName);

        [OperationContract]
        SCSTablePropertyCollection GetAvailableValueOfTablePropertyType(string strName);

        [OperationContract]
        string[] GetPatentsOfTablePropertyType(string strName);

        //Material Template
        [OperationContract]
        string[] GetMaterialTemplateNames();

        [OperationContract]
        SCSMaterialTemplate GetMaterialTemplate(string strName);

        [OperationContract]
        string[] GetMaterialDetailTemplateNames(string materialTemplateID);

        [OperationContract]
        SCSMaterialTemplate GetMaterialDetailTemplate(string materialTemplateID, string detailID);


        //Material Type
        [OperationContract]
        string GetDetailMaterialTableNames(string typeName, string strPropName);

        [OperationContract]
        string[] GetMaterialTypeVariablePropertyNames(string typeName);

        [OperationContract]
        string[] GetMaterialTypeNames();

        [OperationContract]
        SCSMaterialType GetMaterialType(string strName);

        //Section
        [OperationContract]
        string[] GetShapeNames();

        [OperationContract]
        SCSShape GetShape(string strName);

        [OperationContract]
        string[] GetSectionTemplateNames();

        [OperationContract]
        SCSSectionTemplate GetSectionTemplate(string strName);

        [OperationContract]
        string[] GetSectionTypeNames();

        [OperationContract]
        SCSSectionType GetSectionType(string strName);

        /// <summary>
        /// The query operations take a select list, a condition and a sort order as separate
        /// strings, the same three pieces SCSQueryInput's Add*QueryString methods combine into SQL,
        /// plus a type name and a bDistributed flag.
        /// </summary>
        [OperationContract]
        SCSQueryResult QuerySection(string strType, string strSelectList,string strCondition, string strSortOrder,bool bDistributed);

        [OperationContract]
        SCSQueryResult QuerySingleSection(string strType, string strDesignation);


        //Material
        [OperationContract]
        SCSQueryResult QueryMaterial(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);


        //Material Details
        [OperationContract]
        SCSQueryResult QueryMaterialDetails(string strType,string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed);


        /// <summary>
        /// Results are addressed later by a query ID string; GetQueryData returns a whole DataTable
        /// for the given Index, which WCF serializes in full on each call.
        /// </summary>
        [OperationContract]
        void ReleaseQuery(string queryID);

        [OperationContract]
        System.Data.DataTable GetQueryData(string queryID, int Index);

        // File Download/Upload
        [OperationContract]
        string[] GetCodeBehindForSectionTemplate(string strSectionTemplateName);

        /// <summary>
        /// The download operations share a transfer ID string: StartDownloadFile takes a file name
        /// and returns SCSFileTransferInfo, while DownloadFileData and EndDownloadFile take only
        /// the ID.
        /// </summary>
        [OperationContract]
        SCSFileTransferInfo StartDownloadFile(string strFileName);

        [OperationContract]
        byte[] DownloadFileData (string strTranferID);

        [OperationContract]
        void EndDownloadFile(string strTranferID);

        /// <summary>
        /// Upload mirrors download, but the start call also takes the total size as a long, so
        /// sizes above int's limit of about 2 GB still fit.
        /// </summary>
        [OperationContract]
        SCSFileTransferInfo StartUploadFile(string strFileName, long fileSize);

        [OperationContract]
        void UploadFileData (string strTranferID, byte[] data);

        [OperationContract]
        void EndUploadFile(string strTranferID);

        /// <summary>
        /// The client sends its own hash string for the named file, and only a bool comes back; no
        /// server-side hash is returned.
        /// </summary>
        [OperationContract]
        bool CheckFileMD5(string strFileName, string scClientFileHash);

        // For Unit Editor
        [OperationContract]
        string[] GetAvailableUnitSystems();

        [OperationContract]
        SCSUnitSystem GetUnitSystem(string strID);

        // For Saving Templates
        [OperationContract]
        string SaveSectionTemplate(SCSSectionTemplate scsSectionTemplate);

        [OperationContract]
        bool UpdateSCSTemplates(SCSSectionTemplate scsSectionTemplate, bool isNewTemplate);

        [OperationContract]
        string FindTypesBySectionNameNQueryString (string strSectionName, string strQuery);

        [OperationContract]
        string FindSectionTypesBySectionName (string strSectionName);

        [OperationContract]
        string FindMaterialTypesByMaterialName(string strMaterialName);

        [OperationContract]
        string GetHelpPath ();

        [OperationContract]
        bool SaveNewSectionType(SCSSectionType scsSectionType);

        /// <summary>
        /// Error reporting is split into separate calls: counts of errors and warnings, a list of
        /// their codes, and a lookup from one code string to its message text.
        /// </summary>
        [OperationContract]
        int GetErrorCount();

        [OperationContract]
        int GetWarningCount();

        [OperationContract]
        string[] GetLastErrorAndWarningCodes();

        [OperationContract]
        string GetErrorMessageFromCode(string errorCode);
        
        // MetalDeck APIs
        [OperationContract]
        string[] GetMetalDeckMasterTemplateNames();

        [OperationContract]
        CMSSMetalDeckMasterTemplate GetMetalDeckMasterTemplate(string strName);

        [OperationContract]
        string[] GetMetalDeckTemplateNames();

        [OperationContract]
        CMSSMetalDeckTemplate GetMetalDeckTemplate(string strName);

        [OperationContract]
        string[] GetMetalDeckTypeNames();

        [OperationContract]
        CMSSMetalDeckType GetMetalDeckType(string strName);

        [OperationContract]
        SCSQueryResult QueryMetalDeck(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);

        [OperationContract]
        SCSQueryResult QuerySingleMetalDeck(string strType, string strDesignation);

        [OperationContract]
        string FindMetalDeckTypesByMetalDeckName(string strMetalDeckName);

        [OperationContract]
        string GetThicknessFromGageForDeck(string strGage);

        //Joist APIs

        [OperationContract]
        string[] GetJoistMasterTemplateNames();

        [OperationContract]
        CMSSJoistMasterTemplate GetJoistMasterTemplate(string strName);

        [OperationContract]
        string[] GetJoistTemplateNames();


        [OperationContract]
        string[] GetGirderTemplateNames();

        /// <summary>
        /// Joist and girder names share this single lookup and its CMSSJoistTemplate result;
        /// GetJoistOrGirderType does the same for types.
        /// </summary>
        [OperationContract]
        CMSSJoistTemplate GetJoistOrGirderTemplate(string strName);

        [OperationContract]
        string[] GetJoistTypeNames();

        [OperationContract]
        string[] GetGirderTypeNames();

        [OperationContract]
        CMSSJoistType GetJoistOrGirderType(string strName);

        [OperationContract]
        SCSQueryResult QueryJoistMaster(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);

        [OperationContract]
        SCSQueryResult QueryJoistDetails(string strType, string strLoadSpec, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed);

        /// <summary>
        /// Single-joist lookup needs a load spec and a span besides type and designation, unlike
        /// QuerySingleSection.
        /// </summary>
        [OperationContract]
        SCSQueryResult QuerySingleJoist(string strType, string strDesignation, string strLoadSpec, string strSpan);

        /// <summary>
        /// Unlike the other queries, this one takes an SQL string and an order-by clause directly
        /// instead of a select list and condition.
        /// </summary>
        [OperationContract]
        SCSQueryResult QueryJoist(string strType, string strSQL, string strOrderByClause);

        [OperationContract]
        CMSSJoistTemplate GetJoistDetailTemplate(string joistTemplateID, string detailID);

        [OperationContract]
        string[] GetJoistDetailTemplateNames(string joistTemplateID);

        [OperationContract]
        SCSQueryResult GetFactorsFromJoistMapper(string joistDepth, string strType);

        [OperationContract]
        string[] GetAntennaTemplateNames();

        [OperationContract]
        CMSSAntennaTemplate GetAntennaTemplate(string strName);

        [OperationContract]
        string[] GetAntennaTypeNames();

        [OperationContract]
        CMSSAntennaType GetAntennaType(string strName);

        [OperationContract]
        SCSQueryResult QueryAntenna(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);

        [OperationContract]
        string GenerateServerPathStaad();

        [OperationContract]
        bool UpdateStaadFileHolder(string fileID, string ServerPath);

        [OperationContract]
        string[] GetStaadFiles(string fileID, string fileExt);

        [OperationContract]
        string[] GetPipeSupportMasterNames();

        [OperationContract]
        CMSSPipeSupportMaster GetPipeSupportMaster(string strName);

        [OperationContract]
        string[] GetPipeSupportTemplateNames();

        [OperationContract]
        CMSSPipeSupportTemplate GetPipeSupportTemplate(string strName);

        [OperationContract]
        string[] GetPipeSupportTypeNames();

        [OperationContract]
        CMSSPipeSupportType GetPipeSupportType(string strName);

        [OperationContract]
        SCSQueryResult QueryPipeSupport(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);

        [OperationContract]
        SCSQueryResult QuerySinglePipeSupport(string strType, string strDesignation);

        [OperationContract]
        bool IsCustomCatalog(string catalogVersion);

        //Import API
        [OperationContract]
        string UpdateDBusingDataTable(string strVersion, string strConnectionName, System.Data.DataTable deltaTable);
    }
}
