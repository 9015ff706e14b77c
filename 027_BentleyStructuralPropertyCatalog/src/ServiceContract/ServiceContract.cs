namespace Bentley.Structural.PropertyCatalog.Client.ServiceContract {
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceContract.ISpcServerContract", SessionMode=System.ServiceModel.SessionMode.Required)]
    internal interface ISpcServerContract {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAntennaTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetAntennaTemplateNamesResponse")]
        string[] GetAntennaTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAntennaTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetAntennaTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSAntennaTemplate GetAntennaTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAntennaTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetAntennaTypeNamesResponse")]
        string[] GetAntennaTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAntennaType", ReplyAction="http://tempuri.org/ISpcServerContract/GetAntennaTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSAntennaType GetAntennaType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryAntenna", ReplyAction="http://tempuri.org/ISpcServerContract/QueryAntennaResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryAntenna(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GenerateServerPathStaad", ReplyAction="http://tempuri.org/ISpcServerContract/GenerateServerPathStaadResponse")]
        string GenerateServerPathStaad();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/UpdateStaadFileHolder", ReplyAction="http://tempuri.org/ISpcServerContract/UpdateStaadFileHolderResponse")]
        bool UpdateStaadFileHolder(string fileID, string ServerPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetStaadFiles", ReplyAction="http://tempuri.org/ISpcServerContract/GetStaadFilesResponse")]
        string[] GetStaadFiles(string fileID, string fileExt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportMasterNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportMasterNamesResponse")]
        string[] GetPipeSupportMasterNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportMaster", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportMasterResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportMaster GetPipeSupportMaster(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportTemplateNamesResponse")]
        string[] GetPipeSupportTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportTemplate GetPipeSupportTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportTypeNamesResponse")]
        string[] GetPipeSupportTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPipeSupportType", ReplyAction="http://tempuri.org/ISpcServerContract/GetPipeSupportTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportType GetPipeSupportType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryPipeSupport", ReplyAction="http://tempuri.org/ISpcServerContract/QueryPipeSupportResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryPipeSupport(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QuerySinglePipeSupport", ReplyAction="http://tempuri.org/ISpcServerContract/QuerySinglePipeSupportResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySinglePipeSupport(string strType, string strDesignation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetWarningCount", ReplyAction="http://tempuri.org/ISpcServerContract/GetWarningCountResponse")]
        int GetWarningCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetLastErrorAndWarningCodes", ReplyAction="http://tempuri.org/ISpcServerContract/GetLastErrorAndWarningCodesResponse")]
        string[] GetLastErrorAndWarningCodes();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetErrorMessageFromCode", ReplyAction="http://tempuri.org/ISpcServerContract/GetErrorMessageFromCodeResponse")]
        string GetErrorMessageFromCode(string errorCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckMasterTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckMasterTemplateNamesResponse")]
        string[] GetMetalDeckMasterTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckMasterTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckMasterTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckMasterTemplate GetMetalDeckMasterTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckTemplateNamesResponse")]
        string[] GetMetalDeckTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckTemplate GetMetalDeckTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckTypeNamesResponse")]
        string[] GetMetalDeckTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMetalDeckType", ReplyAction="http://tempuri.org/ISpcServerContract/GetMetalDeckTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckType GetMetalDeckType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryMetalDeck", ReplyAction="http://tempuri.org/ISpcServerContract/QueryMetalDeckResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMetalDeck(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QuerySingleMetalDeck", ReplyAction="http://tempuri.org/ISpcServerContract/QuerySingleMetalDeckResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleMetalDeck(string strType, string strDesignation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/FindMetalDeckTypesByMetalDeckName", ReplyAction="http://tempuri.org/ISpcServerContract/FindMetalDeckTypesByMetalDeckNameResponse")]
        string FindMetalDeckTypesByMetalDeckName(string strMetalDeckName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetThicknessFromGageForDeck", ReplyAction="http://tempuri.org/ISpcServerContract/GetThicknessFromGageForDeckResponse")]
        string GetThicknessFromGageForDeck(string strGage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistMasterTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistMasterTemplateNamesResponse")]
        string[] GetJoistMasterTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistMasterTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistMasterTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistMasterTemplate GetJoistMasterTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistTemplateNamesResponse")]
        string[] GetJoistTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetGirderTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetGirderTemplateNamesResponse")]
        string[] GetGirderTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistOrGirderTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistOrGirderTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistTemplate GetJoistOrGirderTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistTypeNamesResponse")]
        string[] GetJoistTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetGirderTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetGirderTypeNamesResponse")]
        string[] GetGirderTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistOrGirderType", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistOrGirderTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistType GetJoistOrGirderType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryJoistMaster", ReplyAction="http://tempuri.org/ISpcServerContract/QueryJoistMasterResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoistMaster(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryJoistDetails", ReplyAction="http://tempuri.org/ISpcServerContract/QueryJoistDetailsResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoistDetails(string strType, string strLoadSpec, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QuerySingleJoist", ReplyAction="http://tempuri.org/ISpcServerContract/QuerySingleJoistResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleJoist(string strType, string strDesignation, string strLoadSpec, string strSpan);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryJoist", ReplyAction="http://tempuri.org/ISpcServerContract/QueryJoistResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoist(string strType, string strSQL, string strOrderByClause);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistDetailTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistDetailTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistTemplate GetJoistDetailTemplate(string joistTemplateID, string detailID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetJoistDetailTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetJoistDetailTemplateNamesResponse")]
        string[] GetJoistDetailTemplateNames(string joistTemplateID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetFactorsFromJoistMapper", ReplyAction="http://tempuri.org/ISpcServerContract/GetFactorsFromJoistMapperResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult GetFactorsFromJoistMapper(string joistDepth, string strType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetShape", ReplyAction="http://tempuri.org/ISpcServerContract/GetShapeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSShape GetShape(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetSectionTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetSectionTemplateNamesResponse")]
        string[] GetSectionTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetSectionTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetSectionTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate GetSectionTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetSectionTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetSectionTypeNamesResponse")]
        string[] GetSectionTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetSectionType", ReplyAction="http://tempuri.org/ISpcServerContract/GetSectionTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionType GetSectionType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QuerySection", ReplyAction="http://tempuri.org/ISpcServerContract/QuerySectionResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySection(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QuerySingleSection", ReplyAction="http://tempuri.org/ISpcServerContract/QuerySingleSectionResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleSection(string strType, string strDesignation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryMaterial", ReplyAction="http://tempuri.org/ISpcServerContract/QueryMaterialResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMaterial(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/QueryMaterialDetails", ReplyAction="http://tempuri.org/ISpcServerContract/QueryMaterialDetailsResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMaterialDetails(string strType, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/ReleaseQuery", ReplyAction="http://tempuri.org/ISpcServerContract/ReleaseQueryResponse")]
        void ReleaseQuery(string queryID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetQueryData", ReplyAction="http://tempuri.org/ISpcServerContract/GetQueryDataResponse")]
        System.Data.DataTable GetQueryData(string queryID, int Index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetCodeBehindForSectionTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetCodeBehindForSectionTemplateResponse")]
        string[] GetCodeBehindForSectionTemplate(string strSectionTemplateName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/StartDownloadFile", ReplyAction="http://tempuri.org/ISpcServerContract/StartDownloadFileResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFileTransferInfo StartDownloadFile(string strFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/DownloadFileData", ReplyAction="http://tempuri.org/ISpcServerContract/DownloadFileDataResponse")]
        byte[] DownloadFileData(string strTranferID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/EndDownloadFile", ReplyAction="http://tempuri.org/ISpcServerContract/EndDownloadFileResponse")]
        void EndDownloadFile(string strTranferID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/StartUploadFile", ReplyAction="http://tempuri.org/ISpcServerContract/StartUploadFileResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFileTransferInfo StartUploadFile(string strFileName, long fileSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/UploadFileData", ReplyAction="http://tempuri.org/ISpcServerContract/UploadFileDataResponse")]
        void UploadFileData(string strTranferID, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/EndUploadFile", ReplyAction="http://tempuri.org/ISpcServerContract/EndUploadFileResponse")]
        void EndUploadFile(string strTranferID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/CheckFileMD5", ReplyAction="http://tempuri.org/ISpcServerContract/CheckFileMD5Response")]
        bool CheckFileMD5(string strFileName, string scClientFileHash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAvailableUnitSystems", ReplyAction="http://tempuri.org/ISpcServerContract/GetAvailableUnitSystemsResponse")]
        string[] GetAvailableUnitSystems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetUnitSystem", ReplyAction="http://tempuri.org/ISpcServerContract/GetUnitSystemResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSUnitSystem GetUnitSystem(string strID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/SaveSectionTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/SaveSectionTemplateResponse")]
        string SaveSectionTemplate(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate scsSectionTemplate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/UpdateSCSTemplates", ReplyAction="http://tempuri.org/ISpcServerContract/UpdateSCSTemplatesResponse")]
        bool UpdateSCSTemplates(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate scsSectionTemplate, bool isNewTemplate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/FindSectionTypesBySectionName", ReplyAction="http://tempuri.org/ISpcServerContract/FindSectionTypesBySectionNameResponse")]
        string FindSectionTypesBySectionName(string strSectionName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/FindTypesBySectionNameNQueryString", ReplyAction="http://tempuri.org/ISpcServerContract/FindTypesBySectionNameNQueryStringResponse")]
        string FindTypesBySectionNameNQueryString(string strSectionName, string strQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/FindMaterialTypesByMaterialName", ReplyAction="http://tempuri.org/ISpcServerContract/FindMaterialTypesByMaterialNameResponse")]
        string FindMaterialTypesByMaterialName(string strMaterialName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetHelpPath", ReplyAction="http://tempuri.org/ISpcServerContract/GetHelpPathResponse")]
        string GetHelpPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/SaveNewSectionType", ReplyAction="http://tempuri.org/ISpcServerContract/SaveNewSectionTypeResponse")]
        bool SaveNewSectionType(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionType scsSectionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetErrorCount", ReplyAction="http://tempuri.org/ISpcServerContract/GetErrorCountResponse")]
        int GetErrorCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/Initialize", ReplyAction="http://tempuri.org/ISpcServerContract/InitializeResponse")]
        bool Initialize(string strDataVersion, string strCulture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/InitializeWithFilter", ReplyAction="http://tempuri.org/ISpcServerContract/InitializeWithFilterResponse")]
        bool InitializeWithFilter(string strDataVersion, string strCulture, Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/AddFilter", ReplyAction="http://tempuri.org/ISpcServerContract/AddFilterResponse")]
        int AddFilter(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetFilter", ReplyAction="http://tempuri.org/ISpcServerContract/GetFilterResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter GetFilter(string filterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/UpdateFilter", ReplyAction="http://tempuri.org/ISpcServerContract/UpdateFilterResponse")]
        int UpdateFilter(string filterName, Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/RemoveFilter", ReplyAction="http://tempuri.org/ISpcServerContract/RemoveFilterResponse")]
        int RemoveFilter(string filterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/SetActiveFilter", ReplyAction="http://tempuri.org/ISpcServerContract/SetActiveFilterResponse")]
        int SetActiveFilter(string filterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetActiveFilter", ReplyAction="http://tempuri.org/ISpcServerContract/GetActiveFilterResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter GetActiveFilter(string filterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/RemoveActiveFilter", ReplyAction="http://tempuri.org/ISpcServerContract/RemoveActiveFilterResponse")]
        int RemoveActiveFilter();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetCurrentCulture", ReplyAction="http://tempuri.org/ISpcServerContract/GetCurrentCultureResponse")]
        string GetCurrentCulture();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetDataVersion", ReplyAction="http://tempuri.org/ISpcServerContract/GetDataVersionResponse")]
        string GetDataVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/IAmAlive", ReplyAction="http://tempuri.org/ISpcServerContract/IAmAliveResponse")]
        void IAmAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetLocalConventionNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetLocalConventionNamesResponse")]
        string[] GetLocalConventionNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetLocalConvention", ReplyAction="http://tempuri.org/ISpcServerContract/GetLocalConventionResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSLocalConvention GetLocalConvention(string strID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetLocalConventionDefinitions", ReplyAction="http://tempuri.org/ISpcServerContract/GetLocalConventionDefinitionsResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSLocalConventionDefinitions GetLocalConventionDefinitions(string strID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetTablePropertyTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetTablePropertyTypeNamesResponse")]
        string[] GetTablePropertyTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetTablePropertyType", ReplyAction="http://tempuri.org/ISpcServerContract/GetTablePropertyTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSTablePropertyType GetTablePropertyType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetAvailableValueOfTablePropertyType", ReplyAction="http://tempuri.org/ISpcServerContract/GetAvailableValueOfTablePropertyTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSTablePropertyCollection GetAvailableValueOfTablePropertyType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetPatentsOfTablePropertyType", ReplyAction="http://tempuri.org/ISpcServerContract/GetPatentsOfTablePropertyTypeResponse")]
        string[] GetPatentsOfTablePropertyType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialTemplateNamesResponse")]
        string[] GetMaterialTemplateNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialTemplate GetMaterialTemplate(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialDetailTemplateNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialDetailTemplateNamesResponse")]
        string[] GetMaterialDetailTemplateNames(string materialTemplateID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialDetailTemplate", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialDetailTemplateResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialTemplate GetMaterialDetailTemplate(string materialTemplateID, string detailID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetDetailMaterialTableNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetDetailMaterialTableNamesResponse")]
        string GetDetailMaterialTableNames(string typeName, string strPropName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialTypeVariablePropertyNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialTypeVariablePropertyNamesResponse")]
        string[] GetMaterialTypeVariablePropertyNames(string typeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialTypeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialTypeNamesResponse")]
        string[] GetMaterialTypeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetMaterialType", ReplyAction="http://tempuri.org/ISpcServerContract/GetMaterialTypeResponse")]
        Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialType GetMaterialType(string strName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/GetShapeNames", ReplyAction="http://tempuri.org/ISpcServerContract/GetShapeNamesResponse")]
        string[] GetShapeNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/IsCustomCatalog", ReplyAction="http://tempuri.org/ISpcServerContract/IsCustomCatalogResponse")]
        bool IsCustomCatalog(string catalogVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISpcServerContract/UpdateDBusingDataTable", ReplyAction="http://tempuri.org/ISpcServerContract/UpdateDBusingDataTableResponse")]
        string UpdateDBusingDataTable(string strVersion, string strConnectionName, System.Data.DataTable deltaTable);
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SCSPropertyType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.Server" +
        "Data")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    internal enum SCSPropertyType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCUnknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCDouble = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCString = 2,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SCSSectionCategory", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.Server" +
        "Data")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    internal enum SCSSectionCategory : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SolidSection = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpenThinWalledSection = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ClosedThinWalled = 2,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SCSUnitType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.Server" +
        "Data")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    internal enum SCSUnitType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCBasic = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCCompound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SCAlias = 2,
    }
}
