/*
 * Serves one client session of a property catalog over WCF. Initialize asks SCDBManagerSingleton
 * to fill the metadata collections in _ContractInfo, optionally through a named SCSFilter, and the
 * lookup methods then read those collections under _syncObject. Query methods turn a
 * comma-separated list of type IDs into either an SCSQueryInput for FindDataSet or a hand-built
 * SQL string for FireQuery_DataTable. Results requested as distributed are parked in _queryHolder
 * under a GUID, so the client can pull rows one at a time with GetQueryData and then drop them
 * with ReleaseQuery. Files move in chunks through a start, data, end sequence that keeps an open
 * stream in _fileTransferInfoHolder between calls.
 */
using Bentley.Structural.PropertyCatalog.DBDriver;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// PerSession gives each client session its own instance, so filters, parked queries and open
    /// transfers are private to that session. ConcurrencyMode.Multiple lets calls from one session
    /// run in parallel, which is why most members take _syncObject before touching shared fields.
    /// </summary>
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SpcServerContract : ISpcServerContract
    {
        #region Member definition

        /// <summary>
        /// Filter that the filtered Initialize overload passes to GetFilteredScoreDatabase. The
        /// plain Initialize, RemoveActiveFilter and RemoveFilter on its name set it to null.
        /// SetActiveFilter only changes which filter the next filtered load uses; it does not
        /// reload anything.
        /// </summary>
        private SCSFilter _activeFilter = null;
        /// <summary>
        /// Registered filters keyed by filter name. Each entry is a new SCSFilter filled through
        /// Copy, not the caller's instance, so UpdateFilter changes the stored object in place.
        /// </summary>
        private Dictionary<string, SCSFilter> _filters = new Dictionary<string, SCSFilter>();

        /// <summary>
        /// Copied onto the singleton during each Initialize, so changing it afterwards has no
        /// effect until the next Initialize call.
        /// </summary>
        public bool RaiseHiddenExceptions;

        /// <summary>
        /// Starts as "en-US" and is overwritten by Initialize with whatever culture value comes
        /// back from the ref-based load call.
        /// </summary>
        private string _currentCulture = "en-US";
        /// <summary>
        /// Single lock object shared by almost every member; holding it serializes access to the
        /// dictionaries below and to _ContractInfo.
        /// </summary>
        private object _syncObject = new object();
        /// <summary>
        /// Distributed query results keyed by their GUID QueryID. Entries stay for the life of the
        /// session unless ReleaseQuery removes them.
        /// </summary>
        private Dictionary<string, SCSQueryResult> _queryHolder = new Dictionary<string, SCSQueryResult>();

        /// <summary>
        /// Catalog metadata (unit systems, templates, types, shapes and so on) filled by Initialize
        /// and read by every lookup and query builder.
        /// </summary>
        private SpcServerContractInfo _ContractInfo = new SpcServerContractInfo();

        /// <summary>
        /// Open transfers of both directions keyed by transfer ID. Each entry owns an open
        /// FileStream until EndDownloadFile or EndUploadFile closes and removes it.
        /// </summary>
        private Dictionary<string, SCSFileTransferInfo> _fileTransferInfoHolder = new Dictionary<string, SCSFileTransferInfo>();
        /// <summary>
        /// Data version passed to every singleton call; set by Initialize and passed by ref to the
        /// load calls, so the loader may replace it.
        /// </summary>
        private string _dataVersion = string.Empty;

        /// <summary>
        /// Read by the error and warning members below; only the first Initialize overload clears
        /// it.
        /// </summary>
        private SCSErrorStack _errorStack = new SCSErrorStack();
        /// <summary>
        /// Directory holding the catalog configuration. Left empty by the parameterless
        /// constructor, in which case Initialize does not call SetConfigFile.
        /// </summary>
        private string _configPath = string.Empty;

        /// <summary>
        /// Maps a caller-chosen file ID to a server directory; filled by UpdateStaadFileHolder and
        /// read by GetStaadFiles.
        /// </summary>
        private Dictionary<string, string> _staadFileInfoHolder = new Dictionary<string, string>();
        #endregion Member definition
        /// <summary>
        /// Leaves _configPath empty, so Initialize keeps whatever configuration file the singleton
        /// already uses.
        /// </summary>
        public SpcServerContract()
        {
        }

        /// <summary>
        /// The path is joined with "\\CatalogConfig.xml" during Initialize, so pass it without a
        /// trailing separator: "C:\\Cat" becomes "C:\\Cat\\CatalogConfig.xml", while "C:\\Cat\\"
        /// would give a doubled separator.
        /// </summary>
        public SpcServerContract(string configPath)
        {
            this._configPath = configPath;
        }

        #region ISpcServerContract Members CallableContracts: Add
        /// <summary>
        /// Passes straight through to the singleton with the caller's version string rather than
        /// _dataVersion, and without taking _syncObject.
        /// </summary>
        public string UpdateDBusingDataTable(string strVersion, string strConnectionName, DataTable deltaTable)
        {
            
            return SCDBManagerSingleton.Instance.UpdateDBusingDataTable(strVersion, strConnectionName, deltaTable);
        }

        /// <summary>
        /// Delegates to the singleton for the given version; no session state is read.
        /// </summary>
        public bool IsCustomCatalog(string catalogVersion)
        {
            return SCDBManagerSingleton.Instance.IsCustomCatalog(catalogVersion);
        }

        /// <summary>
        /// Builds the query input for section types. The first recognized type ID fixes the
        /// template, the SELECT list and the WHERE condition; each later recognized type
        /// contributes its table only when it shares that template ID. Type IDs not found in
        /// SectionTypes are skipped without error. If none are recognized, the query string is
        /// added with an empty SQL text and empty condition.
        /// </summary>
        private SCSQueryInput GetSectionQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;
            string specialCondition = string.Empty;

            SCSSectionType objSectionType = new SCSSectionType();
            SCSQueryInput scQueryInput = new SCSQueryInput();
            string strFinalCondition = string.Empty;

            // Decided from the raw number of names, not the number recognized: "W" sets it, while
            // "W,HP" leaves it unset even if HP is unknown.
            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            int count = 0;

            for (int i = 0; i < strTypes.Length; i++)
            {
                // Names are trimmed, so "W, HP" and "W,HP" give the same lookups.
                if (_ContractInfo.SectionTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objSectionType = _ContractInfo.SectionTypes[strTypes[i].Trim()];

                    // count tracks recognized types, not loop position, so if the first name is
                    // unknown the second name still sets the template and SELECT list.
                    if (count == 0)
                    {
                        templateName = objSectionType.Template.ID;

                        sql = "SELECT ";
                        if (!string.IsNullOrEmpty(strSelectList))
                        {
                            // GetFieldSelectionString turns the caller's field list, or "*" below,
                            // into the type's column selection for the SQL text.
                            sql += objSectionType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            sql += objSectionType.GetFieldSelectionString("*");
                        }

                        specialCondition = objSectionType.SpecialCondition;
                        // CustomizeCondition runs on the caller's condition before the
                        // special-condition check. Example: with special condition "X = 1", an
                        // empty strCondition gives just "X = 1", while "Depth > 10" gives the
                        // customized text plus " and X = 1". With no special condition the
                        // customized text is used even when strCondition is empty.
                        string strCustCond = objSectionType.CustomizeCondition(strCondition);
                        if (!string.IsNullOrEmpty(specialCondition))
                        {
                            if (string.IsNullOrEmpty(strCondition))
                                strFinalCondition = specialCondition;
                            else
                                strFinalCondition = strCustCond + " and " + specialCondition;
                        }
                        else
                            strFinalCondition = strCustCond;
                    }

                    string curTemplateName = objSectionType.Template.ID;
                    string curDBConnName = objSectionType.DBConnectionName;

                    // On the first recognized type templateName was just set from it, so that type
                    // is always added. Example: types A, B, C with templates T1, T2, T1 add A and
                    // C; B's table is left out of the query.
                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objSectionType.DBTableName, objSectionType.ID);
                    }

                    count++;
                }
            }

            // One query text built from the first type's selection and condition serves every
            // table added above.
            scQueryInput.AddQueryString(sql, strFinalCondition, strSortOrder);

            return scQueryInput;
        }

        /// <summary>
        /// Builds the query input for material types. Unlike the section builder, the SQL selection
        /// is rebuilt for every recognized type, so the last recognized type's
        /// GetFieldSelectionString result is what gets used, and the caller's condition is passed
        /// on unchanged without CustomizeCondition or a special condition.
        /// </summary>
        private SCSQueryInput GetMaterialQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;

            SCSMaterialType objMaterialType = new SCSMaterialType();
            SCSQueryInput scQueryInput = new SCSQueryInput();

            // Set from the number of names given, so a single name marks a single-table query even
            // before it is checked against MaterialTypes.
            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.MaterialTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objMaterialType = _ContractInfo.MaterialTypes[strTypes[i].Trim()];

                    if (i == 0)
                    {
                        templateName = objMaterialType.Template.ID;
                    }

                    string curTemplateName = objMaterialType.Template.ID;
                    string curDBConnName = objMaterialType.DBConnectionName;

                    templateName = objMaterialType.Template.ID;

                    sql = "SELECT ";
                    if (!string.IsNullOrEmpty(strSelectList))
                    {
                        sql += objMaterialType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        sql += objMaterialType.GetFieldSelectionString("*");
                    }

                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objMaterialType.DBTableName, objMaterialType.ID);
                    }

                }
            }

            // objMaterialType is now the last recognized type, or the SCSMaterialType created at
            // the start when no name matched. A "DensityTableName" entry in its DetailTableInfo
            // routes the query through AddMaterialQueryString instead of the plain AddQueryString.
            if (objMaterialType.DetailTableInfo.ContainsKey("DensityTableName"))
            {
                scQueryInput.AddMaterialQueryString(sql, strCondition, strSortOrder);
            }
            else
                scQueryInput.AddQueryString(sql, strCondition, strSortOrder);

            return scQueryInput;
        }

        #endregion ISpcServerContract Members

        #region // Private Functions

        /// <summary>
        /// Returns the file's MD5 as lowercase hex, or an empty string when the file does not
        /// exist; CheckFileMD5 treats that empty string as a mismatch.
        /// </summary>
        private string CalculateFileMD5(string strPathName)
        {
            FileInfo serverFileInfo = new FileInfo(strPathName);
            if (!serverFileInfo.Exists)
                return string.Empty;

            Stream inputStream = null;
            MD5CryptoServiceProvider cryptoProvider = new MD5CryptoServiceProvider();
            byte[] cryptoHash = null;
            // The stream is opened read-only and closed right after hashing, so the file is not
            // held open between calls.
            inputStream = new FileStream(strPathName, FileMode.Open, FileAccess.Read);

            cryptoHash = cryptoProvider.ComputeHash(inputStream);
            inputStream.Close();
            return ByteArrayToString(cryptoHash);
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits and lowercases the whole string at the end.
        /// Example: bytes 0x0A, 0xFF give "0AFF", returned as "0aff". An MD5 hash of 16 bytes
        /// yields 32 characters.
        /// </summary>
        private string ByteArrayToString(Byte[] arrInput)
        {
            // The capacity is only the starting size; the builder grows to the two characters per
            // byte it actually needs.
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (int i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal: O'Neil
        /// becomes O''Neil. Null comes back as null, and callers wrap the result in quotes
        /// themselves.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Tells whether a path lies under the data directory of the current _dataVersion. Both
        /// paths are made absolute first, so ".." segments collapse before the prefix test.
        /// </summary>
        private bool IsInDataDir(string strPathFileName)
        {
            // Trailing separators are trimmed and exactly one added, so the prefix for
            // "C:\\Cat\\Data" is "C:\\Cat\\Data\\". That keeps a sibling such as
            // "C:\\Cat\\Data2\\x.txt" from matching, and the directory path itself without a
            // trailing separator also fails.
            string dataDir = Path.GetFullPath(SCDBManagerSingleton.Instance.GetDataDir(_dataVersion)).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            // Compared case-insensitively. Example: "C:\\Cat\\Data\\..\\x.txt" resolves to
            // "C:\\Cat\\x.txt" and returns false.
            return Path.GetFullPath(strPathFileName).StartsWith(dataDir, StringComparison.OrdinalIgnoreCase);
        }
        #endregion // Private Functions

        /// <summary>
        /// Loads the unfiltered catalog for a data version and culture. Returns false when the
        /// singleton reports it is not properly configured, in which case _ContractInfo is left as
        /// it was because its reset comes later.
        /// </summary>
        public bool Initialize(string strDataVersion, string strCulture)
        {
            // The error stack is cleared on every call to this overload, so error and warning
            // counts describe the latest load only.
            _errorStack.ClearAll();

            _dataVersion = strDataVersion;
            // Clearing the active filter here means this overload always loads unfiltered data,
            // even if SetActiveFilter was called before.
            _activeFilter = null;

            lock (_syncObject)
            {
                // This assignment persists only when the configuration check below fails; on
                // success _currentCulture is overwritten after the load with whatever strCulture
                // then holds.
                if (!string.IsNullOrEmpty(strCulture))
                    _currentCulture = strCulture;

                if (!string.IsNullOrEmpty(this._configPath))
                {
                    // The config file is pointed at before IsProperlyConfigured so that check sees
                    // the file from _configPath.
                    string configPath = this._configPath + "\\CatalogConfig.xml";
                    SCDBManagerSingleton.Instance.SetConfigFile(configPath);
                }

                if (!SCDBManagerSingleton.Instance.IsProperlyConfigured())
                    return false;
                // Reset of the metadata collections, run only after the configuration check has
                // passed.
                this._ContractInfo.Initialize();
                // Set before the load so the singleton uses the session's setting while loading.
                SCDBManagerSingleton.Instance.RaiseHiddenExceptions = this.RaiseHiddenExceptions;


                // Each collection of _ContractInfo is passed by ref for the singleton to fill;
                // _dataVersion and strCulture are also by ref and may come back changed.
                SCDBManagerSingleton.Instance.GetScoreDatabase(ref _dataVersion, ref strCulture,
                                                               ref _ContractInfo.UnitSystems,
                                                               ref _ContractInfo.LocalConventions,
                                                               ref _ContractInfo.TablePropertyTypes,
                                                               ref _ContractInfo.MaterialTemplates,
                                                               ref _ContractInfo.MaterialTypes,
                                                               ref _ContractInfo.Shapes,
                                                               ref _ContractInfo.SectionTemplates,
                                                               ref _ContractInfo.SectionTypes,
                                                               ref _ContractInfo.MetalDeckMasterCollection,
                                                               ref _ContractInfo.MetalDeckTemplates,
                                                               ref _ContractInfo.MetalDeckTypes,
                                                               ref _ContractInfo.JoistMasterCollection,
                                                               ref _ContractInfo.JoistTemplates,
                                                               ref _ContractInfo.JoistTypes,
                                                               ref _ContractInfo.AntennaTemplates,
                                                               ref _ContractInfo.AntennaTypes,
                                                               ref _ContractInfo.PipeSupportMasters,
                                                               ref _ContractInfo.PipeSupportTemplates,
                                                               ref _ContractInfo.PipeSupportTypes);

                // Takes the culture as it came back from the load call, whether or not the
                // caller's value was empty.
                _currentCulture = strCulture;

                return true;
            }
        }

        /// <summary>
        /// Loads the catalog through a filter. Unlike the other overload it neither clears the
        /// error stack nor resets _activeFilter first, so a null filter, or one with an empty name,
        /// loads with whatever filter is already active.
        /// </summary>
        public bool Initialize(string strDataVersion, string strCulture, SCSFilter filter)
        {
            this._dataVersion = strDataVersion;

            lock (_syncObject)
            {
                if (!string.IsNullOrEmpty(this._configPath))
                {
                    string configPath = this._configPath + "\\CatalogConfig.xml";
                    SCDBManagerSingleton.Instance.SetConfigFile(configPath);
                }

                if (!SCDBManagerSingleton.Instance.IsProperlyConfigured())
                    return false;

                // A filter is registered and made active only when its name is new. If the name is
                // already registered, the passed filter is ignored and _activeFilter stays as it
                // was, so changed contents under an existing name must go through UpdateFilter
                // first.
                if (filter != null && !string.IsNullOrEmpty(filter.Name))
                {
                    if (!_filters.ContainsKey(filter.Name))
                    {
                        SCSFilter activeFilter = new SCSFilter();
                        // The stored filter is a fresh SCSFilter filled by Copy, not the caller's
                        // object.
                        activeFilter.Copy(filter);

                        _filters.Add(filter.Name, activeFilter);
                        _activeFilter = activeFilter;
                    }
                }


                // The reset runs only after the configuration check and filter registration have
                // passed.
                _ContractInfo.Initialize();

                SCDBManagerSingleton.Instance.RaiseHiddenExceptions = this.RaiseHiddenExceptions;

                // _activeFilter goes in by value and may be null here, for example when no filter
                // was ever registered.
                SCDBManagerSingleton.Instance.GetFilteredScoreDatabase(ref _dataVersion, ref strCulture, _activeFilter,
                                                               ref _ContractInfo.UnitSystems,
                                                               ref _ContractInfo.LocalConventions,
                                                               ref _ContractInfo.TablePropertyTypes,
                                                               ref _ContractInfo.MaterialTemplates,
                                                               ref _ContractInfo.MaterialTypes,
                                                               ref _ContractInfo.Shapes,
                                                               ref _ContractInfo.SectionTemplates,
                                                               ref _ContractInfo.SectionTypes,
                                                               ref _ContractInfo.MetalDeckMasterCollection,
                                                               ref _ContractInfo.MetalDeckTemplates,
                                                               ref _ContractInfo.MetalDeckTypes,
                                                               ref _ContractInfo.JoistMasterCollection,
                                                               ref _ContractInfo.JoistTemplates,
                                                               ref _ContractInfo.JoistTypes,
                                                               ref _ContractInfo.AntennaTemplates,
                                                               ref _ContractInfo.AntennaTypes,
                                                               ref _ContractInfo.PipeSupportMasters,
                                                               ref _ContractInfo.PipeSupportTemplates,
                                                               ref _ContractInfo.PipeSupportTypes);

                // As in the other overload, the culture is taken from the value the load call left
                // in strCulture.
                _currentCulture = strCulture;

                return true;
            }
        }

        /// <summary>
        /// Registers a copy of the filter under its name. Returns 0 when added and 1 when the name
        /// is already taken; it does not make the filter active. A null filter throws when its Name
        /// is read.
        /// </summary>
        public int AddFilter(SCSFilter filter)
        {
            lock (_syncObject)
            {
                int retVal = 0;
                if (!_filters.ContainsKey(filter.Name))
                {
                    SCSFilter activeFilter = new SCSFilter();
                    activeFilter.Copy(filter);
                    _filters.Add(filter.Name, activeFilter);
                }
                else
                {
                    retVal = 1;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns the stored SCSFilter for the name, or null when the name is not registered.
        /// </summary>
        public SCSFilter GetFilter(string filterName)
        {
            lock (_syncObject)
            {
                SCSFilter activeFilter = null;
                if (_filters.ContainsKey(filterName))
                {
                    _filters.TryGetValue(filterName, out activeFilter);
                }

                return activeFilter;
            }
        }

        /// <summary>
        /// Copies the new contents into the already stored filter object. Returns 0 on success and
        /// -1 for an unknown name, unlike the 1 that the other filter methods use. Because the
        /// stored object is updated in place, an active filter with this name sees the change at
        /// the next filtered load.
        /// </summary>
        public int UpdateFilter(string filterName, SCSFilter filter)
        {
            lock (_syncObject)
            {
                int retVal = 0;

                SCSFilter activeFilter = null;
                if (_filters.ContainsKey(filterName))
                {
                    _filters.TryGetValue(filterName, out activeFilter);
                    activeFilter.Copy(filter);

                }
                else
                {
                    return -1;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Removes a filter by name, returning 0 when removed and 1 when unknown. If it was the
        /// active filter, _activeFilter is cleared as well so a later filtered load does not use a
        /// removed filter.
        /// </summary>
        public int RemoveFilter(string filterName)
        {
            lock (_syncObject)
            {
                int retVal = 0;
                if (_filters.ContainsKey(filterName))
                {
                    if (_activeFilter != null && _activeFilter.Name == filterName)
                    {
                        _activeFilter = null;
                    }
                    _filters.Remove(filterName);
                }
                else
                {
                    return 1;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Makes a registered filter active; returns 0 on success and 1 for an unknown name.
        /// Nothing is reloaded until Initialize runs again, and the unfiltered Initialize clears
        /// the choice.
        /// </summary>
        public int SetActiveFilter(string filterName)
        {
            lock (_syncObject)
            {
                int retVal = 0;
                if (_filters.ContainsKey(filterName))
                {
                    // TryGetValue writes straight into _activeFilter; the ContainsKey test above
                    // ensures it receives the stored filter rather than null.
                    _filters.TryGetValue(filterName, out _activeFilter);
                }
                else
                {
                    retVal = 1;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Looks the name up in _filters exactly as GetFilter does; _activeFilter itself is not
        /// consulted, so this returns the named filter whether or not it is active.
        /// </summary>
        public SCSFilter GetActiveFilter(string filterName)
        {
            lock (_syncObject)
            {
                SCSFilter activeFilter = null;
                if (_filters.ContainsKey(filterName))
                {
                    _filters.TryGetValue(filterName, out activeFilter);
                }

                return activeFilter;
            }
        }

        /// <summary>
        /// Clears the active filter and always returns 1, even when none was active; the filter
        /// stays registered in _filters.
        /// </summary>
        public int RemoveActiveFilter()
        {
            lock (_syncObject)
            {
                _activeFilter = null;
                return 1;
            }
        }

        /// <summary>
        /// Each entry is built from template fields as "ShapeID:ID", not from the dictionary keys.
        /// Example: shape S1 and template T1 give "S1:T1".
        /// </summary>
        public string[] GetSectionTemplateNames()
        {
            lock (_syncObject)
            {
                // The array is sized from Keys and filled from Values of the same dictionary, so
                // both counts match.
                string[] sectionTemplateNames = new string[_ContractInfo.SectionTemplates.Keys.Count];
                int index = 0;
                foreach (SCSSectionTemplate template in _ContractInfo.SectionTemplates.Values)
                {
                    string name = template.ShapeID + ":" + template.ID;
                    sectionTemplateNames[index] = name;
                    index++;
                }

                return sectionTemplateNames;
            }
        }

        /// <summary>
        /// Direct indexer lookup with no existence check, unlike GetUnitSystem, which returns null
        /// for unknown IDs.
        /// </summary>
        public SCSSectionTemplate GetSectionTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.SectionTemplates[strName];
            }
        }

        /// <summary>
        /// Unlike the section template list, these are the raw dictionary keys, so they can be
        /// passed straight to GetMaterialTemplate.
        /// </summary>
        public string[] GetMaterialTemplateNames()
        {
            lock (_syncObject)
            {
                string[] templateNames = new string[_ContractInfo.MaterialTemplates.Keys.Count];
                _ContractInfo.MaterialTemplates.Keys.CopyTo(templateNames, 0);
                return templateNames;
            }
        }

        public SCSMaterialTemplate GetMaterialTemplate(string strName)
        {

            lock (_syncObject)
            {
                SCSMaterialTemplate templateToRet;
                templateToRet = _ContractInfo.MaterialTemplates[strName];
                return templateToRet;
            }
        }

        /// <summary>
        /// Raw keys of MaterialTypes, usable as the type IDs that QueryMaterial and
        /// FindMaterialTypesByMaterialName work with.
        /// </summary>
        public string[] GetMaterialTypeNames()
        {
            lock (_syncObject)
            {
                string[] typesNames = new string[_ContractInfo.MaterialTypes.Keys.Count];
                _ContractInfo.MaterialTypes.Keys.CopyTo(typesNames, 0);
                return typesNames;
            }
        }

        public SCSMaterialType GetMaterialType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MaterialTypes[strName];
            }
        }

        /// <summary>
        /// Entries combine the template ID and the type ID as "TemplateID:TypeID"; the query
        /// methods expect just the type ID part.
        /// </summary>
        public string[] GetSectionTypeNames()
        {
            lock (_syncObject)
            {
                string[] typesNames = new string[_ContractInfo.SectionTypes.Keys.Count];
                int index = 0;
                foreach (SCSSectionType sectionType in _ContractInfo.SectionTypes.Values)
                {
                    string name = sectionType.Template.ID + ":" + sectionType.ID;
                    typesNames[index] = name;
                    index++;
                }
                return typesNames;
            }
        }

        public SCSSectionType GetSectionType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.SectionTypes[strName];
            }
        }

        /// <summary>
        /// Raw keys of TablePropertyTypes; each can be passed to the three table property lookups
        /// below.
        /// </summary>
        public string[] GetTablePropertyTypeNames()
        {
            lock (_syncObject)
            {
                string[] typesNames = new string[_ContractInfo.TablePropertyTypes.Keys.Count];
                _ContractInfo.TablePropertyTypes.Keys.CopyTo(typesNames, 0);
                return typesNames;
            }
        }

        public SCSTablePropertyType GetTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                SCSTablePropertyType ttype;
                ttype = _ContractInfo.TablePropertyTypes[strName];

                return ttype;
            }
        }

        /// <summary>
        /// Returns the AvailableValues collection of the named table property type itself.
        /// </summary>
        public SCSTablePropertyCollection GetAvailableValueOfTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                SCSTablePropertyCollection collection;
                collection = _ContractInfo.TablePropertyTypes[strName].AvailableValues;
                return collection;
            }
        }

        /// <summary>
        /// Returns the keys of the type's ParentArray, or null when the type has no ParentArray; an
        /// unknown type name goes through the indexer without a check.
        /// </summary>
        public string[] GetPatentsOfTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                if (_ContractInfo.TablePropertyTypes[strName].ParentArray != null)
                {
                    string[] typeNames = new string[_ContractInfo.TablePropertyTypes[strName].ParentArray.Keys.Count];
                    _ContractInfo.TablePropertyTypes[strName].ParentArray.Keys.CopyTo(typeNames, 0);
                    return typeNames;
                }
                return null;
            }
        }

        /// <summary>
        /// Queries one detail table of a material type. propID picks the table name from the type's
        /// DetailTableInfo, whose keys GetMaterialTypeVariablePropertyNames returns. Fields,
        /// condition and sort order are inserted as given. An unknown type name is not an error:
        /// the result is successful with no table and a DataCount of 0.
        /// </summary>
        public SCSQueryResult QueryMaterialDetails(string strType, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;

                try
                {
                    if (_ContractInfo.MaterialTypes.ContainsKey(strType.Trim()))
                    {
                        SCSMaterialType matType = _ContractInfo.MaterialTypes[strType.Trim()];

                        string sql;
                        // An unknown propID throws from this lookup, which the catch below turns
                        // into an unsuccessful result.
                        string tableName = matType.DetailTableInfo[propID];
                        sql = "SELECT ";

                        if (!string.IsNullOrEmpty(strFields))
                        {
                            sql += strFields + " from [" + tableName + "] ";
                        }
                        else
                        {
                            sql += "* from [" + tableName + "] ";
                        }

                        // Rows flagged obsolete are always filtered out. Example: fields "Name,
                        // E", condition "Name = 'X'", sort "Name" give "SELECT Name, E from [T]
                        // where Name = 'X' and obsolete = 0  order by Name".
                        if (!string.IsNullOrEmpty(strCondition))
                        {
                            sql += " where " + strCondition + " and obsolete = 0 " ;
                        }
						else
						{
							sql +=  " where obsolete = 0 ";
						}

                        if (!string.IsNullOrEmpty(strSortOrder))
                        {
                            sql += " order by " + strSortOrder;
                        }

                        dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, matType.DBConnectionName, sql);
                    }
                }
                catch
                {
                    // On any exception the result is returned at once, unsuccessful and with an
                    // empty QueryID, and nothing is parked in _queryHolder.
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                    return result;
                }

                // A GUID is issued even for a non-distributed result, although only distributed
                // results can later be found by it.
                result.QueryID = Guid.NewGuid().ToString();
                result.Successful = true;
                if (dTable != null)
                {
                    result.DataCount = dTable.Rows.Count;
                }
                else
                {
                    result.DataCount = 0;
                }

                // Distributed mode keeps the full data in TableData and sends only a schema copy
                // in Table; the client then fetches rows through GetQueryData and must call
                // ReleaseQuery. Non-distributed mode returns the whole table in Table.
                if (bDistributed)
                {
                    result.TableData = dTable;
                    if (dTable != null)
                    {
                        result.Table = dTable.Clone();
                    }

                    // Parked even when dTable is null, in which case TableData is null as well.
                    _queryHolder.Add(result.QueryID, result);
                }
                else
                {
                    result.TableData = null;
                    result.Table = dTable;
                }

                return result;
            }
        }

        /// <summary>
        /// Runs a list query over one or more material types given as a comma-separated ID string.
        /// An exception while building or running the query leaves dTable null, so the failure
        /// falls through to the final return with Successful set to false.
        /// </summary>
        public SCSQueryResult QueryMaterial(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;

                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetMaterialQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    // FindDataSet runs the query input against every table that
                    // GetMaterialQueryInput registered for the current _dataVersion.
                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                // When FindDataSet returns null without throwing, the result goes back with only
                // the defaults of a new SCSQueryResult.
                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        // For a single-type query the type ID comes from the first type info of
                        // the first connection entry in the query input.
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        // Clone copies the schema only, so the client learns the columns now and
                        // gets rows later by index.
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;

                }
                return result;
            }
        }

        /// <summary>
        /// Reads the code-behind file of a section template. The path is Location + "CodeBehind\\"
        /// + CodeBehindFileName, so Location must end with a separator: "C:\\T\\Sec1\\" and "A.cs"
        /// give "C:\\T\\Sec1\\CodeBehind\\A.cs".
        /// </summary>
        public string[] GetCodeBehindForSectionTemplate(string strSectionTemplateName)
        {
            lock (_syncObject)
            {
                SCSSectionTemplate strSectionTemplate = _ContractInfo.SectionTemplates[strSectionTemplateName];

                string strCodeBehindFile = strSectionTemplate.Location + "CodeBehind\\" + strSectionTemplate.CodeBehindFileName;

                return SCDBManagerSingleton.Instance.GetTextFileContent(strCodeBehindFile);
            }
        }

        /// <summary>
        /// Same flow as QueryMaterial, but the query input comes from GetSectionQueryInput, so the
        /// first recognized type's template, customized condition and special condition apply.
        /// </summary>
        public SCSQueryResult QuerySection(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;

                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetSectionQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    // SingleTableQuery was set by the builder only when exactly one type name was
                    // passed.
                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;
                }

                return result;
            }
        }

        /// <summary>
        /// Finds one section by designation, trying each listed type ID in order and stopping at
        /// the first type whose table returns rows. No try/catch is used, so an unknown type ID or
        /// a database error reaches the caller. When no type matches, the result keeps the defaults
        /// of a new SCSQueryResult.
        /// </summary>
        public SCSQueryResult QuerySingleSection(string strType, string strDesignation)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                string[] strTypes = strType.Split(',');
                string where = string.Empty;

                foreach (string curType in strTypes)
                {
                    // The quoted designation is passed through CustomizeCondition, which may
                    // rewrite the WHERE text for this type before it is appended to the SELECT.
                    SCSSectionType objSectionType = _ContractInfo.SectionTypes[curType.Trim()];
                    where = objSectionType.CustomizeCondition(" where Designation = '" + EscapeSqlText(strDesignation) + "'");
                    string sql = "SELECT * FROM [" + objSectionType.DBTableName + "] " + where;


                    dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, objSectionType.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        result.QueryID = Guid.NewGuid().ToString();
                        result.Successful = true;
                        result.DataCount = dTable.Rows.Count;
                        result.SingleTableQueryResult = true;
                        result.TypeID = objSectionType.ID;

                        result.TableData = null;
                        // Single lookups are never parked: the matched table goes back in Table,
                        // and TableData stays null.
                        result.Table = dTable;

                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Drops a parked distributed result; unknown IDs are ignored. Each distributed result
        /// stays in memory for the whole session unless this is called.
        /// </summary>
        public void ReleaseQuery(string queryID)
        {
            lock (_syncObject)
            {
                if (_queryHolder.ContainsKey(queryID))
                {
                    _queryHolder.Remove(queryID);
                }
            }
        }

        /// <summary>
        /// Returns a one-row table holding row Index of a parked result, using the stored schema.
        /// Example: with 5 rows, Index 4 yields that row, while Index 5 yields an empty table with
        /// the columns only. An unknown queryID returns null.
        /// </summary>
        public DataTable GetQueryData(string queryID, int Index)
        {
            lock (_syncObject)
            {
                DataTable dTable = null;

                if (_queryHolder.ContainsKey(queryID))
                {
                    SCSQueryResult result = _queryHolder[queryID];
                    dTable = result.TableData.Clone();

                    if (Index < result.TableData.Rows.Count)
                    {
                        DataRow row = result.TableData.Rows[Index];
                        // acceptChanges true leaves the copied row in the Unchanged state, as if
                        // freshly loaded.
                        dTable.LoadDataRow(row.ItemArray, true);
                    }
                }

                return dTable;
            }
        }

        /// <summary>
        /// Returns the ID of each shape, in the dictionary's enumeration order.
        /// </summary>
        public string[] GetShapeNames()
        {
            lock (_syncObject)
            {
                string[] shapeNames = new string[_ContractInfo.Shapes.Keys.Count];
                int index = 0;
                foreach (SCSShape shape in _ContractInfo.Shapes.Values)
                {
                    shapeNames[index] = shape.ID;
                    index++;
                }
                return shapeNames;
            }
        }

        /// <summary>
        /// Direct indexer lookup; there is no existence check for strName.
        /// </summary>
        public SCSShape GetShape(string strName)
        {
            lock (_syncObject)
            {
                SCSShape shape = _ContractInfo.Shapes[strName];

                return shape;
            }
        }

        /// <summary>
        /// Opens a server file for chunked download and returns its transfer info, or null when the
        /// path falls outside the data directory or the file does not exist. The open stream stays
        /// in _fileTransferInfoHolder until EndDownloadFile.
        /// </summary>
        public SCSFileTransferInfo StartDownloadFile(string strFileName)
        {
            lock (_syncObject)
            {
                SCSFileTransferInfo transferInfo = null;
                string strPathFileName = strFileName;
                if (strPathFileName.Contains("%DataDir%"))
                {
                    // The "%DataDir%" token expands to the data directory of the current version:
                    // "%DataDir%\\Templates\\a.xml" with data directory "C:\\Cat\\Data" becomes
                    // "C:\\Cat\\Data\\Templates\\a.xml".
                    strPathFileName = (strFileName.Replace("%DataDir%", SCDBManagerSingleton.Instance.GetDataDir(_dataVersion)));
                }

                // Runs after expansion, so paths both with and without the token must resolve
                // inside the data directory.
                if (!IsInDataDir(strPathFileName))
                    return transferInfo;

                FileInfo FileToDownload = new FileInfo(strPathFileName);

                if (FileToDownload.Exists)
                {
                    transferInfo = new SCSFileTransferInfo();
                    transferInfo.FileTransferID = Guid.NewGuid().ToString();
                    // The client uses FileLength to know how many bytes to expect from
                    // DownloadFileData.
                    transferInfo.FileLength = FileToDownload.Length;
                    transferInfo.TransferStream = FileToDownload.OpenRead();

                    _fileTransferInfoHolder.Add(transferInfo.FileTransferID, transferInfo);
                }
                return transferInfo;
            }
        }

        /// <summary>
        /// Returns the next chunk of at most 10240 bytes, or null when the transfer is finished or
        /// the ID is unknown; clients loop until null. Example: a 25000-byte file gives 10240,
        /// 10240 and 4520 bytes, then null.
        /// </summary>
        public byte[] DownloadFileData(string strTranferID)
        {
            lock (_syncObject)
            {
                byte[] fileData = null;
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo transferInfo = _fileTransferInfoHolder[strTranferID];

                    // The remaining length is a long; capping it at 10240 before Convert.ToInt32
                    // keeps the value within int range for any file size.
                    int count = (Convert.ToInt32(Math.Min(10240, (transferInfo.FileLength - ((long)(transferInfo.ByteTransfered))))));

                    if (count > 0)
                    {
                        fileData = new byte[count];
                        transferInfo.TransferStream.Read(fileData, 0, count);
                        // ByteTransfered carries the position across calls, since each call reads
                        // only one chunk.
                        transferInfo.ByteTransfered += count;
                    }
                }
                return fileData;
            }
        }

        /// <summary>
        /// Closes the stream and forgets the transfer; unknown IDs are ignored. Uploads share the
        /// same holder, so this also closes an upload with a matching ID.
        /// </summary>
        public void EndDownloadFile(string strTranferID)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo transferInfo = _fileTransferInfoHolder[strTranferID];
                    transferInfo.TransferStream.Close();
                    _fileTransferInfoHolder.Remove(strTranferID);
                }
            }
        }

        /// <summary>
        /// Compares the server file's MD5 with the client's hash. The "%DataDir%" token expands as
        /// in the transfer methods. Returns false when the file does not exist, because the hash
        /// comes back empty.
        /// </summary>
        public bool CheckFileMD5(string strFileName, string scClientFileHash)
        {
            string FileMD5 = string.Empty;
            string strPathFileName = strFileName;
            if (strPathFileName.Contains("%DataDir%"))
            {
                strPathFileName = (strFileName.Replace("%DataDir%", SCDBManagerSingleton.Instance.GetDataDir(_dataVersion)));
            }
            FileMD5 = CalculateFileMD5(strPathFileName);

            if (string.IsNullOrEmpty(FileMD5))
                return false;

            // The comparison ignores case, so "0AFF..." and "0aff..." match. A null client hash
            // compares unequal to a computed hash, giving false.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            if (comparer.Compare(FileMD5, scClientFileHash) == 0)
                return true;

            return false;
        }

        /// <summary>
        /// The array is sized from Count and filled while enumerating Keys, which yields the same
        /// number of entries.
        /// </summary>
        public string[] GetAvailableUnitSystems()
        {
            lock (_syncObject)
            {
                string[] systems = new string[_ContractInfo.UnitSystems.Count];
                int i = 0;
                foreach (string system in _ContractInfo.UnitSystems.Keys)
                {
                    systems[i] = system;
                    i++;
                }
                return systems;
            }
        }

        /// <summary>
        /// Unlike the other single-item lookups, this checks InnerCollection first and returns null
        /// for an unknown ID instead of using the indexer directly.
        /// </summary>
        public SCSUnitSystem GetUnitSystem(string strID)
        {
            lock (_syncObject)
            {
                if (_ContractInfo.UnitSystems.InnerCollection.ContainsKey(strID))
                {
                    SCSUnitSystem system = _ContractInfo.UnitSystems[strID];

                    return system;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Saves the template through the singleton and returns the folder name it reports, or ""
        /// on any exception. _ContractInfo is not updated here; UpdateSCSTemplates does that
        /// separately.
        /// </summary>
        public string SaveSectionTemplate(SCSSectionTemplate scsSectionTemplate)
        {
            try
            {
                lock (_syncObject)
                {
                    string strTemplateFolderName = SCDBManagerSingleton.Instance.SaveSectionTemplate(_dataVersion, scsSectionTemplate);

                    return strTemplateFolderName;
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Adds the template to the loaded SectionTemplates under its ID, or replaces the entry
        /// with that ID. Returns true in both cases and false only when an exception is caught, for
        /// example on a null template.
        /// </summary>
        public bool UpdateSCSTemplates(SCSSectionTemplate scsSectionTemplate, bool isNewTemplate)
        {
            try
            {
                lock (_syncObject)
                {
                    if (!_ContractInfo.SectionTemplates.ContainsKey(scsSectionTemplate.ID))
                    {
                        _ContractInfo.SectionTemplates.Add(scsSectionTemplate.ID, scsSectionTemplate);
                        return true;
                    }
                    else
                    {
                        // Replacement goes through InnerCollection's indexer, since Add on an
                        // existing key would throw.
                        _ContractInfo.SectionTemplates.InnerCollection[scsSectionTemplate.ID] = scsSectionTemplate;
                        return true;
                    }

                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Searches every section type table for the designation and returns the matching type IDs
        /// comma-separated, in dictionary order: matches in types W and HP give "W,HP". An empty
        /// name returns "" at once. It runs one database query per section type.
        /// </summary>
        public string FindSectionTypesBySectionName(string strSectionName)
        {
            lock (_syncObject)
            {
                string retVal = string.Empty;

                if ("" == strSectionName)
                    return retVal;

                int i = 0;
                foreach (SCSSectionType type in _ContractInfo.SectionTypes.Values)
                {
                    // The designation is quote-doubled and the WHERE text passed through each
                    // type's CustomizeCondition before the query runs.
                    string where = type.CustomizeCondition(" where Designation = '" + EscapeSqlText(strSectionName) + "'");
                    string sql = "SELECT Designation FROM [" + type.DBTableName + "] " + where;

                    DataTable dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, type.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        // i counts matches, not types, so the first matching type is written
                        // without a leading comma.
                        if (i == 0)
                            retVal = type.ID;
                        else
                            retVal = retVal + "," + type.ID;

                        i++;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Turns "Prop = 'Value' and Prop2 = 'Value2'" into a dictionary: "Shape = 'S1' and Grade =
        /// 'G2'" gives Shape to S1 and Grade to G2. Null or empty input returns null.
        /// </summary>
        static internal Dictionary<string, string> SplitQueryString(string strQueryString)
        {
            if (!string.IsNullOrEmpty(strQueryString))
            {
                string delimStr = "and";
                // Split with no arguments splits on whitespace, so this yields the single
                // delimiter "and". It is case-sensitive and needs no surrounding spaces, so names
                // and values must not contain the lowercase text "and".
                string[] delimiter = delimStr.Split();

                Dictionary<string, string> propCondition = new Dictionary<string, string>();
                string[] conditions = strQueryString.Split(delimiter, StringSplitOptions.None);
                foreach (string condition in conditions)
                {
                    // Each part must contain '=', or reading property[1] throws; a repeated
                    // property name throws from Add.
                    string[] property = condition.Split('=');
                    // All single quotes are removed from the value, and both name and value are
                    // trimmed.
                    string propVal = property[1].Replace("'", "");
                    propCondition.Add(property[0].Trim(), propVal.Trim());
                }

                return propCondition;
            }

            return null;
        }

        /// <summary>
        /// True when every condition matches the section type; null or empty conditions accept
        /// every type. "Shape" matches when the template's ShapeID, or that shape's parent shape
        /// ID, equals the value; any other name matches when the type has that property and the
        /// property's ID equals the value.
        /// </summary>
        private bool CheckCondition(SCSSectionType st, Dictionary<string, string> scPropConditions)
        {
            string shape = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0) return true;

            int count = 0;
            foreach (string propertyName in scPropConditions.Keys)
            {
                if (propertyName == "Shape")
                {
                    if (st.Template.ShapeID == scPropConditions[propertyName])
                        count++;

                    // Indexes Shapes by the template's ShapeID, so that shape must be loaded for a
                    // Shape condition to be checked.
                    if (_ContractInfo.Shapes[st.Template.ShapeID].PaterntShapID != null && _ContractInfo.Shapes[st.Template.ShapeID].PaterntShapID == scPropConditions[propertyName])
                        count++;
                }
                else if (st.Properties.ContainsKey(propertyName) &&
                        st[propertyName].ID == scPropConditions[propertyName])
                    count++;
            }
            // Each matched condition adds one, so the totals agree only when all conditions were
            // met.
            if (count == scPropConditions.Count)
                return true;

            return false;
        }

        /// <summary>
        /// Returns null for an empty query string; otherwise a list, possibly empty, of loaded
        /// section types that pass CheckCondition.
        /// </summary>
        private List<SCSSectionType> FindTypeIDs(string strQueryString)
        {
            if (string.IsNullOrEmpty(strQueryString)) return null;

            List<SCSSectionType> retVal = new List<SCSSectionType>();

            Dictionary<string, string> scPropConditions;
            scPropConditions = SplitQueryString(strQueryString);
            IEnumerable<SCSSectionType> st = _ContractInfo.SectionTypes.Values.Where(s => CheckCondition(s, scPropConditions));

            foreach (SCSSectionType stype in st)
            {
                retVal.Add(stype);
            }

            return retVal;
        }

        /// <summary>
        /// Like FindSectionTypesBySectionName, but first narrows the candidate types with the query
        /// string. The query is parsed before the empty-name check, so a malformed query throws
        /// even when the name is empty.
        /// </summary>
        public string FindTypesBySectionNameNQueryString(string strSectionName, string strQuery)
        {
            lock (_syncObject)
            {
                List<SCSSectionType> STypes = FindTypeIDs(strQuery);

                string retVal = "";

                if ("" == strSectionName)
                    return retVal;

                int i = 0;

                // When the query narrows to no types, or no query was given, every section type is
                // searched rather than none.
                if (null == STypes || STypes.Count == 0)
                    STypes = _ContractInfo.SectionTypes.Values.ToList<SCSSectionType>();

                foreach (SCSSectionType type in STypes)
                {
                    string where = type.CustomizeCondition(" where Designation = '" + EscapeSqlText(strSectionName) + "'");
                    string sql = "SELECT Designation FROM [" + type.DBTableName + "] " + where;

                    DataTable dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, type.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        if (i == 0)
                            retVal = type.ID;
                        else
                            retVal = retVal + "," + type.ID;

                        i++;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Searches each material type table for an exact Name match and returns the matching type
        /// IDs comma-separated. Unlike the section search, no CustomizeCondition is applied.
        /// </summary>
        public string FindMaterialTypesByMaterialName(string strMaterialName)
        {
            lock (_syncObject)
            {

                string retVal = string.Empty;

                if ("" == strMaterialName)
                    return retVal;

                int i = 0;

                foreach (SCSMaterialType type in _ContractInfo.MaterialTypes.Values)
                {
                    string sql = "SELECT Name FROM [" + type.DBTableName + "] where Name = '" + EscapeSqlText(strMaterialName) + "'";

                    DataTable dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, type.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        if (i == 0)
                            retVal = type.ID;
                        else
                            retVal = retVal + "," + type.ID;

                        i++;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Delegates to the singleton for the current version without taking _syncObject.
        /// </summary>
        public string GetHelpPath()
        {
            return SCDBManagerSingleton.Instance.GetHelpPath(_dataVersion);
        }

        public string[] GetLocalConventionNames()
        {
            lock (_syncObject)
            {
                string[] names;

                names = _ContractInfo.LocalConventions.Keys.ToArray();

                return names;
            }
        }

        /// <summary>
        /// Returns the "STRUCT_CROSS_SECTION" entry of the named local convention definitions. An
        /// unknown ID leaves ldefs null, so the indexer call throws NullReferenceException.
        /// </summary>
        public SCSLocalConvention GetLocalConvention(string strID)
        {
            lock (_syncObject)
            {
                SCSLocalConventionDefinitions ldefs = null;
                _ContractInfo.LocalConventions.InnerCollection.TryGetValue(strID, out ldefs);
                SCSLocalConvention lc;

                lc = ldefs["STRUCT_CROSS_SECTION"];

                return lc;
            }
        }

        /// <summary>
        /// Returns the whole definitions object, or null for an unknown ID.
        /// </summary>
        public SCSLocalConventionDefinitions GetLocalConventionDefinitions(string strID)
        {
            lock (_syncObject)
            {
                SCSLocalConventionDefinitions ldefs = null;

                _ContractInfo.LocalConventions.InnerCollection.TryGetValue(strID, out ldefs);

                return ldefs;
            }
        }

        /// <summary>
        /// Resolves the type's Template from its TemplateID before saving, so the singleton
        /// receives the full template object. An unknown TemplateID or a save failure throws to the
        /// caller; otherwise it returns true. The loaded SectionTypes are not updated.
        /// </summary>
        public bool SaveNewSectionType(SCSSectionType scsSectionType)
        {
            lock (_syncObject)
            {
                scsSectionType.Template = _ContractInfo.SectionTemplates[scsSectionType.TemplateID];
                SCDBManagerSingleton.Instance.SaveNewSectionType(_dataVersion, scsSectionType);
            }
            return true;
        }

        /// <summary>
        /// Opens a server file for chunked upload and returns its transfer info, or null when the
        /// path falls outside the data directory. The path goes through the same "%DataDir%"
        /// expansion and directory check as downloads.
        /// </summary>
        public SCSFileTransferInfo StartUploadFile(string strFileName, long fileSize)
        {
            lock (_syncObject)
            {
                SCSFileTransferInfo transferInfo = null;
                string strPathFileName = strFileName;
                if (strPathFileName.Contains("%DataDir%"))
                {
                    strPathFileName = (strFileName.Replace("%DataDir%", SCDBManagerSingleton.Instance.GetDataDir(_dataVersion)));
                }

                if (!IsInDataDir(strPathFileName))
                    return transferInfo;

                FileInfo FileToDownload = new FileInfo(strPathFileName);

                if (FileToDownload.Exists)
                {
                    // OpenWrite does not truncate an existing file, so deleting first keeps a
                    // shorter upload from leaving old bytes at the end.
                    FileToDownload.Delete();
                }

                transferInfo = new SCSFileTransferInfo();
                transferInfo.FileTransferID = Guid.NewGuid().ToString();
                // The announced size is only recorded; UploadFileData accepts chunks whatever
                // their total length.
                transferInfo.FileLength = fileSize;
                transferInfo.TransferStream = FileToDownload.OpenWrite();

                _fileTransferInfoHolder.Add(transferInfo.FileTransferID, transferInfo);

                return transferInfo;
            }
        }

        /// <summary>
        /// Appends one chunk at the stream's current position and adds its length to
        /// ByteTransfered. Unknown IDs and empty chunks are ignored; a null array throws when its
        /// Length is read.
        /// </summary>
        public void UploadFileData(string strTranferID, byte[] data)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo transferInfo = _fileTransferInfoHolder[strTranferID];
                    int count = data.Length;
                    if (count > 0)
                    {
                        transferInfo.TransferStream.Write(data, 0, count);
                        transferInfo.ByteTransfered += count;
                    }
                }
            }
        }

        /// <summary>
        /// Closing the stream is what completes the file on disk; the entry is then removed so the
        /// ID cannot be reused.
        /// </summary>
        public void EndUploadFile(string strTranferID)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo transferInfo = _fileTransferInfoHolder[strTranferID];
                    transferInfo.TransferStream.Close();
                    _fileTransferInfoHolder.Remove(strTranferID);
                }
            }
        }

        /// <summary>
        /// Has an empty body, so a call does no server work beyond the service round trip itself.
        /// </summary>
        public void IAmAlive()
        {
        }


        #region IContractInfo Members

        /// <summary>
        /// Read without taking _syncObject, as are the other IContractInfo members below.
        /// </summary>
        public string GetCurrentCulture()
        {
            return _currentCulture;
        }

        public string GetDataVersion()
        {
            return _dataVersion;
        }

        public int GetErrorCount()
        {
            return _errorStack.ErrorCount;
        }

        public int GetWarningCount()
        {
            return _errorStack.WarningCount;
        }

        /// <summary>
        /// Returns one "ErrorType:ErrorCode" string per entry of the error stack, or null rather
        /// than an empty array when there are none.
        /// </summary>
        public string[] GetLastErrorAndWarningCodes()
        {
            string[] codes = null;
            if (_errorStack.ErrorsAndWarnings.Count > 0)
            {
                codes = new string[_errorStack.ErrorsAndWarnings.Count];
                int i = 0;
                foreach (SCSError err in _errorStack.ErrorsAndWarnings)
                {
                    codes[i] = err.ErrorType + ":" + err.ErrorCode;
                    i++;
                }
            }

            return codes;
        }

        /// <summary>
        /// Returns an empty string for every code.
        /// </summary>
        public string GetErrorMessageFromCode(string errorCode)
        {
            return "";
        }

        /// <summary>
        /// Hands out the live _ContractInfo object, so callers reading it bypass _syncObject.
        /// </summary>
        public SpcServerContractInfo ContractInfo
        {
            get { return _ContractInfo; }
        }

        #endregion IContractInfo Members

        // For SPC
        public string[] GetMaterialDetailTemplateNames(string materialTemplateID)
        {
            // Returns the detail template keys of a material template, or null when the template
            // is unknown or has no DetailTemplates.
            lock (_syncObject)
            {
                string[] tableNames = null;

                SCSMaterialTemplate materialTemplate = null;
                _ContractInfo.MaterialTemplates.TryGetValue(materialTemplateID, out materialTemplate);

                if (materialTemplate != null && materialTemplate.DetailTemplates != null)
                {
                    tableNames = new string[materialTemplate.DetailTemplates.Keys.Count];
                    materialTemplate.DetailTemplates.Keys.CopyTo(tableNames, 0);
                }

                return tableNames;
            }
        }

        /// <summary>
        /// Returns one detail template of a material template, or null when either the template or
        /// the detail ID is unknown.
        /// </summary>
        public SCSMaterialTemplate GetMaterialDetailTemplate(string materialTemplateID, string detailID)
        {
            lock (_syncObject)
            {
                SCSMaterialTemplate mDetailTempl = null;

                SCSMaterialTemplate materialTemplate = null;
                _ContractInfo.MaterialTemplates.TryGetValue(materialTemplateID, out materialTemplate);

                if (materialTemplate != null)
                {
                    materialTemplate.DetailTemplates.InnerCollection.TryGetValue(detailID, out mDetailTempl);
                }

                return mDetailTempl;
            }
        }

        /// <summary>
        /// Returns the single detail table name stored for strPropName in the material type's
        /// DetailTableInfo; both lookups are indexers with no existence check.
        /// </summary>
        public string GetDetailMaterialTableNames(string typeName, string strPropName)
        {
            lock (_syncObject)
            {
                SCSMaterialType matType = _ContractInfo.MaterialTypes[typeName];
                int detMatCount = matType.DetailTableInfo.Count;
                string DetailTableName = matType.DetailTableInfo[strPropName];
                return DetailTableName;
            }
        }

        /// <summary>
        /// The keys of DetailTableInfo are the property IDs accepted as propID by
        /// QueryMaterialDetails and as strPropName by GetDetailMaterialTableNames.
        /// </summary>
        public string[] GetMaterialTypeVariablePropertyNames(string typeName)
        {
            lock (_syncObject)
            {
                string[] tableNames = null;

                SCSMaterialType matType = _ContractInfo.MaterialTypes[typeName];

                tableNames = new string[matType.DetailTableInfo.Count];
                matType.DetailTableInfo.Keys.CopyTo(tableNames, 0);

                return tableNames;
            }
        }
        // For PipeSupport Catalog

        public string[] GetPipeSupportTemplateNames()
        {
            lock (_syncObject)
            {
                // Entries combine the master ID and the template ID as "PipeSupportMasterID:ID".
                string[] MasterTemplateNames = new string[_ContractInfo.PipeSupportTemplates.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportTemplate template in _ContractInfo.PipeSupportTemplates.Values)
                {
                    string name = template.PipeSupportMasterID + ":" + template.ID;
                    MasterTemplateNames[index] = name;
                    index++;
                }

                return MasterTemplateNames;
            }
        }

        public CMSSPipeSupportTemplate GetPipeSupportTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.PipeSupportTemplates[strName];
            }
        }


        /// <summary>
        /// Returns each master's ID, in the dictionary's enumeration order.
        /// </summary>
        public string[] GetPipeSupportMasterNames()
        {
            lock (_syncObject)
            {
                string[] masterNames = new string[_ContractInfo.PipeSupportMasters.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportMaster master in _ContractInfo.PipeSupportMasters.Values)
                {
                    masterNames[index] = master.ID;
                    index++;
                }
                return masterNames;
            }
        }

        public CMSSPipeSupportMaster GetPipeSupportMaster(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.PipeSupportMasters[strName];
            }
        }

        /// <summary>
        /// Entries combine the template ID and the type ID as "TemplateID:TypeID"; the pipe support
        /// queries take just the type ID.
        /// </summary>
        public string[] GetPipeSupportTypeNames()
        {
            lock (_syncObject)
            {
                string[] typesNames = new string[_ContractInfo.PipeSupportTypes.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportType pipesupportType in _ContractInfo.PipeSupportTypes.Values)
                {
                    string name = pipesupportType.Template.ID + ":" + pipesupportType.ID;
                    typesNames[index] = name;
                    index++;
                }
                return typesNames;
            }
        }

        public CMSSPipeSupportType GetPipeSupportType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.PipeSupportTypes[strName];
            }
        }

        /// <summary>
        /// Same flow as QuerySection, with the query input built by GetPipeSupportQueryInput from
        /// pipe support types.
        /// </summary>
        public SCSQueryResult QueryPipeSupport(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;

                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetPipeSupportQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;
                }

                return result;
            }
        }

        /// <summary>
        /// Same first-match lookup as QuerySingleSection, over pipe support types; an unknown type
        /// ID or a database error reaches the caller.
        /// </summary>
        public SCSQueryResult QuerySinglePipeSupport(string strType, string strDesignation)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                string[] strTypes = strType.Split(',');
                string where = string.Empty;

                foreach (string curType in strTypes)
                {
                    CMSSPipeSupportType objPipeSupportType = _ContractInfo.PipeSupportTypes[curType.Trim()];
                    where = objPipeSupportType.CustomizeCondition(" where Designation = '" + EscapeSqlText(strDesignation) + "'");
                    string sql = "SELECT * FROM [" + objPipeSupportType.DBTableName + "] " + where;


                    dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, objPipeSupportType.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        result.QueryID = Guid.NewGuid().ToString();
                        result.Successful = true;
                        result.DataCount = dTable.Rows.Count;
                        result.SingleTableQueryResult = true;
                        result.TypeID = objPipeSupportType.ID;

                        result.TableData = null;
                        result.Table = dTable;

                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Follows the same rules as GetSectionQueryInput: the first recognized type fixes the
        /// template, SELECT list and combined customized and special condition, and later types are
        /// added only when they share that template.
        /// </summary>
        private SCSQueryInput GetPipeSupportQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;
            string specialCondition = string.Empty;

            CMSSPipeSupportType objPipeSupportType = new CMSSPipeSupportType();
            SCSQueryInput scQueryInput = new SCSQueryInput();
            string strFinalCondition = string.Empty;

            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            int count = 0;

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.PipeSupportTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objPipeSupportType = _ContractInfo.PipeSupportTypes[strTypes[i].Trim()];

                    // count is the number of recognized types so far, so an unknown first name
                    // does not keep the next one from setting up the query.
                    if (count == 0)
                    {
                        templateName = objPipeSupportType.Template.ID;

                        sql = "SELECT ";
                        if (!string.IsNullOrEmpty(strSelectList))
                        {
                            sql += objPipeSupportType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            sql += objPipeSupportType.GetFieldSelectionString("*");
                        }

                        specialCondition = objPipeSupportType.SpecialCondition;
                        string strCustCond = objPipeSupportType.CustomizeCondition(strCondition);
                        // With a special condition and no caller condition, only the special
                        // condition is used; otherwise they are joined with " and ".
                        if (!string.IsNullOrEmpty(specialCondition))
                        {
                            if (string.IsNullOrEmpty(strCondition))
                                strFinalCondition = specialCondition;
                            else
                                strFinalCondition = strCustCond + " and " + specialCondition;
                        }
                        else
                            strFinalCondition = strCustCond;
                    }

                    string curTemplateName = objPipeSupportType.Template.ID;
                    string curDBConnName = objPipeSupportType.DBConnectionName;

                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objPipeSupportType.DBTableName, objPipeSupportType.ID);
                    }

                    count++;
                }
            }

            scQueryInput.AddQueryString(sql, strFinalCondition, strSortOrder);

            return scQueryInput;
        }

        // MetalDeckCatalog
        private SCSQueryInput GetMetalDeckQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;

            // The loop rebuilds the SQL selection for each recognized metal deck type, so the last
            // one's GetFieldSelectionString result is the one used.
            CMSSMetalDeckType objMetalDeckType = new CMSSMetalDeckType();
            SCSQueryInput scQueryInput = new SCSQueryInput();

            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.MetalDeckTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objMetalDeckType = _ContractInfo.MetalDeckTypes[strTypes[i].Trim()];

                    if (i == 0)
                    {
                        templateName = objMetalDeckType.Template.ID;
                    }

                    string curTemplateName = objMetalDeckType.Template.ID;
                    string curDBConnName = objMetalDeckType.DBConnectionName;

                    templateName = objMetalDeckType.Template.ID;

                    sql = "SELECT ";
                    if (!string.IsNullOrEmpty(strSelectList))
                    {
                        sql += objMetalDeckType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        sql += objMetalDeckType.GetFieldSelectionString("*");
                    }

                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objMetalDeckType.DBTableName, objMetalDeckType.ID);
                    }

                }
            }

            // The caller's condition goes in unchanged through AddMetalDeckQueryString rather than
            // AddQueryString.
            scQueryInput.AddMetalDeckQueryString(sql, strCondition, strSortOrder);

            return scQueryInput;
        }

        /// <summary>
        /// Same flow as QueryMaterial, with the query input built by GetMetalDeckQueryInput from
        /// metal deck types.
        /// </summary>
        public SCSQueryResult QueryMetalDeck(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;

                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetMetalDeckQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;

                }
                return result;
            }
        }

        /// <summary>
        /// Returns the ID of each master template.
        /// </summary>
        public string[] GetMetalDeckMasterTemplateNames()
        {
            lock (_syncObject)
            {
                string[] MasterTemplateNames = new string[_ContractInfo.MetalDeckMasterCollection.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckMasterTemplate template in _ContractInfo.MetalDeckMasterCollection.Values)
                {
                    MasterTemplateNames[index] = template.ID;
                    index++;
                }

                return MasterTemplateNames;
            }
        }

        public CMSSMetalDeckMasterTemplate GetMetalDeckMasterTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MetalDeckMasterCollection[strName];
            }
        }

        /// <summary>
        /// Entries combine shape and template IDs as "ShapeID:ID", as for section templates.
        /// </summary>
        public string[] GetMetalDeckTemplateNames()
        {
            lock (_syncObject)
            {
                string[] MasterTemplateNames = new string[_ContractInfo.MetalDeckTemplates.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckTemplate template in _ContractInfo.MetalDeckTemplates.Values)
                {
                    string name = template.ShapeID + ":" + template.ID;
                    MasterTemplateNames[index] = name;
                    index++;
                }

                return MasterTemplateNames;
            }
        }

        public CMSSMetalDeckTemplate GetMetalDeckTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MetalDeckTemplates[strName];
            }
        }

        /// <summary>
        /// Entries combine the template ID and the type ID as "TemplateID:TypeID".
        /// </summary>
        public string[] GetMetalDeckTypeNames()
        {
            lock (_syncObject)
            {
                string[] typesNames = new string[_ContractInfo.MetalDeckTypes.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckType metaldeckType in _ContractInfo.MetalDeckTypes.Values)
                {
                    string name = metaldeckType.Template.ID + ":" + metaldeckType.ID;
                    typesNames[index] = name;
                    index++;
                }
                return typesNames;
            }
        }

        public CMSSMetalDeckType GetMetalDeckType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MetalDeckTypes[strName];
            }
        }

        /// <summary>
        /// Finds one metal deck by a designation of the form "Series_tokens", trying each listed
        /// type ID and stopping at the first that returns rows. The designation must contain '_',
        /// or reading splits[1] throws. Token values other than the series name are put into the
        /// SQL unquoted and are not passed through EscapeSqlText.
        /// </summary>
        public SCSQueryResult QuerySingleMetalDeck(string strType, string strDesignation)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                string[] strTypes = strType.Split(',');
                string where = string.Empty;

                foreach (string curType in strTypes)
                {
                    // Parsing does not depend on the type, so every iteration builds the same
                    // series and token conditions.
                    string[] splits = strDesignation.Split('_');
                    string[] cuts = splits[1].Split(' ');
                    where = "where SeriesName = '" + EscapeSqlText(splits[0]) + "'";

                    // Example: "S1_D3 G20X18 CW36" gives SeriesName = 'S1' and D = 3 and Gage = 20
                    // and FPGage = 18 and CW = 36. Tokens are tested for D, then G, then CW, then
                    // T, so a token containing "D" anywhere takes the D branch.
                    for (int i = 0; i < cuts.Length; i++)
                    {
                        if (cuts[i].Contains("D"))
                        {
                            where = where + " and D = " + (cuts[i].TrimStart(new char[]{'D'}));
                        }
                        else if (cuts[i].Contains("G"))
                        {
                            if (cuts[i].Contains("X"))
                            {
                                // TrimStart removes only leading G characters; the rest splits on
                                // 'X' into gage and FPGage, so "G20X18" gives 20 and 18.
                                string temp = cuts[i].TrimStart(new char[] { 'G' });
                                string[] temps = temp.Split('X');
                                where = where + " and Gage = " + temps[0] ;
                                where = where + " and FPGage = " + temps[1];
                            }
                            else
                            where = where + " and Gage = " + (cuts[i].TrimStart(new char[]{'G'}));
                        }
                        else if (cuts[i].Contains("CW"))
                        {
                            where = where + " and CW = " + (cuts[i].Substring(2));
                        }
                        else if (cuts[i].Contains("T"))
                        {
                            where = where + " and T = " + (cuts[i].TrimStart(new char[]{'T'}));
                        }
                    }

                    // An unknown type ID throws from this indexer; the loop has no try/catch.
                    CMSSMetalDeckType objMetalDeckType = _ContractInfo.MetalDeckTypes[curType.Trim()];
                    where = where + " and [" + objMetalDeckType.DBTableName + "].[SeriesID] =  [" + objMetalDeckType.DBSeriesTableName + "].[SeriesID]";

                    // Joins the type table with its series table on SeriesID and adds a computed
                    // Designation column of the form Series_Dd Gg CWc; T and FPGage are not part
                    // of that text.
                    string sql = "SELECT *, RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation  FROM [" + objMetalDeckType.DBTableName  + "], [" + objMetalDeckType.DBSeriesTableName + "] " + where;


                    dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, objMetalDeckType.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        result.QueryID = Guid.NewGuid().ToString();
                        result.Successful = true;
                        result.DataCount = dTable.Rows.Count;
                        result.SingleTableQueryResult = true;
                        result.TypeID = objMetalDeckType.ID;

                        result.TableData = null;
                        result.Table = dTable;

                        break;
                    }
                }

                return result;
            }
        }


        /// <summary>
        /// Applies the designation parsing of QuerySingleMetalDeck to every metal deck type and
        /// returns the IDs of types with matching rows, comma-separated. An empty name returns ""
        /// at once, and the name must contain '_'.
        /// </summary>
        public string FindMetalDeckTypesByMetalDeckName(string strMetalDeckName)
        {
            lock (_syncObject)
            {
                string retVal = string.Empty;

                if ("" == strMetalDeckName)
                    return retVal;

                int typeCount = 0;

                foreach (CMSSMetalDeckType type in _ContractInfo.MetalDeckTypes.Values)
                {
                    string[] splits = strMetalDeckName.Split('_');
                    string[] cuts = splits[1].Split(' ');
                    // The series name is quote-doubled; the numeric token values below are
                    // appended unquoted.
                    string where = "where SeriesName = '" + EscapeSqlText(splits[0]) + "'";

                    for (int i = 0; i < cuts.Length; i++)
                    {
                        if (cuts[i].Contains("D"))
                        {
                            where = where + " and D = " + (cuts[i].TrimStart(new char[] { 'D' }));
                        }
                        else if (cuts[i].Contains("G"))
                        {
                            if (cuts[i].Contains("X"))
                            {
                                string temp = cuts[i].TrimStart(new char[] { 'G' });
                                string[] temps = temp.Split('X');
                                where = where + " and Gage = " + temps[0];
                                where = where + " and FPGage = " + temps[1];
                            }
                            else
                                where = where + " and Gage = " + (cuts[i].TrimStart(new char[] { 'G' }));
                        }
                        else if (cuts[i].Contains("CW"))
                        {
                            where = where + " and CW = " + (cuts[i].Substring(2));
                        }
                        else if (cuts[i].Contains("T"))
                        {
                            where = where + " and T = " + (cuts[i].TrimStart(new char[] { 'T' }));
                        }
                    }

                    where = where + " and [" + type.DBTableName + "].[SeriesID] =  [" + type.DBSeriesTableName + "].[SeriesID]";

                    string sql = "SELECT *, RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation  FROM [" + type.DBTableName + "], [" + type.DBSeriesTableName + "] " + where;

                    DataTable dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, type.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        // typeCount counts matches, so only the first matching type is written
                        // without a leading comma.
                        if (typeCount == 0)
                            retVal = type.ID;
                        else
                            retVal = retVal + "," + type.ID;

                        typeCount++;
                    }
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Looks up a thickness by gage name in a fixed table. The same literal serves as the SQL
        /// table name and as the MaterialTypes key that supplies the connection, so that material
        /// type must be loaded.
        /// </summary>
        public string GetThicknessFromGageForDeck(string strGage)
        {
            lock (_syncObject)
            {

                string retVal = string.Empty;
                string TableName = "ASTM_A510_STANDARD";

                // An empty gage returns "" without querying.
                if ("" == strGage)
                    return retVal;

                string sql = "SELECT Thickness from [" + TableName + "] where name = '" + EscapeSqlText(strGage) + "'";

                DataTable dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, _ContractInfo.MaterialTypes[TableName].DBConnectionName, sql);

                // A value is returned only when exactly one row matches; zero or several matches
                // give "".
                if ((null != dTable) && (1 == dTable.Rows.Count))
                    retVal = dTable.Rows[0][@"Thickness"].ToString();


                return retVal;
            }
        }

        //MetalDeckCatalog
        // For Joist Catalog - 12/3/2013

        public string[] GetJoistDetailTemplateNames(string joistTemplateID)
        {
            // Returns the detail template keys of a joist template, or null when the template is
            // unknown or has no DetailTemplates.
            lock (_syncObject)
            {
                string[] tableNames = null;

                CMSSJoistTemplate joistTemplate = null;
                _ContractInfo.JoistTemplates.TryGetValue(joistTemplateID, out joistTemplate);

                if (joistTemplate != null && joistTemplate.DetailTemplates != null)
                {
                    tableNames = new string[joistTemplate.DetailTemplates.Keys.Count];
                    joistTemplate.DetailTemplates.Keys.CopyTo(tableNames, 0);
                }

                return tableNames;
            }
        }

        /// <summary>
        /// Returns one detail template of a joist template, or null when either the template or the
        /// detail ID is unknown.
        /// </summary>
        public CMSSJoistTemplate GetJoistDetailTemplate(string joistTemplateID, string detailID)
        {
            lock (_syncObject)
            {
                CMSSJoistTemplate jDetailTempl = null;

                CMSSJoistTemplate joistTemplate = null;
                _ContractInfo.JoistTemplates.TryGetValue(joistTemplateID, out joistTemplate);

                if (joistTemplate != null)
                {
                    joistTemplate.DetailTemplates.InnerCollection.TryGetValue(detailID, out jDetailTempl);
                }

                return jDetailTempl;
            }
        }
        //Newly introduced method, parameter is added to get the right joist that satisfied the load
        public SCSQueryResult QuerySingleJoist(string strType, string strDesignation, string strLoadSpec, string strSpan)
        {
            // Finds one joist by designation, trying each listed type ID and stopping at the first
            // with rows. When strLoadSpec names a detail table of the type, that table is joined
            // on Designation, and a non-empty strSpan adds a span filter; otherwise only the joist
            // table is queried.
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                string[] strTypes = strType.Split(',');
                string where = string.Empty;

                foreach (string curType in strTypes)
                {
                    CMSSJoistType objJoistType = _ContractInfo.JoistTypes[curType.Trim()];
                    where = objJoistType.CustomizeCondition(" [" + objJoistType.DBTableName + "].Designation = '" + EscapeSqlText(strDesignation) + "'");
                    string sql = "";
                     //If load is given
                    if (!string.IsNullOrEmpty(strLoadSpec) && objJoistType.FindDetailTableInfo(strLoadSpec) != null)
                    {
                        // FindDetailTableInfo is called twice for the same load spec; the test
                        // above has already ensured it is not null.
                        string TableName = objJoistType.FindDetailTableInfo(strLoadSpec).TableName;
                        sql = "SELECT * FROM [" + objJoistType.DBTableName + "] , [" + TableName + "] ";
                        sql = sql + "where [" + objJoistType.DBTableName + "].Designation = [" + TableName + "].Designation and" + where;
                        
                        //And if span also is given it is added here
                        if (!string.IsNullOrEmpty(strSpan) )
                        {
                        // strSpan is appended unquoted and is not passed through EscapeSqlText, so
                        // it must be a plain number such as "30".
                        sql = sql + "and span = " + strSpan;
                        }
                    }
                    else
                    {
                        sql = "SELECT * FROM [" + objJoistType.DBTableName + "]";
                        sql = sql + "where " + where;
                    }

                    // Database errors and unknown type IDs reach the caller; this method has no
                    // try/catch.
                    dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, objJoistType.DBConnectionName, sql);
                    if (dTable != null && dTable.Rows.Count > 0)
                    {
                        result.QueryID = Guid.NewGuid().ToString();
                        result.Successful = true;
                        result.DataCount = dTable.Rows.Count;
                        result.SingleTableQueryResult = true;
                        result.TypeID = objJoistType.ID;

                        result.TableData = null;
                        result.Table = dTable;

                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Same flow as QueryMaterial, with the query input built by GetJoistQueryInput from joist
        /// types.
        /// </summary>
        public SCSQueryResult QueryJoistMaster(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;

                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetJoistQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;
                }

                return result;
            }
        }

        // Customized query to get the various factors needed for design of joist
        public SCSQueryResult GetFactorsFromJoistMapper(string joistDepth, string strType)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = new SCSQueryInput();

                try
                {
                    // The type ID argument is empty, as this query does not belong to a catalog
                    // type.
                    scQueryInput.AddToDBConnectionInfo("JoistDatabase", "[JOIST_DEFAULT_PROPERTIES]","");
                    scQueryInput.AddQueryString("select * ", "JoistDepth = " + joistDepth + " and Types = '" + EscapeSqlText(strType) + "'", "");
                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                        result.TableData = null;
                        result.Table = dTable;
                }

                return result;
            }
        }
        /// <summary>
        /// Runs the caller's SQL text verbatim on the connection of the named joist type; the type
        /// only chooses the connection. An unknown type gives a successful result with no table and
        /// a count of 0. Results are never parked.
        /// </summary>
        public SCSQueryResult QueryJoist(string strType,  string strSQL, string strOrderByClause)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;

                try
                {
                    if (_ContractInfo.JoistTypes.ContainsKey(strType.Trim()))
                    {
                        CMSSJoistType jType = _ContractInfo.JoistTypes[strType.Trim()];

                        dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, jType.DBConnectionName, strSQL);
                    }
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                    return result;
                }

                result.QueryID = Guid.NewGuid().ToString();
                result.Successful = true;
                if (dTable != null)
                {
                    result.DataCount = dTable.Rows.Count;
                }
                else
                {
                    result.DataCount = 0;
                }


                    result.TableData = null;
                        result.Table = dTable;


                return result;
            }
        }
         /// <summary>
         /// Queries a joist detail table chosen by the load spec. Each requested field is checked
         /// against the properties of detail template propID: known properties are kept only if
         /// they carry the DB link attribute and are written with GetFieldStringForSQL, while
         /// unknown names are passed through as written. Example: "A,B,X" with A linked, B not
         /// linked and X unknown gives "A-expression , X".
         /// </summary>
         public SCSQueryResult QueryJoistDetails(string strType, string strLoadSpec, string propID, string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;

                try
                {
                    if (_ContractInfo.JoistTypes.ContainsKey(strType.Trim()))
                    {
                        CMSSJoistType jType = _ContractInfo.JoistTypes[strType.Trim()];
                        
                        string sql;
                        // An unknown load spec makes FindDetailTableInfo return nothing usable and
                        // this line throw, which the catch turns into an unsuccessful result; a
                        // null strFields fails the same way at the Split below.
                        string tableName = jType.FindDetailTableInfo(strLoadSpec).TableName;
                        sql = "SELECT ";

                        string[] strFieldList = strFields.Split(',');
                        StringBuilder strFieldsSB = new StringBuilder();
                        bool firstOne = true;
                        foreach (string FieldName in strFieldList)
                        {
                            SCSProperty prop = null;
                            jType.Template.DetailTemplates[propID].Properties.InnerCollection.TryGetValue(FieldName, out prop);
                            if (null != prop)
                            {
                                if ((null != prop.Attributes) && prop.CheckAttribute(SCSProperty.DBLinkAttribute,null))
                                {
                                    if (!firstOne)
                                        strFieldsSB.Append(" , ");

                                    strFieldsSB.Append(prop.GetFieldStringForSQL());

                                    if (firstOne)
                                        firstOne = false;
                                }
                            }
                            else
                            {
                                if (!firstOne)
                                    strFieldsSB.Append(" , ");

                                strFieldsSB.Append(FieldName);

                                if (firstOne)
                                    firstOne = false;
                            }
                        }

                        // If every requested field was dropped, all columns are selected instead.
                        if (strFieldsSB.Length > 0)
                        {
                            sql += strFieldsSB.ToString() + " from [" + tableName + "] ";
                        }
                        else
                        {
                            sql += "* from [" + tableName + "] ";
                        }
                        // Unlike QueryMaterialDetails, no obsolete filter is added; the condition
                        // is used exactly as given.
                        if (!string.IsNullOrEmpty(strCondition))
                        {
                            sql += " where " + strCondition;
                        }

                        if (!string.IsNullOrEmpty(strSortOrder))
                        {
                            sql += " order by " + strSortOrder;
                        }

                        dTable = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, jType.DBConnectionName, sql);
                    }
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                    return result;
                }

                result.QueryID = Guid.NewGuid().ToString();
                result.Successful = true;
                if (dTable != null)
                {
                    result.DataCount = dTable.Rows.Count;
                }
                else
                {
                    result.DataCount = 0;
                }

                if (bDistributed)
                {
                    result.TableData = dTable;
                    if (dTable != null)
                    {
                        result.Table = dTable.Clone();
                    }

                    _queryHolder.Add(result.QueryID, result);
                }
                else
                {
                    result.TableData = null;
                    result.Table = dTable;
                }

                return result;
            }
        }

        /// <summary>
        /// Like GetMaterialQueryInput: the SQL selection is rebuilt for each recognized joist type,
        /// so the last one's selection is used, and the caller's condition goes in unchanged
        /// through AddQueryString.
        /// </summary>
        private SCSQueryInput GetJoistQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;

            CMSSJoistType objJoistType = new CMSSJoistType();
            SCSQueryInput scQueryInput = new SCSQueryInput();

            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.JoistTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objJoistType = _ContractInfo.JoistTypes[strTypes[i].Trim()];

                    if (i == 0)
                    {
                        templateName = objJoistType.Template.ID;
                    }

                    string curTemplateName = objJoistType.Template.ID;
                    string curDBConnName = objJoistType.DBConnectionName;

                    templateName = objJoistType.Template.ID;

                    sql = "SELECT ";
                    if (!string.IsNullOrEmpty(strSelectList))
                    {
                        sql += objJoistType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        sql += objJoistType.GetFieldSelectionString("*");
                    }

                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objJoistType.DBTableName, objJoistType.ID);
                    }

                }
            }

            scQueryInput.AddQueryString(sql, strCondition, strSortOrder);

            return scQueryInput;
        }

        /// <summary>
        /// Returns the ID of each joist master template.
        /// </summary>
        public string[] GetJoistMasterTemplateNames()
        {
            lock (_syncObject)
            {
                string[] MasterTemplateNames = new string[_ContractInfo.JoistMasterCollection.Keys.Count];
                int index = 0;
                foreach (CMSSJoistMasterTemplate template in _ContractInfo.JoistMasterCollection.Values)
                {
                    MasterTemplateNames[index] = template.ID;
                    index++;
                }

                return MasterTemplateNames;
            }
        }

        public CMSSJoistMasterTemplate GetJoistMasterTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.JoistMasterCollection[strName];
            }
        }
        //Newly introduced 4/5/2013 - JoistCatalog

        public string[] GetJoistTemplateNames()
        {
            // Lists only templates that are not girders, as "MasterTemplateID:ID";
            // GetGirderTemplateNames lists the rest, and both read the same JoistTemplates
            // collection.
            lock (_syncObject)
            {
                List<string> j_namelist = new List<string>();
                int j_index = 0;
                foreach (CMSSJoistTemplate joist in _ContractInfo.JoistTemplates.Values)
                {
                    if (!joist.IsGirder)
                    {
                        string name = joist.MasterTemplateID + ":" + joist.ID;
                        j_namelist.Add(name);
                        j_index++;
                    }
                }

                return j_namelist.ToArray();
            }
        }

        public string[] GetGirderTemplateNames()
        {
            lock (_syncObject)
            {
                List<string> g_namelist = new List<string>();
                int g_index = 0;
                foreach (CMSSJoistTemplate joist in _ContractInfo.JoistTemplates.Values)
                {
                    if (joist.IsGirder)
                    {
                        string name = joist.MasterTemplateID + ":" + joist.ID;
                        g_namelist.Add(name);
                        g_index++;
                    }
                }

                return g_namelist.ToArray();
            }
        }


        /// <summary>
        /// Joists and girders share one collection, so this single lookup serves both name lists.
        /// </summary>
        public CMSSJoistTemplate GetJoistOrGirderTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.JoistTemplates[strName];
            }
        }

        public string[] GetJoistTypeNames()
        {
            // Lists joist types that are not girders, as "TemplateID:TypeID"; GetGirderTypeNames
            // lists the girder ones.
            lock (_syncObject)
            {
                List<string> j_namelist = new List<string>();
                int j_index = 0;
                foreach (CMSSJoistType joist in _ContractInfo.JoistTypes.Values)
                {
                    if (!joist.IsGirder)
                    {
                        string name = joist.Template.ID + ":" + joist.ID;
                        j_namelist.Add(name);
                        j_index++;
                    }
                }

                return j_namelist.ToArray();
            }
        }

        public string[] GetGirderTypeNames()
        {
            lock (_syncObject)
            {
                List<string> g_namelist = new List<string>();
                int g_index = 0;
                foreach (CMSSJoistType joist in _ContractInfo.JoistTypes.Values)
                {
                    if (joist.IsGirder)
                    {
                        string name = joist.Template.ID + ":" + joist.ID;
                        g_namelist.Add(name);
                        g_index++;
                    }
                }

                return g_namelist.ToArray();
            }
        }

        public CMSSJoistType GetJoistOrGirderType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.JoistTypes[strName];
            }
        }
        // Joist Catalog ends

        #region Antenna Catalog
        public string[] GetAntennaTemplateNames()
        {
            // Raw keys of AntennaTemplates, usable directly with GetAntennaTemplate.
            lock (_syncObject)
            {
                string[] MasterTemplateNames = new string[_ContractInfo.AntennaTemplates.Keys.Count];
                _ContractInfo.AntennaTemplates.Keys.CopyTo(MasterTemplateNames, 0);

                return MasterTemplateNames;
            }
        }

        public CMSSAntennaTemplate GetAntennaTemplate(string strName)
        {
            lock (_syncObject)
            {
                CMSSAntennaTemplate templateToRet;
                templateToRet = _ContractInfo.AntennaTemplates[strName];
                return templateToRet;
            }
        }

        /// <summary>
        /// Raw keys of AntennaTypes, usable as type IDs in QueryAntenna.
        /// </summary>
        public string[] GetAntennaTypeNames()
        {
            lock (_syncObject)
            {
                string[] titleNames = new string[_ContractInfo.AntennaTypes.Keys.Count];
                _ContractInfo.AntennaTypes.Keys.CopyTo(titleNames, 0);
                return titleNames;
            }
        }

        public CMSSAntennaType GetAntennaType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.AntennaTypes[strName];
            }
        }

        /// <summary>
        /// Same flow as QueryMaterial, with the query input built by GetAntennaQueryInput from
        /// antenna types.
        /// </summary>
        public SCSQueryResult QueryAntenna(string strType, string strSelectList, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult result = new SCSQueryResult();
                DataTable dTable = null;
                SCSQueryInput scQueryInput = null;
                try
                {
                    string[] strTypes = strType.Split(',');
                    scQueryInput = GetAntennaQueryInput(strTypes, strSelectList, strCondition, strSortOrder);

                    dTable = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, scQueryInput);
                }
                catch
                {
                    result.Successful = false;
                    result.QueryID = "";
                    result.DataCount = 0;
                }

                if (dTable != null)
                {
                    result.QueryID = Guid.NewGuid().ToString();
                    result.Successful = true;
                    result.DataCount = dTable.Rows.Count;

                    if (scQueryInput.SingleTableQuery)
                    {
                        result.SingleTableQueryResult = true;
                        result.TypeID = (scQueryInput.Values.ElementAt(0)).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        result.SingleTableQueryResult = false;
                        result.TypeID = string.Empty;
                    }

                    if (bDistributed)
                    {
                        result.TableData = dTable;
                        result.Table = dTable.Clone();

                        _queryHolder.Add(result.QueryID, result);
                    }
                    else
                    {
                        result.TableData = null;
                        result.Table = dTable;
                    }

                    return result;
                }
                return result;
            }
        }

        /// <summary>
        /// Like GetSectionQueryInput, the first recognized type fixes the template and SELECT list,
        /// and later types are added only when they share that template; the caller's condition is
        /// used unchanged, with no customized or special condition.
        /// </summary>
        private SCSQueryInput GetAntennaQueryInput(string[] strTypes, string strSelectList, string strCondition, string strSortOrder)
        {
            string sql = string.Empty;
            string templateName = string.Empty;

            CMSSAntennaType objAntennaType = new CMSSAntennaType();
            SCSQueryInput scQueryInput = new SCSQueryInput();
            string strFinalCondition = string.Empty;

            if (strTypes.Length == 1) scQueryInput.SingleTableQuery = true;

            int count = 0;

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.AntennaTypes.ContainsKey(strTypes[i].Trim()))
                {
                    objAntennaType = _ContractInfo.AntennaTypes[strTypes[i].Trim()];

                    if (count == 0)
                    {
                        templateName = objAntennaType.Template.ID;

                        sql = "SELECT ";
                        if (!string.IsNullOrEmpty(strSelectList))
                        {
                            sql += objAntennaType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            sql += objAntennaType.GetFieldSelectionString("*");
                        }
                    }

                    string curTemplateName = objAntennaType.Template.ID;
                    string curDBConnName = objAntennaType.DBConnectionName;

                    if (templateName == curTemplateName)
                    {
                        scQueryInput.AddToDBConnectionInfo(curDBConnName, objAntennaType.DBTableName, objAntennaType.ID);
                    }

                    count++;
                }
            }

            strFinalCondition = strCondition;
            scQueryInput.AddQueryString(sql, strFinalCondition, strSortOrder);

            return scQueryInput;
        }
        #endregion

        #region StaadXML
        /// <summary>
        /// Creates a new directory under a fixed temp root, named "F_" followed by 12 random
        /// characters, and returns its full path. CreateDirectory also creates missing parent
        /// folders and does not fail if the folder already exists.
        /// </summary>
        public string GenerateServerPathStaad()
        {
            string fileID = Guid.NewGuid().ToString();
            string pathRoot = "C:\\StaadTemp" + "\\F_" + GenerateName(12);

            System.IO.Directory.CreateDirectory(pathRoot);
             return pathRoot; 
        }

        /// <summary>
        /// A single Random shared by every instance of this class, so all sessions draw names from
        /// the same sequence.
        /// </summary>
        static Random random = new Random();
        /// <summary>
        /// Picks each character from 36 digits and uppercase letters: length 12 gives names such as
        /// "7QK2M0ZB4X1C", with 36^12 possible values.
        /// </summary>
        static string GenerateName(int length)
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var array = new char[length];

            for (int i = 0; i < length; i++)
            {
                array[i] = chars[random.Next(chars.Length)];
            }

            return new string(array);
        }

         /// <summary>
         /// Stores the directory part of ServerPath, so pass a file path: "X\\F_ABC\\model.xml"
         /// stores "X\\F_ABC", while a folder path without a trailing separator stores its parent.
         /// A fileID that is already stored makes Add throw; otherwise it returns true.
         /// </summary>
         public bool UpdateStaadFileHolder(string fileID, string ServerPath)
        {
            _staadFileInfoHolder.Add(fileID, System.IO.Path.GetDirectoryName(ServerPath));
            return true;
         }

        /// <summary>
        /// fileExt is used as a Directory.GetFiles search pattern, such as "*.xml", and the
        /// returned paths are full paths. An unknown fileID throws from the dictionary indexer.
        /// </summary>
        public string[] GetStaadFiles(string fileID, string fileExt)
        {
            string directoryToRead = _staadFileInfoHolder[fileID];
            string [] fileArray = Directory.GetFiles(directoryToRead, fileExt);

            return fileArray;
        }
#endregion
     }
}
