/*
 * Gives the client a typed proxy for the catalogue server's operations by deriving from WCF's
 * ClientBase, which builds an ISpcServerContract channel either from application configuration or
 * from a binding and address supplied in code. Each method hands its arguments unchanged to
 * base.Channel and returns the reply as received, with no validation, caching, retry or
 * translation in between. The class declares no fields, so nothing that links one call to another
 * is kept here: query identifiers, transfer identifiers, filter names, and the data version and
 * culture passed to Initialize. Failures surface as the exceptions WCF raises on the channel, and
 * once an instance is faulted it must be aborted and replaced rather than reused.
 */
namespace Bentley.Structural.PropertyCatalog.Client.ServiceContract
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Proxy of the catalogue server's ISpcServerContract: every call goes through the channel.
    /// </summary>
    internal partial class SpcServerContractClient : ClientBase<ISpcServerContract>, ISpcServerContract
    {
        /// <summary>
        /// Uses the client endpoint configured for ISpcServerContract. If configuration holds no
        /// such endpoint, or several that match the contract, ClientBase cannot choose one and
        /// fails.
        /// </summary>
        public SpcServerContractClient()
        {
        }

        /// <summary>
        /// Selects the client endpoint element with this name, so one configuration file can
        /// describe several servers or bindings for the same contract.
        /// </summary>
        public SpcServerContractClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Takes binding and address from code and needs no endpoint entry in configuration, so the
        /// server address can be decided at run time.
        /// </summary>
        public SpcServerContractClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The first access to base.Channel on an instance that was not opened explicitly creates
        /// and opens the channel. That first call therefore pays the connection cost and is where
        /// address or binding errors first appear.
        /// </summary>
        public string[] GetAntennaTemplateNames()
        {
            return base.Channel.GetAntennaTemplateNames();
        }

        /// <summary>
        /// A null or unknown strName is sent as is; whatever the service does with it comes back
        /// either as the reply or as an exception thrown by the channel.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSAntennaTemplate GetAntennaTemplate(string strName)
        {
            return base.Channel.GetAntennaTemplate(strName);
        }

        public string[] GetAntennaTypeNames()
        {
            return base.Channel.GetAntennaTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSAntennaType GetAntennaType(string strName)
        {
            return base.Channel.GetAntennaType(strName);
        }

        /// <summary>
        /// The select list, condition and sort order are free text that the proxy never parses.
        /// Malformed text therefore fails only on the server, and that failure reaches the caller
        /// as a channel exception rather than a local argument error.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryAntenna(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryAntenna(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        /// <summary>
        /// The string this returns is not fed anywhere by the proxy; a caller that wants it used,
        /// for instance as the ServerPath of UpdateStaadFileHolder, must pass it along itself.
        /// </summary>
        public string GenerateServerPathStaad()
        {
            return base.Channel.GenerateServerPathStaad();
        }

        public bool UpdateStaadFileHolder(string fileID, string ServerPath)
        {
            return base.Channel.UpdateStaadFileHolder(fileID, ServerPath);
        }

        /// <summary>
        /// fileID and fileExt are forwarded unchanged, so any normalisation of the extension, such
        /// as a leading dot or letter case, has to happen before the call.
        /// </summary>
        public string[] GetStaadFiles(string fileID, string fileExt)
        {
            return base.Channel.GetStaadFiles(fileID, fileExt);
        }

        public string[] GetPipeSupportMasterNames()
        {
            return base.Channel.GetPipeSupportMasterNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportMaster GetPipeSupportMaster(string strName)
        {
            return base.Channel.GetPipeSupportMaster(strName);
        }

        public string[] GetPipeSupportTemplateNames()
        {
            return base.Channel.GetPipeSupportTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportTemplate GetPipeSupportTemplate(string strName)
        {
            return base.Channel.GetPipeSupportTemplate(strName);
        }

        public string[] GetPipeSupportTypeNames()
        {
            return base.Channel.GetPipeSupportTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSPipeSupportType GetPipeSupportType(string strName)
        {
            return base.Channel.GetPipeSupportType(strName);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryPipeSupport(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryPipeSupport(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        /// <summary>
        /// Takes only a type and a designation, unlike the five-argument QueryPipeSupport; both
        /// return SCSQueryResult, so callers read either reply the same way.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySinglePipeSupport(string strType, string strDesignation)
        {
            return base.Channel.QuerySinglePipeSupport(strType, strDesignation);
        }

        /// <summary>
        /// The three diagnostic calls are separate round trips, and nothing here makes the warning
        /// count, the code list and the message lookup one consistent snapshot.
        /// </summary>
        public int GetWarningCount()
        {
            return base.Channel.GetWarningCount();
        }

        public string[] GetLastErrorAndWarningCodes()
        {
            return base.Channel.GetLastErrorAndWarningCodes();
        }

        /// <summary>
        /// Each code costs one remote call; turning a whole array from GetLastErrorAndWarningCodes
        /// into messages means one round trip per element.
        /// </summary>
        public string GetErrorMessageFromCode(string errorCode)
        {
            return base.Channel.GetErrorMessageFromCode(errorCode);
        }

        public string[] GetMetalDeckMasterTemplateNames()
        {
            return base.Channel.GetMetalDeckMasterTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckMasterTemplate GetMetalDeckMasterTemplate(string strName)
        {
            return base.Channel.GetMetalDeckMasterTemplate(strName);
        }

        public string[] GetMetalDeckTemplateNames()
        {
            return base.Channel.GetMetalDeckTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckTemplate GetMetalDeckTemplate(string strName)
        {
            return base.Channel.GetMetalDeckTemplate(strName);
        }

        public string[] GetMetalDeckTypeNames()
        {
            return base.Channel.GetMetalDeckTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckType GetMetalDeckType(string strName)
        {
            return base.Channel.GetMetalDeckType(strName);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMetalDeck(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryMetalDeck(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleMetalDeck(string strType, string strDesignation)
        {
            return base.Channel.QuerySingleMetalDeck(strType, strDesignation);
        }

        public string FindMetalDeckTypesByMetalDeckName(string strMetalDeckName)
        {
            return base.Channel.FindMetalDeckTypesByMetalDeckName(strMetalDeckName);
        }

        /// <summary>
        /// Both the gage and the thickness travel as strings, so units and number format are
        /// entirely the service's concern; the proxy performs no conversion.
        /// </summary>
        public string GetThicknessFromGageForDeck(string strGage)
        {
            return base.Channel.GetThicknessFromGageForDeck(strGage);
        }

        public string[] GetJoistMasterTemplateNames()
        {
            return base.Channel.GetJoistMasterTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistMasterTemplate GetJoistMasterTemplate(string strName)
        {
            return base.Channel.GetJoistMasterTemplate(strName);
        }

        public string[] GetJoistTemplateNames()
        {
            return base.Channel.GetJoistTemplateNames();
        }

        public string[] GetGirderTemplateNames()
        {
            return base.Channel.GetGirderTemplateNames();
        }

        /// <summary>
        /// A single fetch serves both joist and girder templates and returns CMSSJoistTemplate,
        /// whichever of the two name lists the name was taken from.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistTemplate GetJoistOrGirderTemplate(string strName)
        {
            return base.Channel.GetJoistOrGirderTemplate(strName);
        }

        public string[] GetJoistTypeNames()
        {
            return base.Channel.GetJoistTypeNames();
        }

        public string[] GetGirderTypeNames()
        {
            return base.Channel.GetGirderTypeNames();
        }

        /// <summary>
        /// As with templates, one call returns CMSSJoistType for names from either
        /// GetJoistTypeNames or GetGirderTypeNames.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistType GetJoistOrGirderType(string strName)
        {
            return base.Channel.GetJoistOrGirderType(strName);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoistMaster(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryJoistMaster(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        /// <summary>
        /// All seven arguments are forwarded positionally, and six are strings. Swapping
        /// strLoadSpec and propID at a call site would therefore compile and only misbehave on the
        /// server.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoistDetails(string strType, string strLoadSpec, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryJoistDetails(strType, strLoadSpec, propID, strFields, strCondition, strSortOrder, bDistributed);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleJoist(string strType, string strDesignation, string strLoadSpec, string strSpan)
        {
            return base.Channel.QuerySingleJoist(strType, strDesignation, strLoadSpec, strSpan);
        }

        /// <summary>
        /// strSQL and strOrderByClause are sent verbatim; this method is the only query here that
        /// takes a statement instead of the select list, condition and sort order pieces.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryJoist(string strType, string strSQL, string strOrderByClause)
        {
            return base.Channel.QueryJoist(strType, strSQL, strOrderByClause);
        }

        /// <summary>
        /// The result type is the same CMSSJoistTemplate that GetJoistOrGirderTemplate returns,
        /// identified here by a template ID plus a detail ID.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSJoistTemplate GetJoistDetailTemplate(string joistTemplateID, string detailID)
        {
            return base.Channel.GetJoistDetailTemplate(joistTemplateID, detailID);
        }

        public string[] GetJoistDetailTemplateNames(string joistTemplateID)
        {
            return base.Channel.GetJoistDetailTemplateNames(joistTemplateID);
        }

        /// <summary>
        /// joistDepth is a string, so no numeric range is checked before sending.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult GetFactorsFromJoistMapper(string joistDepth, string strType)
        {
            return base.Channel.GetFactorsFromJoistMapper(joistDepth, strType);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSShape GetShape(string strName)
        {
            return base.Channel.GetShape(strName);
        }

        public string[] GetSectionTemplateNames()
        {
            return base.Channel.GetSectionTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate GetSectionTemplate(string strName)
        {
            return base.Channel.GetSectionTemplate(strName);
        }

        public string[] GetSectionTypeNames()
        {
            return base.Channel.GetSectionTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionType GetSectionType(string strName)
        {
            return base.Channel.GetSectionType(strName);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySection(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QuerySection(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QuerySingleSection(string strType, string strDesignation)
        {
            return base.Channel.QuerySingleSection(strType, strDesignation);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMaterial(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryMaterial(strType, strSelectList, strCondition, strSortOrder, bDistributed);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSQueryResult QueryMaterialDetails(string strType, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            return base.Channel.QueryMaterialDetails(strType, propID, strFields, strCondition, strSortOrder, bDistributed);
        }

        /// <summary>
        /// Nothing in this class calls it or remembers query IDs. The caller that received an ID is
        /// the only place that can release it, and a call never made leaves the release undone.
        /// </summary>
        public void ReleaseQuery(string queryID)
        {
            base.Channel.ReleaseQuery(queryID);
        }

        /// <summary>
        /// Index is an int that goes out unchecked; a negative or too-large value is detected, if
        /// at all, on the server and reported through the channel.
        /// </summary>
        public System.Data.DataTable GetQueryData(string queryID, int Index)
        {
            return base.Channel.GetQueryData(queryID, Index);
        }

        public string[] GetCodeBehindForSectionTemplate(string strSectionTemplateName)
        {
            return base.Channel.GetCodeBehindForSectionTemplate(strSectionTemplateName);
        }

        /// <summary>
        /// The download calls share only a transfer ID string, and the proxy holds no transfer
        /// state. Calling DownloadFileData repeatedly and then EndDownloadFile with the right ID is
        /// up to the caller, as is ending a transfer after an exception.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFileTransferInfo StartDownloadFile(string strFileName)
        {
            return base.Channel.StartDownloadFile(strFileName);
        }

        /// <summary>
        /// Each call returns one byte array in one message, so the binding's maximum received
        /// message size bounds how large a single reply may be.
        /// </summary>
        public byte[] DownloadFileData(string strTranferID)
        {
            return base.Channel.DownloadFileData(strTranferID);
        }

        public void EndDownloadFile(string strTranferID)
        {
            base.Channel.EndDownloadFile(strTranferID);
        }

        /// <summary>
        /// fileSize is a long and is sent before any data. The proxy does not compare it with the
        /// bytes later passed to UploadFileData.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFileTransferInfo StartUploadFile(string strFileName, long fileSize)
        {
            return base.Channel.StartUploadFile(strFileName, fileSize);
        }

        /// <summary>
        /// Each chunk travels in its own request; the binding's message size limits apply per call,
        /// not to the whole file.
        /// </summary>
        public void UploadFileData(string strTranferID, byte[] data)
        {
            base.Channel.UploadFileData(strTranferID, data);
        }

        public void EndUploadFile(string strTranferID)
        {
            base.Channel.EndUploadFile(strTranferID);
        }

        /// <summary>
        /// The hash string is computed by the caller; the proxy neither calculates nor verifies it,
        /// and only returns the bool reply.
        /// </summary>
        public bool CheckFileMD5(string strFileName, string scClientFileHash)
        {
            return base.Channel.CheckFileMD5(strFileName, scClientFileHash);
        }

        public string[] GetAvailableUnitSystems()
        {
            return base.Channel.GetAvailableUnitSystems();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSUnitSystem GetUnitSystem(string strID)
        {
            return base.Channel.GetUnitSystem(strID);
        }

        public string SaveSectionTemplate(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate scsSectionTemplate)
        {
            return base.Channel.SaveSectionTemplate(scsSectionTemplate);
        }

        /// <summary>
        /// isNewTemplate is passed through unchanged; the proxy does not check whether a template
        /// with that name already exists.
        /// </summary>
        public bool UpdateSCSTemplates(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionTemplate scsSectionTemplate, bool isNewTemplate)
        {
            return base.Channel.UpdateSCSTemplates(scsSectionTemplate, isNewTemplate);
        }

        public string FindSectionTypesBySectionName(string strSectionName)
        {
            return base.Channel.FindSectionTypesBySectionName(strSectionName);
        }

        /// <summary>
        /// Returns one string, not an array, like the other Find methods here, so any list inside
        /// it must be split by the caller.
        /// </summary>
        public string FindTypesBySectionNameNQueryString(string strSectionName, string strQuery)
        {
            return base.Channel.FindTypesBySectionNameNQueryString(strSectionName, strQuery);
        }

        public string FindMaterialTypesByMaterialName(string strMaterialName)
        {
            return base.Channel.FindMaterialTypesByMaterialName(strMaterialName);
        }

        public string GetHelpPath()
        {
            return base.Channel.GetHelpPath();
        }

        public bool SaveNewSectionType(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSSectionType scsSectionType)
        {
            return base.Channel.SaveNewSectionType(scsSectionType);
        }

        public int GetErrorCount()
        {
            return base.Channel.GetErrorCount();
        }

        /// <summary>
        /// The bool reply is only passed back. A caller that ignores it cannot tell whether the
        /// service accepted the data version and culture that later calls rely on.
        /// </summary>
        public bool Initialize(string strDataVersion, string strCulture)
        {
            return base.Channel.Initialize(strDataVersion, strCulture);
        }

        /// <summary>
        /// Same as Initialize, but the filter object is serialized into the request, so the service
        /// receives its own copy and later edits to the local object do not reach it.
        /// </summary>
        public bool InitializeWithFilter(string strDataVersion, string strCulture, Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter)
        {
            return base.Channel.InitializeWithFilter(strDataVersion, strCulture, filter);
        }

        /// <summary>
        /// The int replies of the filter calls carry whatever status the service defines; no
        /// meaning is assigned to the numbers in this class.
        /// </summary>
        public int AddFilter(Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter)
        {
            return base.Channel.AddFilter(filter);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter GetFilter(string filterName)
        {
            return base.Channel.GetFilter(filterName);
        }

        public int UpdateFilter(string filterName, Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter filter)
        {
            return base.Channel.UpdateFilter(filterName, filter);
        }

        public int RemoveFilter(string filterName)
        {
            return base.Channel.RemoveFilter(filterName);
        }

        public int SetActiveFilter(string filterName)
        {
            return base.Channel.SetActiveFilter(filterName);
        }

        /// <summary>
        /// Unlike RemoveActiveFilter, this takes a filter name; the name is forwarded unchanged.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSFilter GetActiveFilter(string filterName)
        {
            return base.Channel.GetActiveFilter(filterName);
        }

        public int RemoveActiveFilter()
        {
            return base.Channel.RemoveActiveFilter();
        }

        /// <summary>
        /// Reports the culture as the service holds it, not a value remembered by the proxy, so it
        /// reflects the latest Initialize that the server accepted.
        /// </summary>
        public string GetCurrentCulture()
        {
            return base.Channel.GetCurrentCulture();
        }

        public string GetDataVersion()
        {
            return base.Channel.GetDataVersion();
        }

        /// <summary>
        /// Returns nothing: a normal return only shows that the round trip completed, while a
        /// broken or faulted channel shows up as an exception.
        /// </summary>
        public void IAmAlive()
        {
            base.Channel.IAmAlive();
        }

        public string[] GetLocalConventionNames()
        {
            return base.Channel.GetLocalConventionNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSLocalConvention GetLocalConvention(string strID)
        {
            return base.Channel.GetLocalConvention(strID);
        }

        /// <summary>
        /// Uses the same strID as GetLocalConvention but returns a separate
        /// SCSLocalConventionDefinitions object, fetched in its own round trip.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSLocalConventionDefinitions GetLocalConventionDefinitions(string strID)
        {
            return base.Channel.GetLocalConventionDefinitions(strID);
        }

        public string[] GetTablePropertyTypeNames()
        {
            return base.Channel.GetTablePropertyTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSTablePropertyType GetTablePropertyType(string strName)
        {
            return base.Channel.GetTablePropertyType(strName);
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSTablePropertyCollection GetAvailableValueOfTablePropertyType(string strName)
        {
            return base.Channel.GetAvailableValueOfTablePropertyType(strName);
        }

        /// <summary>
        /// Forwards the name as it stands and returns the string array the service sends back.
        /// </summary>
        public string[] GetPatentsOfTablePropertyType(string strName)
        {
            return base.Channel.GetPatentsOfTablePropertyType(strName);
        }

        public string[] GetMaterialTemplateNames()
        {
            return base.Channel.GetMaterialTemplateNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialTemplate GetMaterialTemplate(string strName)
        {
            return base.Channel.GetMaterialTemplate(strName);
        }

        public string[] GetMaterialDetailTemplateNames(string materialTemplateID)
        {
            return base.Channel.GetMaterialDetailTemplateNames(materialTemplateID);
        }

        /// <summary>
        /// Both IDs are strings, as in GetMaterialDetailTemplateNames, which takes the same
        /// materialTemplateID.
        /// </summary>
        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialTemplate GetMaterialDetailTemplate(string materialTemplateID, string detailID)
        {
            return base.Channel.GetMaterialDetailTemplate(materialTemplateID, detailID);
        }

        /// <summary>
        /// Returns a single string for a type and property name pair, leaving any splitting of the
        /// reply to the caller.
        /// </summary>
        public string GetDetailMaterialTableNames(string typeName, string strPropName)
        {
            return base.Channel.GetDetailMaterialTableNames(typeName, strPropName);
        }

        public string[] GetMaterialTypeVariablePropertyNames(string typeName)
        {
            return base.Channel.GetMaterialTypeVariablePropertyNames(typeName);
        }

        public string[] GetMaterialTypeNames()
        {
            return base.Channel.GetMaterialTypeNames();
        }

        public Bentley.Structural.PropertyCatalog.Client.ServiceContract.SCSMaterialType GetMaterialType(string strName)
        {
            return base.Channel.GetMaterialType(strName);
        }

        public string[] GetShapeNames()
        {
            return base.Channel.GetShapeNames();
        }

        /// <summary>
        /// catalogVersion is sent as text and the answer comes from the server; the proxy applies
        /// no version comparison of its own.
        /// </summary>
        public bool IsCustomCatalog(string catalogVersion)
        {
            return base.Channel.IsCustomCatalog(catalogVersion);
        }

        /// <summary>
        /// The whole DataTable is serialized into one request, so its size is bounded by the
        /// binding's message limits. The reply string is returned without any interpretation.
        /// </summary>
        public string UpdateDBusingDataTable(string strVersion, string strConnectionName, System.Data.DataTable deltaTable)
        {
            return base.Channel.UpdateDBusingDataTable(strVersion, strConnectionName, deltaTable);
        }
    }
}
