/*
 * Serves one client session of a structural property catalog over WCF. Initialize loads sections,
 * materials, shapes, metal decks, joists, pipe supports, antennas, unit systems and conventions
 * for a data version and culture into the session's SpcServerContractInfo through
 * SCDBManagerSingleton, and the later getters and queries read those collections. Query methods
 * turn type names, field lists and conditions into SQL text run through the same singleton; they
 * return either the whole table or, when distributed, only its schema while the rows wait in
 * _queryHolder under a GUID for GetQueryData and ReleaseQuery. File transfers follow a start,
 * repeated chunk, end sequence whose open streams live in _fileTransferInfoHolder under a GUID
 * transfer ID. Named filters kept in _filters can be made active and are passed to the loader by
 * the filtered Initialize. The service runs one instance per session with concurrent calls
 * allowed, so most members serialise on _syncObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.ServiceModel;
using System.Security.Cryptography;

using System.IO;
using System.Globalization;

using System.Data;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// The class handles asynchromous query 
    /// Data Table is returned directly; 
    /// Distributed Query returns DataSet and then data are sent one DataRow at a time
    /// By calling ReleaseQuery method will release data held for paired query
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SpcServerContract : ISpcServerContract
    {
        #region Runtime member variables
        //for scene-specific custom section/material catalog
        private SCSFilter _activeFilter = null;
         //Filters - dictionary will be used to query filter by filter name
        private Dictionary<string, SCSFilter> _filters = new Dictionary<string, SCSFilter>();

        //Culture - current culture string, used for local
        private string _currentCulture = "en-US";

        //For thread synchronization
        private object _syncObject = new object();

        //Query Holder - used to hold DataSet for distributed query
        private Dictionary<string, SCSQueryResult> _queryHolder
            = new Dictionary<string, SCSQueryResult>();

        //Catalog data container/databinding class
        private SpcServerContractInfo _ContractInfo = new SpcServerContractInfo();

        //File Transfer - used to hold file transfer session info
        private Dictionary<string, SCSFileTransferInfo> _fileTransferInfoHolder
            = new Dictionary<string, SCSFileTransferInfo>();

        //Data version
        private string _dataVersion = String.Empty;

        //Error Stack -used to hold error/warning info
        private SCSErrorStack _errorStack = new SCSErrorStack();

        //for base selection/combination config file location
        private string _configPath = String.Empty;

        //--for OBE5050--
        private Dictionary<string, string> _staadFileInfoHolder
            = new Dictionary<string, string>();

        /// <summary>
        /// When set, Initialize copies this flag onto the database manager before loading, so it
        /// takes effect only from the next Initialize. The manager is reached through a static
        /// Instance, so every session writes to the same object and the last session to initialise
        /// decides its value.
        /// </summary>
        public bool RaiseHiddenExceptions = false;

        #endregion

        #region Contructors

        /// <summary>
        /// Leaves _configPath empty, so Initialize skips SetConfigFile and the database manager
        /// keeps whatever configuration file it already has.
        /// </summary>
        public SpcServerContract()
        {
        }
        public SpcServerContract(string configPath)
        {
            // Each Initialize joins this folder with a single backslash and CatalogConfig.xml, so
            // a folder X becomes X\CatalogConfig.xml, and hands that file to the database manager
            // before checking its configuration.
            this._configPath = configPath;
        }

        #endregion

        #region New member functions for release 05.06

        //Update Database from Data table
        public string UpdateDBusingDataTable(string strVersion, string strConnectionName, DataTable deltaTable)
        {
            // Passes straight through to the database manager without taking the lock; the caller
            // supplies version and connection name explicitly instead of using this session's
            // _dataVersion.
            return SCDBManagerSingleton.Instance.UpdateDBusingDataTable(strVersion, strConnectionName, deltaTable);
        }

        public bool IsCustomCatalog(string catalogVersion)
        {
            // Also a direct pass-through that takes the version from the caller rather than from
            // _dataVersion, so it can be asked about any catalog version, not only the loaded one.
            return SCDBManagerSingleton.Instance.IsCustomCatalog(catalogVersion);
        }

        //for both section and material query, a query input class will be returned to
        //DBManager class.  Here group by Template ID will be used to make sure query will
        //not be performed across different template tables
        private SCSQueryInput GetSectionQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            // Builds the SELECT and WHERE from the first recognised type only. Later types add
            // just their connection, table and ID, and only when their template ID equals the
            // first one's, so a list that mixes templates narrows to the first template's group.
            // Unrecognised names are skipped without error, and if none is recognised the command
            // and condition stay empty.
            string strSQLCommand = String.Empty;
            string strCurTemplID = String.Empty;
            SCSSectionType curType = new SCSSectionType();
            SCSQueryInput curInput = new SCSQueryInput();
            string strConditionString = String.Empty;

            // SingleTableQuery depends only on how many names were passed, so a single unknown
            // name still sets it even though no table is added to the input.
            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            // k counts recognised types, which separates the first match (it fixes template,
            // select text and condition) from every later match.
            int k = 0;
            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.SectionTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curType = _ContractInfo.SectionTypes[strTypes[i].Trim()];
                    if (k == 0)
                    {
                        strCurTemplID = curType.Template.ID;
                        strSQLCommand = "SELECT ";
                        if (!String.IsNullOrEmpty(strSelectList))
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString("*");
                        }

                        // Condition merge example: user condition "Depth > 10" with special
                        // condition "S = 1" gives CustomizeCondition("Depth > 10") + " and S = 1".
                        // With no user condition only "S = 1" is used, and without a special
                        // condition the customised user condition stands alone.
                        string strPreCondition = curType.SpecialCondition;
                        string strTempCondition = curType.CustomizeCondition(strCondition);
                        if (!String.IsNullOrEmpty(strPreCondition))
                        {
                            if (String.IsNullOrEmpty(strCondition))
                            {
                                strConditionString = strPreCondition;
                            }
                            else
                            {
                                strConditionString = strTempCondition + " and " + strPreCondition;
                            }
                        }
                        else
                        {
                            strConditionString = strTempCondition;
                        }
                    }
                    string strInsideTemplID = curType.Template.ID;
                    string strDBConnectName = curType.DBConnectionName;
                    // On the first match this compares the template ID with itself and passes; for
                    // later matches it keeps only types whose template is the first one's.
                    if (strCurTemplID == strInsideTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strDBConnectName, curType.DBTableName, curType.ID);
                    }
                    k++;
                }
            }
            // The sort order is passed through untouched; SCSQueryInput decides how command,
            // condition and sort are joined into the final SQL.
            curInput.AddQueryString(strSQLCommand, strConditionString, strSortOrder);

            return curInput;
        }

        private SCSQueryInput GetMaterialQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            // Unlike the section builder, the select text is rebuilt for every recognised type, so
            // the field selection of the last recognised type is the one sent. No special
            // condition or CustomizeCondition is applied to strCondition here.
            string strSQLCommand = String.Empty;

            SCSMaterialType curMatType = new SCSMaterialType();
            SCSQueryInput curInput = new SCSQueryInput();
            
            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.MaterialTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curMatType = _ContractInfo.MaterialTypes[strTypes[i].Trim()];

                    // Both template IDs are read from the same type, so the check below passes for
                    // each recognised type and every one of them is added to the connection info.
                    string strInsideMatTemplID = curMatType.Template.ID;
                    string strMatDBConnectName = curMatType.DBConnectionName;
                    string strInputMatTempID = curMatType.Template.ID;
                    strSQLCommand = "SELECT ";
                    if (!String.IsNullOrEmpty(strSelectList))
                    {
                        strSQLCommand = strSQLCommand + curMatType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        strSQLCommand = strSQLCommand + curMatType.GetFieldSelectionString("*");
                    }

                    if (strInputMatTempID == strInsideMatTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strMatDBConnectName, curMatType.DBTableName, curMatType.ID);
                    }
                }
            }

            // curMatType here is the last recognised type, or the freshly constructed default when
            // no name matched. A density detail table on it switches the whole query to
            // AddMaterialQueryString.
            if (curMatType.DetailTableInfo.ContainsKey("DensityTableName"))
            {
                 curInput.AddMaterialQueryString(strSQLCommand, strCondition, strSortOrder);
            }
            else
            {
                curInput.AddQueryString(strSQLCommand, strCondition, strSortOrder);
            }

            return curInput;
        }

        //for proper catalog release, this data checksum service is added. 05/06/08
        private string CalculateFileMD5(string strPathName)
        {
            // A missing file returns an empty string, which CheckFileMD5 reads as a failed match;
            // otherwise the whole file is read and hashed.
            FileInfo oFile = new FileInfo(strPathName);
            if (!oFile.Exists)
            {
                return string.Empty;
            }
            Stream fileStream = null;
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hashValue = null;
            // The file is opened read-only, so other readers are not blocked from sharing it for
            // reading while the hash is computed.
            fileStream = new FileStream(strPathName, FileMode.Open, FileAccess.Read);
            hashValue = md5.ComputeHash(fileStream);
            fileStream.Close();

            return ByteArrayToString(hashValue);
        }

        private string ByteArrayToString(byte[] arrInput)
        {
            // The capacity is only a starting size. Each byte adds two characters, so a 16-byte
            // MD5 hash yields a 32-character string.
            StringBuilder sb = new StringBuilder(arrInput.Length);
            for (int i = 0; i < arrInput.Length; i++)
            {
                // X2 pads to two uppercase hex digits, e.g. byte 10 gives "0A"; the final
                // ToLowerInvariant makes the whole result lowercase, e.g. "0a".
                sb.Append(arrInput[i].ToString("X2"));
            }
            return sb.ToString().ToLowerInvariant();
        }

        //escapes a value used inside a quoted SQL string literal
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit between quotes in SQL text: a'b
            // becomes a''b. A null value is returned as null, which string concatenation then
            // renders as nothing.
            return value == null ? value : value.Replace("'", "''");
        }

        //returns a plain numeric value for SQL, or NULL when the value is not a plain number
        private static string SqlNumber(string value)
        {
            // Accepts only optional surrounding whitespace, an optional sign and a decimal point
            // under the invariant culture, and then returns the original text unchanged rather
            // than a reformatted number. Example: " -2.5 " comes back as is, while "1,000", "1e3",
            // "12abc" and null all become NULL.
            decimal d;
            return decimal.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d) ? value : "NULL";
        }

        //checks that a file path lies inside the data directory of the current data version
        private bool IsInDataDir(string fileFullName)
        {
            // Normalises the data directory to a full path ending in exactly one separator, so a
            // sibling folder sharing the prefix fails: with data dir ...\Data, a file in
            // ...\DataOld does not start with ...\Data\. Segments such as .. in the file name are
            // resolved by GetFullPath first, and the comparison ignores case.
            string dataDir = Path.GetFullPath(SCDBManagerSingleton.Instance.GetDataDir(_dataVersion))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(fileFullName).StartsWith(dataDir, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region ISpcServerContract Members

        /// <summary>
        /// Loads the whole, unfiltered catalog for a data version. The error stack is cleared and
        /// the active filter dropped before the lock, so those resets happen even when
        /// configuration then fails and false is returned.
        /// </summary>
        public bool Initialize(string strDataVersion, string strCulture)
        {
            //clear error stack
            _errorStack.ClearAll();

            // _dataVersion is set outside the lock and then passed by ref below, so the database
            // manager may replace it with the version it actually loaded.
            _dataVersion = strDataVersion;
            _activeFilter = null;   //no filter
            lock (_syncObject)
            {
                // An empty culture keeps the previous one for now; the final session culture is
                // taken from the by-ref value after loading anyway.
                if (!String.IsNullOrEmpty(strCulture))
                {
                    _currentCulture = strCulture;
                }
                // Pointing the manager at the config file must come before IsProperlyConfigured,
                // which judges the configuration just set.
                if (!String.IsNullOrEmpty(this._configPath))
                {
                    string strConfig = this._configPath + "\\CatalogConfig.xml";
                    SCDBManagerSingleton.Instance.SetConfigFile(strConfig);
                }

                //check db manager configuration - return false if no configure
                if (!SCDBManagerSingleton.Instance.IsProperlyConfigured())
                {
                    //errors should have been inserted into error stack during db manager configuration update
                    return false;
                }

                // The info object is initialised before its collections are handed by reference to
                // the loader below.
                _ContractInfo.Initialize();

                // Copied before loading so the flag applies to this load.
                SCDBManagerSingleton.Instance.RaiseHiddenExceptions = RaiseHiddenExceptions;

                // Every catalog collection is passed by ref, so the manager can fill or replace
                // each one. strCulture is also by ref, and its value after the call becomes the
                // session culture, overriding the earlier assignment.
                SCDBManagerSingleton.Instance.GetScoreDatabase(
                    ref _dataVersion,
                    ref strCulture,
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

                this._currentCulture = strCulture;
                return true;
            }

        }

        /// <summary>
        /// Unlike the other overload, this one does not clear the error stack, and with a null or
        /// unnamed filter it keeps whichever filter was already active, so what gets loaded depends
        /// on earlier filter calls. The culture is only taken from the by-ref value after loading.
        /// </summary>
        public bool Initialize(string strDataVersion, string strCulture, SCSFilter filter)
        {
            _dataVersion = strDataVersion;
            lock (_syncObject)
            {
                if (!String.IsNullOrEmpty(this._configPath))
                {
                    string strConfig = this._configPath + "\\CatalogConfig.xml";
                    SCDBManagerSingleton.Instance.SetConfigFile(strConfig);
                }

                //check db manager configuration - return false if no configure
                if (!SCDBManagerSingleton.Instance.IsProperlyConfigured())
                {
                    //errors should have been inserted into error stack during db manager configuration
                    return false;
                }

                //Add filter to filter list if it does not exist in the list
                if (filter != null && !String.IsNullOrEmpty(filter.Name) && !this._filters.ContainsKey(filter.Name))
                {
                    // A new name stores a fresh instance filled by Copy from the caller's filter,
                    // and that stored instance becomes active.
                    SCSFilter tempFilter = new SCSFilter();
                    tempFilter.Copy(filter);
                    this._filters.Add(filter.Name, tempFilter);
                    this._activeFilter = tempFilter;
                }
                else if (filter != null && !String.IsNullOrEmpty(filter.Name))
                {
                    // For a known name the stored filter becomes active and the passed filter's
                    // contents are ignored; UpdateFilter is the way to change a stored filter.
                    this._activeFilter = this._filters[filter.Name];
                }

                _ContractInfo.Initialize();

                SCDBManagerSingleton.Instance.RaiseHiddenExceptions = RaiseHiddenExceptions;

                // The active filter, which may be null, is handed to the manager together with the
                // same by-ref collections as the unfiltered load.
                SCDBManagerSingleton.Instance.GetFilteredScoreDatabase(
                    ref _dataVersion,
                    ref strCulture,
                    this._activeFilter,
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

                 this._currentCulture = strCulture;

                return true;
            }
        }

        /// <summary>
        /// Returns 0 when added and 1 when the name is taken, leaving the existing filter
        /// untouched. A null filter throws on the Name access, and adding does not make the filter
        /// active or reload anything.
        /// </summary>
        public int AddFilter(SCSFilter filter)
        {
            lock (_syncObject)
            {
                int nReturn = 0;
                if (!this._filters.ContainsKey(filter.Name))
                {
                    // The stored object is a new instance filled by Copy, not the caller's
                    // reference.
                    SCSFilter tempFilter = new SCSFilter();
                    tempFilter.Copy(filter);
                    this._filters.Add(filter.Name, tempFilter);
                }
                else
                {
                    nReturn = 1;    //filter name already exist
                }

                return nReturn;
            }
        }

        /// <summary>
        /// Returns the stored instance itself, or null for an unknown name; in-process changes to
        /// it therefore reach the filter list, and the active filter too when it is the same
        /// object.
        /// </summary>
        public SCSFilter GetFilter(string filterName)
        {
            lock (_syncObject)
            {
                SCSFilter value = null;
                if (this._filters.ContainsKey(filterName))
                {
                    this._filters.TryGetValue(filterName, out value);
                }

                return value;
            }
        }

        /// <summary>
        /// Copies the new contents into the stored instance instead of replacing it, so an active
        /// filter with this name changes as well. The catalog is not reloaded; only Initialize does
        /// that. Returns 0 on success and -1 for an unknown name.
        /// </summary>
        public int UpdateFilter(string filterName,
            SCSFilter filter)
        {
            lock (_syncObject)
            {
                int nReturn = 0;
                SCSFilter value = null;
                if (this._filters.ContainsKey(filterName))
                {
                    this._filters.TryGetValue(filterName, out value);
                    value.Copy(filter);
                }
                else
                {
                    return -1;  //filter name not exist
                }

                return nReturn;
            }
        }

        /// <summary>
        /// Returns 0 on removal and 1 for an unknown name, a different code from UpdateFilter's -1
        /// for the same case.
        /// </summary>
        public int RemoveFilter(string filterName)
        {
            lock (_syncObject)
            {
                int nReturn = 0;
                if (this._filters.ContainsKey(filterName))
                {
                    // The active filter is cleared first when it carries this name, so no active
                    // reference outlives its list entry.
                    if (this._activeFilter != null && this._activeFilter.Name == filterName)
                    {
                        this._activeFilter = null;
                    }
                    this._filters.Remove(filterName);
                }
                else
                {
                    return 1;   //filter name not exist
                }

                return nReturn;
            }
        }

        /// <summary>
        /// TryGetValue writes straight into the field. Returns 0 when found and 1 otherwise; on an
        /// unknown name the lookup is skipped and the current active filter is kept. The loaded
        /// catalog is not refreshed here.
        /// </summary>
        public int SetActiveFilter(string filterName)
        {
            lock (_syncObject)
            {
                int nReturn = 0;
                if (this._filters.ContainsKey(filterName))
                {
                    this._filters.TryGetValue(filterName, out this._activeFilter);
                }
                else
                {
                    nReturn = 1;
                }

                return nReturn;
            }
        }

        /// <summary>
        /// Looks the name up in the filter list exactly as GetFilter does, returning null when
        /// absent.
        /// </summary>
        public SCSFilter GetActiveFilter(string filterName)
        {
            lock (_syncObject)
            {
                SCSFilter value = null;
                if (this._filters.ContainsKey(filterName))
                {
                    this._filters.TryGetValue(filterName, out value);
                }

                return value;
            }
        }

        /// <summary>
        /// Clears the active filter without removing it from the list and always returns 1.
        /// </summary>
        public int RemoveActiveFilter()
        {
            lock (_syncObject)
            {
                this._activeFilter = null;
                return 1;
            }
        }

        /// <summary>
        /// Each entry is ShapeID:TemplateID. The array is sized from the key count and filled from
        /// the values in their enumeration order, so the collection keys themselves are not
        /// returned.
        /// </summary>
        public string[] GetSectionTemplateNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.SectionTemplates.Keys.Count];
                int index = 0;
                foreach (SCSSectionTemplate sTemplate in _ContractInfo.SectionTemplates.Values)
                {
                    // EndUserName="Shape:Template;"
                    string sData = sTemplate.ShapeID + ":" + sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        /// <summary>
        /// Returns the live template object held by the session's catalog, indexed by its key.
        /// </summary>
        public SCSSectionTemplate GetSectionTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.SectionTemplates[strName];
            }
        }

        /// <summary>
        /// Returns the raw keys, unlike the section template list, which formats entries as shape
        /// and template pairs.
        /// </summary>
        public string[] GetMaterialTemplateNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.MaterialTemplates.Keys.Count];
                _ContractInfo.MaterialTemplates.Keys.CopyTo(sArray, 0);
                return sArray;
            }
        }

        public SCSMaterialTemplate GetMaterialTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MaterialTemplates[strName];
            }
        }

        public string[] GetMaterialTypeNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.MaterialTypes.Keys.Count];
                _ContractInfo.MaterialTypes.Keys.CopyTo(sArray, 0);
                return sArray;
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
        /// Entries are TemplateID:TypeID built from each value, in the values' enumeration order.
        /// </summary>
        public string[] GetSectionTypeNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.SectionTypes.Keys.Count];
                int index = 0;
                foreach (SCSSectionType sType in _ContractInfo.SectionTypes.Values)
                {
                    // EndUserName="TemplateName:TypeName;" e.g.  "AISC_Metric_3.0:W18X35"
                    string sData = sType.Template.ID + ":" + sType.ID; ;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public SCSSectionType GetSectionType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.SectionTypes[strName];
            }
        }

        public string[] GetTablePropertyTypeNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.TablePropertyTypes.Keys.Count];
                _ContractInfo.TablePropertyTypes.Keys.CopyTo(sArray, 0);
                return sArray;
            }
        }

        public SCSTablePropertyType GetTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.TablePropertyTypes[strName];
            }
        }

        /// <summary>
        /// Reads AvailableValues directly from the property type stored under strName.
        /// </summary>
        public SCSTablePropertyCollection GetAvailableValueOfTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.TablePropertyTypes[strName].AvailableValues;
            }
        }

        /// <summary>
        /// Returns the keys of the type's ParentArray, or null when that map is absent; an empty
        /// map yields an empty array, not null.
        /// </summary>
        public string[] GetPatentsOfTablePropertyType(string strName)
        {
            lock (_syncObject)
            {
                if (_ContractInfo.TablePropertyTypes[strName].ParentArray != null)
                {
                    string[] sArray =
                       new string[_ContractInfo.TablePropertyTypes[strName].ParentArray.Keys.Count];
                    _ContractInfo.TablePropertyTypes[strName].ParentArray.Keys.CopyTo(sArray, 0);
                    return sArray;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Queries one detail table of a material type, chosen by propID through DetailTableInfo,
        /// and keeps only rows whose obsolete column is 0.
        /// </summary>
        public SCSQueryResult QueryMaterialDetails(string strType, string propID,
            string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                try
                {
                    if (_ContractInfo.MaterialTypes.ContainsKey(strType.Trim()))
                    {
                        SCSMaterialType matType = _ContractInfo.MaterialTypes[strType.Trim()];
                        string strMatDetailTableName = matType.DetailTableInfo[propID];
                        // Example: fields "A, B", condition "C > 1" and sort "A" give SELECT A, B
                        // from [T]  where C > 1 and obsolete = 0  order by A, with T the detail
                        // table name. Fields, condition and sort are inserted as raw SQL text.
                        string strSQLCommand = "SELECT ";
                        if (!String.IsNullOrEmpty(strFields))
                        {
                            strSQLCommand = strSQLCommand + strFields + " from [" + strMatDetailTableName + "] ";
                        }
                        else
                        {
                            strSQLCommand = strSQLCommand + "* from [" + strMatDetailTableName + "] ";
                        }


                        if (!String.IsNullOrEmpty(strCondition))
                        {
                            strSQLCommand =
                                strSQLCommand + " where " + strCondition + " and obsolete = 0 ";
                        }
                        else
                        {
                            strSQLCommand = strSQLCommand + " where obsolete = 0 ";
                        }
                        if (!String.IsNullOrEmpty(strSortOrder))
                        {
                            strSQLCommand = strSQLCommand + " order by " + strSortOrder;
                        }
                        dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                            matType.DBConnectionName, strSQLCommand);
                    }
                }
                catch
                {

                    // Any failure, such as an unknown propID or a database error, returns an
                    // unsuccessful result with an empty ID and registers nothing.
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                    return queryResult;
                }

                // An unknown material type leaves dt null but still counts as success with zero
                // rows and a new query ID.
                queryResult.QueryID = Guid.NewGuid().ToString();
                queryResult.Successful = true;
                if (dt != null)
                {
                    queryResult.DataCount = dt.Rows.Count;
                }
                else
                {
                    queryResult.DataCount = 0;
                }
                // Distributed: the full table stays on the server in TableData and Table gets only
                // an empty copy of its schema. The client pulls rows with GetQueryData and must
                // call ReleaseQuery, or the table stays in _queryHolder for the rest of the
                // session. Non-distributed returns the rows directly and registers nothing.
                if (bDistributed)
                {
                    queryResult.TableData = dt;
                    if (dt != null)
                    {
                        queryResult.Table = dt.Clone();
                    }
                    this._queryHolder.Add(queryResult.QueryID, queryResult);
                }
                else
                {
                    queryResult.TableData = null;
                    queryResult.Table = dt;
                }
                return queryResult;
            }

        }

        /// <summary>
        /// strType is a comma-separated list of material type names; each is trimmed when matched
        /// against the loaded types.
        /// </summary>
        public SCSQueryResult QueryMaterial(string strType, string strSelectList, string strCondition,
            string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;
                
                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetMaterialQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);                 
                }
                catch
                {
                    // After a failure dt stays null, so the unsuccessful result is returned below.
                    // If FindDataSet returns null without throwing, the result goes back as
                    // constructed.
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    // For a single-name query, the type ID comes from the first type entry of the
                    // first connection group, telling the client which type the rows belong to;
                    // multi-name results carry an empty type ID.
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    // Same distributed contract as QueryMaterialDetails: a schema-only Table now,
                    // the rows through GetQueryData, and ReleaseQuery to free the held table.
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt;
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        public string[] GetCodeBehindForSectionTemplate(string strSectionTemplateName)
        {
            lock (_syncObject)
            {
                // The path is the template Location plus CodeBehind\ plus the file name, so
                // Location must already end with a separator: X\ gives X\CodeBehind\F.
                SCSSectionTemplate strTemplate = _ContractInfo.SectionTemplates[strSectionTemplateName];
                string fileName = strTemplate.Location + "CodeBehind\\" + strTemplate.CodeBehindFileName;
                return SCDBManagerSingleton.Instance.GetTextFileContent(fileName);
            }
        }

        /// <summary>
        /// Same flow as QueryMaterial but built by GetSectionQueryInput, so only types sharing the
        /// first recognised type's template are searched and the special-condition merge applies.
        /// </summary>
        public SCSQueryResult QuerySection(string strType, string strSelectList, string strCondition,
            string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;
                
                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetSectionQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt; 
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }


        /// <summary>
        /// query a single section by type name and section name, return a datarow
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strDesignation"></param>
        /// <returns></returns>
        public SCSQueryResult QuerySingleSection(string strType, string strDesignation)
        {            
            // Tries each listed type in order and stops at the first whose table holds this exact
            // designation, so list order decides the winner when several types match. Exceptions
            // from the lookups or the query are not caught here; when nothing matches, the result
            // comes back as constructed with no table.
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;

                string[] sArray = strType.Split(new char[] { ',' });

                foreach (string key in sArray)
                {                    
                    SCSSectionType curType = _ContractInfo.SectionTypes[key.Trim()];
                    // The designation is escaped and quoted, and the where clause passes through
                    // the type's CustomizeCondition before being appended to the SELECT.
                    string strTempCondition = curType.CustomizeCondition(" where Designation = '" + EscapeSqlLiteral(strDesignation) + "'");
                    string strSQLCmd = "SELECT * FROM [" + curType.DBTableName + "] " + strTempCondition;
                    dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        curType.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {                    
                        queryResult.QueryID = Guid.NewGuid().ToString();
                        queryResult.Successful = true;
                        queryResult.DataCount = dt.Rows.Count;
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = curType.ID;
                        // Single lookups are never distributed: nothing goes into _queryHolder, so
                        // no ReleaseQuery is needed.
                        queryResult.TableData = null;
                        queryResult.Table = dt; 
                        
                        break;
                    }
                }

                return queryResult;
            }
        }

        public void ReleaseQuery(string queryID)
        {
            lock (_syncObject)
            {
                // An unknown or already released ID is ignored, so a second release has no effect.
                if (_queryHolder.ContainsKey(queryID))
                {
                    _queryHolder.Remove(queryID);
                }
            }
        }

        /// <summary>
        /// Returns a one-row table: a schema copy of the held table with the row at Index loaded
        /// into it. An Index at or past the row count returns that copy empty, an unknown query ID
        /// returns null, and a negative Index passes the bound check and then fails in the Rows
        /// lookup.
        /// </summary>
        public DataTable GetQueryData(string queryID, int Index)
        {
            lock (_syncObject)
            {
                DataTable tempData = null;
                if (_queryHolder.ContainsKey(queryID))
                {
                    SCSQueryResult holder = _queryHolder[queryID];
                    tempData = holder.TableData.Clone();

                    if (Index < holder.TableData.Rows.Count)
                    {
                        DataRow dr = holder.TableData.Rows[Index];
                        // LoadDataRow with true accepts the change, so the copied row arrives in
                        // the Unchanged state rather than Added.
                        tempData.LoadDataRow(dr.ItemArray, true);
                    }
                }

                return tempData;
            }
        }

        public string[] GetShapeNames()
        {
            lock (_syncObject)
            {
                // Returns shape IDs read from the values in enumeration order.
                string[] sArray = new string[_ContractInfo.Shapes.Keys.Count];
                int index = 0;
                foreach (SCSShape strShape in _ContractInfo.Shapes.Values)
                {
                    sArray[index] = strShape.ID;
                    index++;
                }
                return sArray;
            }
        }

        public SCSShape GetShape(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.Shapes[strName];
            }
        }

        /// <summary>
        /// Starts a chunked download. %DataDir% in the name is replaced by the current version's
        /// data directory; the file must then both exist and lie inside that directory, or null is
        /// returned and nothing is opened.
        /// </summary>
        public SCSFileTransferInfo StartDownloadFile(string strFileName)
        {
            lock (_syncObject)
            {
                SCSFileTransferInfo sInfo = null;
                string fileFullName = strFileName;
                if (fileFullName.Contains("%DataDir%"))
                {
                    fileFullName = strFileName.Replace("%DataDir%", SCDBManagerSingleton.Instance.GetDataDir(_dataVersion));
                }
                FileInfo oFile = new FileInfo(fileFullName);
                if (oFile.Exists && IsInDataDir(fileFullName))
                {
                    sInfo = new SCSFileTransferInfo();
                    sInfo.FileTransferID = System.Guid.NewGuid().ToString();
                    sInfo.FileLength = oFile.Length;
                    // The read stream stays open across calls in _fileTransferInfoHolder until
                    // EndDownloadFile closes it, so every started transfer needs a matching end
                    // call to release the file handle.
                    sInfo.TransferStream = oFile.OpenRead();
                    _fileTransferInfoHolder.Add(sInfo.FileTransferID, sInfo);
                }
                return sInfo;
            }
        }

        /// <summary>
        /// Returns the next chunk of at most 10240 bytes, or null once everything is sent or the ID
        /// is unknown. Example: a 25000-byte file yields 10240, 10240 and 4520 bytes, then null.
        /// </summary>
        public byte[] DownloadFileData(string strTranferID)
        {

            lock (_syncObject)
            {
                byte[] readBuffer = null;
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo sInfo = _fileTransferInfoHolder[strTranferID];
                    // The difference is a long; taking the minimum with 10240 first keeps the int
                    // conversion in range even for files over 2 GB.
                    int byteToRead = Convert.ToInt32(Math.Min(10240L,
                        sInfo.FileLength - sInfo.ByteTransfered));
                    if (byteToRead > 0)
                    {
                        readBuffer = new byte[byteToRead];

                        sInfo.TransferStream.Read(readBuffer, 0, byteToRead);
                        sInfo.ByteTransfered += byteToRead;
                    }
                }
                return readBuffer;
            }
        }

        /// <summary>
        /// Closes the stream and forgets the ID; an unknown ID does nothing.
        /// </summary>
        public void EndDownloadFile(string strTranferID)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    _fileTransferInfoHolder[strTranferID].TransferStream.Close();
                    _fileTransferInfoHolder.Remove(strTranferID);
                }
            }
        }

        /// <summary>
        /// Compares the server file's MD5 with a hex hash sent by the client, without taking the
        /// lock. A missing file gives false, and so does a null client hash, because it never
        /// compares equal to the non-empty computed hash.
        /// </summary>
        public bool CheckFileMD5(string strFileName, string scClientFileHash)
        {
            string catalogHash = string.Empty;

            string fileFullName = strFileName;
            // Same %DataDir% substitution as the download path, using the current data version.
            if (fileFullName.Contains("%DataDir%"))
            {
                fileFullName = strFileName.Replace("%DataDir%", SCDBManagerSingleton.Instance.GetDataDir(_dataVersion));
            }
            catalogHash = CalculateFileMD5(fileFullName);
            if (string.IsNullOrEmpty(catalogHash))
            {
                return false;
            }
            else
            {
                // Ordinal comparison that ignores case, so an uppercase client hash matches the
                // lowercase string from ByteArrayToString.
                StringComparer comp = StringComparer.OrdinalIgnoreCase;
                if (comp.Compare(catalogHash, scClientFileHash) == 0)
                    return true;
            }
            return false;
        }

        public string[] GetAvailableUnitSystems()
        {
            lock (_syncObject)
            {
                // The array is sized from Count and filled from the keys in enumeration order.
                string[] sArray = new string[_ContractInfo.UnitSystems.Count];
                int index = 0;

                foreach (string key in _ContractInfo.UnitSystems.Keys)
                {
                    sArray[index] = key;
                    index++;
                }
                return sArray;
            }
        }

        public SCSUnitSystem GetUnitSystem(string strID)
        {
            lock (_syncObject)
            {
                // Checks the inner collection first, so an absent ID returns null instead of
                // reaching the indexer.
                if (_ContractInfo.UnitSystems.InnerCollection.ContainsKey(strID))
                {
                    return _ContractInfo.UnitSystems[strID];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Save newly modified Section Template to data source
        /// </summary>
        /// <param name="scsSectionTemplate"></param>
        /// <returns></returns>
        public string SaveSectionTemplate(SCSSectionTemplate scsSectionTemplate)
        {
            // Persists through the manager for the current version and turns any exception into an
            // empty string, so a failure looks like an empty reply. The in-memory catalog is not
            // changed here; UpdateSCSTemplates does that.
            try
            {
                lock (_syncObject)
                {
                    //1. persisted SCSSectionTemplateInfo into Catalog
                    return SCDBManagerSingleton.Instance.SaveSectionTemplate(_dataVersion,
                        scsSectionTemplate);
                }
            }
            catch {return "";}
        }

        /// <summary>
        /// update SCSSectionTemplate->template DB and scsTemplateInfo->CatalogContractInfo
        /// </summary>
        public bool UpdateSCSTemplates(SCSSectionTemplate scsSectionTemplate, bool isNewTemplate)
        {
            // Adds the template under its ID, or overwrites the existing entry through the inner
            // collection, keeping the in-memory catalog in step after a save. Both paths return
            // true; false comes only from an exception, for example a null template.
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
                        _ContractInfo.SectionTemplates.InnerCollection[scsSectionTemplate.ID] = scsSectionTemplate;
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Find new created section according to its SECTION name only
        /// use to find new created section for TS customer stick to AISC 7.0.
        /// because in AISC 7.0. new steel cross section didn't have the name according to the naming canvation,
        /// they has the catelog name as its name.
        /// i.e. "W5x16" instead of "W5X16".
        /// </summary>
        /// <param name="strSectionName"></param>
        /// <returns>comma separated section type names.</returns>
        public string FindSectionTypesBySectionName(string strSectionName)
        {
            // Runs one query per loaded section type in enumeration order and returns the IDs of
            // all types whose table holds this exact designation, comma-separated: matches in
            // types A and C give "A,C". An empty name returns an empty string at once, and so does
            // a name with no match.
            lock (_syncObject)
            {
                string strFindSectionTypeReturn = string.Empty;
                if ("" == strSectionName)
                {
                    return strFindSectionTypeReturn;
                }

                int strFindSectionCount = 0;

                foreach (SCSSectionType currentSection in _ContractInfo.SectionTypes.Values)
                {
                    string strTempCondition = currentSection.CustomizeCondition(" where Designation = '" +
                        EscapeSqlLiteral(strSectionName) + "'");
                    string strSQLCmd = "SELECT Designation FROM [" + currentSection.DBTableName + "] " + strTempCondition;
                    DataTable dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        currentSection.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The first match is written without a leading comma; later ones are
                        // appended after one.
                        if (0 == strFindSectionCount)
                        {
                            strFindSectionTypeReturn = currentSection.ID;
                        }
                        else
                        {
                            strFindSectionTypeReturn = strFindSectionTypeReturn + "," + currentSection.ID;
                        }
                        strFindSectionCount++;
                    }
                }

                return strFindSectionTypeReturn;
            }
        }

        /// <summary>
        /// split the input query to index by column name and column value
        /// </summary>
        /// <param name="strQueryString"></param>
        /// <returns></returns>
        internal static Dictionary<string, string> SplitQueryString(string strQueryString)
        {
            // Turns "Shape = 'I' and Grade = '50'" into {Shape: I, Grade: 50}: split on the
            // literal lowercase and, split each piece on '=', strip quotes and trim both sides.
            // The input must use and only as the separator, because any occurrence inside a name
            // or value also splits. A piece with no '=' throws IndexOutOfRangeException, a
            // repeated column throws from Dictionary.Add, and empty or null input gives null.
            if(!string.IsNullOrEmpty(strQueryString))
            {
                string[] spliter = { "and" };
                Dictionary<string, string> values = new Dictionary<string, string>();
                string[] sp = strQueryString.Split(spliter, StringSplitOptions.None);
                foreach (string s in sp)
                {
                    string[] temp = s.Split(new char[] { '=' });
                    string v = temp[1].Replace("'", "");
                    values.Add(temp[0].Trim(), v.Trim());
                }
                return values;
            }
            return null;
        }

        /// <summary>
        /// check if this shape match all the PropConditions,
        /// Shape will be compared to shape id
        /// </summary>
        /// <param name="st"></param>
        /// <param name="scPropConditions"></param>
        /// <returns></returns>
        private bool CheckCondition(SCSSectionType st, Dictionary<string, string> scPropConditions)
        {
            // True only when every condition matches: a Shape condition matches the template's
            // shape ID or that shape's parent ID, and any other key must name a property of the
            // type whose ID equals the value. Matches are counted against the condition count, so
            // one failing key makes the result false; null or empty conditions match every type.
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int correctCount = 0;
            foreach (string key in scPropConditions.Keys)
            {
                if (key == "Shape")
                {
                    if (st.Template.ShapeID == scPropConditions[key])
                    {
                        correctCount++;
                    }
                    // The shape is looked up in the loaded Shapes by the template's shape ID, so
                    // that shape must be present for a Shape condition to be evaluated.
                    if (_ContractInfo.Shapes[st.Template.ShapeID].PaterntShapID != null &&
                        _ContractInfo.Shapes[st.Template.ShapeID].PaterntShapID == scPropConditions[key])
                    {
                        correctCount++;
                    }
                    continue;
                }
                if (st.Properties.ContainsKey(key) && st[key].ID == scPropConditions[key])
                {
                    correctCount++;
                    continue;
                }
            }

            if (correctCount == scPropConditions.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// find all the SectionTypes meet the input queryString
        /// </summary>
        /// <param name="strQueryString"></param>
        private List<SCSSectionType> FindTypeIDs(string strQueryString)
        {
            // Returns null for an empty query; otherwise every loaded section type that passes
            // CheckCondition, which may be an empty list.
            if (string.IsNullOrEmpty(strQueryString))
            {
                return null;
            }
            List<SCSSectionType> supportedTypes = new List<SCSSectionType>();
            Dictionary<string, string> scPropConditions = SplitQueryString(strQueryString);
            IEnumerable<SCSSectionType> st = from curType in this._ContractInfo.SectionTypes.Values
                                             where (this.CheckCondition(curType, scPropConditions) == true)
                                             select curType;
            foreach (SCSSectionType ss in st)
            {
                supportedTypes.Add(ss);
            }

            return supportedTypes;
        }

        /// <summary>
        /// Narrows the designation search to types matching strQuery, then queries each as
        /// FindSectionTypesBySectionName does. If the query is empty or matches no type, all
        /// section types are searched, so a query that matches nothing widens the search rather
        /// than emptying it.
        /// </summary>
        public string FindTypesBySectionNameNQueryString(string strSectionName, string strQuery)
        {
            lock (_syncObject)
            {
                // The type query is evaluated before the empty-name check, so a malformed strQuery
                // can throw even when the name is empty.
                List<SCSSectionType> applicableTypes = this.FindTypeIDs(strQuery);
                string ReturnType = "";
                if ("" == strSectionName)
                {
                    return ReturnType;
                }
                int count = 0;                
                if (applicableTypes == null || applicableTypes.Count == 0)
                {
                    applicableTypes = _ContractInfo.SectionTypes.Values.ToList();
                }
                
                foreach (SCSSectionType currentSection in applicableTypes)
                {
                    string strTempCondition = currentSection.CustomizeCondition(" where Designation = '" + EscapeSqlLiteral(strSectionName) + "'");
                    string strSQLCmd = "SELECT Designation FROM [" + currentSection.DBTableName + "] " + strTempCondition;
                    DataTable dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, currentSection.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if (0 == count)
                        {
                            ReturnType = currentSection.ID;
                        }
                        else
                        {
                            ReturnType = ReturnType + "," + currentSection.ID;
                        }
                        count++;
                    }
                }

                return ReturnType;
            }
        }

        //based on FindTypesBySectionName - changed to FindMaterialTypesByMaterialName
        public string FindMaterialTypesByMaterialName(string strMaterialName)
        {
            // Searches every material type's table for an exact Name match and returns the
            // matching type IDs comma-separated. Unlike the section search, the condition is
            // written directly and does not pass through CustomizeCondition.
            lock (_syncObject)
            {
                string ReturnType = string.Empty;
                if ("" == strMaterialName)
                {
                    return ReturnType;
                }                
                int count = 0;
                foreach (SCSMaterialType currentType in _ContractInfo.MaterialTypes.Values)
                {
                    string strSQLCmd = "SELECT Name FROM [" + currentType.DBTableName + "] where Name = '" + EscapeSqlLiteral(strMaterialName) + "'";
                    DataTable dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion, currentType.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if (0 == count)
                        {
                            ReturnType = currentType.ID;
                        }
                        else
                        {
                            ReturnType = ReturnType + "," + currentType.ID;
                        }
                        count++;
                    }
                }

                return ReturnType;
            }
        }

        public string GetHelpPath()
        {
            // Not locked; it uses whatever data version is current when the call runs.
            return SCDBManagerSingleton.Instance.GetHelpPath(_dataVersion);
        }

        #region Local Convention

        public string[] GetLocalConventionNames()
        {
            lock (_syncObject)
            {
                // Returns the convention keys as a new array.
                return _ContractInfo.LocalConventions.Keys.ToArray<string>();
            }
        }

        public SCSLocalConvention GetLocalConvention(string strID)
        {
            lock (_syncObject)
            {
                SCSLocalConventionDefinitions ls = null;
                // TryGetValue leaves ls null for an unknown ID, and the indexer call on it then
                // throws NullReferenceException.
                _ContractInfo.LocalConventions.InnerCollection.TryGetValue(strID, out ls);

                // For backward compatibility
                return ls["STRUCT_CROSS_SECTION"];
            }
        }

        /// <summary>
        /// Returns the whole definitions set, or null for an unknown ID.
        /// </summary>
        public SCSLocalConventionDefinitions GetLocalConventionDefinitions(string strID)
        {
            lock (_syncObject)
            {
                SCSLocalConventionDefinitions ls = null;
                _ContractInfo.LocalConventions.InnerCollection.TryGetValue(strID, out ls);

                return ls;
            }
        }

        #endregion

        #region Save New Section Type

        public bool SaveNewSectionType(SCSSectionType scsSectionType)
        {
            lock (_syncObject)
            {
                // Attaches the in-memory template named by TemplateID to the incoming type before
                // saving, so the manager receives the full template object; the caller's object is
                // changed as a result.
                scsSectionType.Template = _ContractInfo.SectionTemplates[scsSectionType.TemplateID];
                return SCDBManagerSingleton.Instance.SaveNewSectionType(_dataVersion, scsSectionType);
            }
        }

        #endregion

        #region File Transfer for catalog file

        /// <summary>
        /// Starts a chunked upload to a path that must resolve inside the data directory, returning
        /// null otherwise. An existing file there is deleted before the write stream opens, so the
        /// old content is gone even if the upload never finishes.
        /// </summary>
        public SCSFileTransferInfo StartUploadFile(string strFileName,
            long fileSize)
        {
            lock (_syncObject)
            {
                SCSFileTransferInfo sInfo = null;
                
                string fileFullName = strFileName;
                if (fileFullName.Contains("%DataDir%"))
                {
                    fileFullName = strFileName.Replace("%DataDir%",
                        SCDBManagerSingleton.Instance.GetDataDir(_dataVersion));
                }
                // The directory check runs before anything touches the disk, so a rejected path
                // leaves existing files in place.
                if (!IsInDataDir(fileFullName))
                {
                    return sInfo;
                }
                FileInfo oFile = new FileInfo(fileFullName);
                if (oFile.Exists)
                {
                    oFile.Delete();
                }

                sInfo = new SCSFileTransferInfo();

                sInfo.FileTransferID = System.Guid.NewGuid().ToString();
                // fileSize is stored as reported by the client; the upload calls do not compare
                // the bytes written against it.
                sInfo.FileLength = fileSize;
                // OpenWrite creates the file; the stream stays open in the holder until
                // EndUploadFile.
                sInfo.TransferStream = oFile.OpenWrite();

                _fileTransferInfoHolder.Add(sInfo.FileTransferID, sInfo);

                return sInfo;
            }
        }

        /// <summary>
        /// Appends each chunk at the current stream position, so chunks must arrive in order. An
        /// unknown ID drops the data, and a null array throws on Length.
        /// </summary>
        public void UploadFileData(string strTranferID, byte[] data)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    SCSFileTransferInfo sInfo = _fileTransferInfoHolder[strTranferID];

                    int writeLength = data.Length;
                    if (writeLength > 0)
                    {
                        sInfo.TransferStream.Write(data, 0, writeLength);
                        sInfo.ByteTransfered += writeLength;
                    }
                }
            }
        }

        public void EndUploadFile(string strTranferID)
        {
            lock (_syncObject)
            {
                if (_fileTransferInfoHolder.ContainsKey(strTranferID))
                {
                    // Closing the stream flushes the written bytes and releases the file; until
                    // this call the upload stays open.
                    _fileTransferInfoHolder[strTranferID].TransferStream.Close();
                    _fileTransferInfoHolder.Remove(strTranferID);
                }
            }
        }

        #endregion

        #region Session Management

        /// <summary>
        /// Just a dummy function for session to keep alive
        /// </summary>
        public void IAmAlive()
        {
            //do nothing
        }

        public string GetCurrentCulture()
        {
            // Returns the culture set by the last Initialize, or en-US before any; read without
            // the lock.
            return _currentCulture;
        }

        public string GetDataVersion()
        {
            // Empty until Initialize runs; after that it holds the version as possibly adjusted by
            // the manager.
            return _dataVersion;
        }

        #endregion

        #region Error Handling

        public int GetErrorCount()
        {
            // Counts come from this session's error stack, which only the unfiltered Initialize
            // clears.
            return _errorStack.ErrorCount;
        }

        public int GetWarningCount()
        {
            return _errorStack.WarningCount;
        }

        public string[] GetLastErrorAndWarningCodes()
        {
            string[] sArray = null;
            // Returns null rather than an empty array when the stack holds nothing.
            if (_errorStack.ErrorsAndWarnings.Count > 0)
            {
                sArray = new string[this._errorStack.ErrorsAndWarnings.Count];
                int i = 0;
                foreach (SCSError sError in this._errorStack.ErrorsAndWarnings)
                {
                    // Each entry is the error type's string form, a colon, then the error code.
                    sArray[i] = sError.ErrorType.ToString()+":"+sError.ErrorCode;
                    i++;
                }
            }

            return sArray;
        }

        //For localized error message, it can be done on client side.
        public string GetErrorMessageFromCode(string errorCode)
        {
            //no longer needed, not supported
            return "";
        }

        #endregion


        #region New Data Structure as a whole

        public SpcServerContractInfo ContractInfo
        {
            get
            {
                // Exposes the session's own info object rather than a copy and without the lock,
                // so changes made through it affect every later lookup in this session.
                return _ContractInfo;
            }
        }
        #endregion

        /// <summary>
        /// Return array of names for detail material templates of the specified material template
        /// </summary>
        /// <param name="materialTemplateID"></param>
        /// <returns></returns>
        public string[] GetMaterialDetailTemplateNames(string materialTemplateID)
        {
            // Returns null when the material template is unknown or has no detail templates.
            lock (_syncObject)
            {
                string[] sArray = null;
                SCSMaterialTemplate template = null;

                _ContractInfo.MaterialTemplates.TryGetValue(materialTemplateID, out template);

                if (template != null && template.DetailTemplates != null)
                {
                    sArray = new string[template.DetailTemplates.Keys.Count];
                    template.DetailTemplates.Keys.CopyTo(sArray, 0);
                }

                return sArray;
            }
        }

        /// <summary>
        /// Return specified detail material template of the specified material template
        /// </summary>
        /// <param name="materialTemplateID"></param>
        /// <param name="detailID"></param>
        /// <returns></returns>
        public SCSMaterialTemplate GetMaterialDetailTemplate(string materialTemplateID, string detailID)
        {
            // Null when either the material template or the detail ID is unknown; DetailTemplates
            // is read without a null check here.
            lock (_syncObject)
            {
                SCSMaterialTemplate detailTemplate = null;
                SCSMaterialTemplate template = null;

                // Get material template
                _ContractInfo.MaterialTemplates.TryGetValue(materialTemplateID, out template);

                if (template != null)
                {
                    // Get material detail template
                    template.DetailTemplates.InnerCollection.TryGetValue(detailID, out detailTemplate);
                }

                return detailTemplate;
            }
        }

        /// <summary>
        /// New for detail table on if statements
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="strPropName"></param>
        /// <returns></returns>
        public String GetDetailMaterialTableNames(string typeName, string strPropName)
        {
            // Returns the one detail table name that DetailTableInfo maps strPropName to for this
            // type; lookup failures are not caught.
            lock (_syncObject)
            {
                SCSMaterialType curType = this._ContractInfo.MaterialTypes[typeName];
                return curType.DetailTableInfo[strPropName];
            }
        }

        public string[] GetMaterialTypeVariablePropertyNames(string typeName)
        {
            lock (_syncObject)
            {
                // Lists the DetailTableInfo keys, the property IDs that
                // GetDetailMaterialTableNames and QueryMaterialDetails accept.
                SCSMaterialType curType = this._ContractInfo.MaterialTypes[typeName];
                string[] sArray = new string[curType.DetailTableInfo.Count];
                curType.DetailTableInfo.Keys.CopyTo(sArray, 0);
                return sArray;
            }
        }

        #region pipe support

        public string[] GetPipeSupportTemplateNames()
        {
            lock (_syncObject)
            {
                // Entries are MasterID:TemplateID, built from the values in enumeration order.
                string[] sArray = new string[_ContractInfo.PipeSupportTemplates.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportTemplate sTemplate in _ContractInfo.PipeSupportTemplates.Values)
                {
                    // EndUserName="Master:Template;"
                    string sData = sTemplate.PipeSupportMasterID + ":" + sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public CMSSPipeSupportTemplate GetPipeSupportTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.PipeSupportTemplates[strName];
            }
        }

        public string[] GetPipeSupportMasterNames()
        {
            lock (_syncObject)
            {
                // Returns master IDs in enumeration order.
                string[] sArray = new string[_ContractInfo.PipeSupportMasters.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportMaster sTemplate in _ContractInfo.PipeSupportMasters.Values)
                {
                    string sData = sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public CMSSPipeSupportMaster GetPipeSupportMaster(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.PipeSupportMasters[strName];
            }
        }

        public string[] GetPipeSupportTypeNames()
        {
            lock (_syncObject)
            {
                // Entries are TemplateID:TypeID, as for section types.
                string[] sArray = new string[_ContractInfo.PipeSupportTypes.Keys.Count];
                int index = 0;
                foreach (CMSSPipeSupportType sType in _ContractInfo.PipeSupportTypes.Values)
                {
                    // EndUserName="TemplateName:TypeName;"
                    string sData = sType.Template.ID + ":" + sType.ID; ;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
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
        /// Same flow as QuerySection, with pipe support types and GetPipeSupportQueryInput.
        /// </summary>
        public SCSQueryResult QueryPipeSupport(string strType, string strSelectList, string strCondition,
            string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;

                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetPipeSupportQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    // Same distributed contract as the other list queries: schema-only Table, rows
                    // via GetQueryData, freed by ReleaseQuery.
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt;
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        /// <summary>
        /// query a single pipe support by type name and pipe support name, return a datarow
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strDesignation"></param>
        /// <returns></returns>
        public SCSQueryResult QuerySinglePipeSupport(string strType, string strDesignation)
        {
            // Same first-match-wins designation search as QuerySingleSection, over pipe support
            // types.
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;

                string[] sArray = strType.Split(new char[] { ',' });

                foreach (string key in sArray)
                {
                    CMSSPipeSupportType curType = _ContractInfo.PipeSupportTypes[key.Trim()];
                    string strTempCondition = curType.CustomizeCondition(" where Designation = '" + EscapeSqlLiteral(strDesignation) + "'");
                    string strSQLCmd = "SELECT * FROM [" + curType.DBTableName + "] " + strTempCondition;
                    dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        curType.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        queryResult.QueryID = Guid.NewGuid().ToString();
                        queryResult.Successful = true;
                        queryResult.DataCount = dt.Rows.Count;
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = curType.ID;
                        queryResult.TableData = null;
                        queryResult.Table = dt;

                        break;
                    }
                }

                return queryResult;
            }
        }

        //for both section and material query, a query input class will be returned to
        //DBManager class.  Here group by Template ID will be used to make sure query will
        //not be performed across different template tables
        private SCSQueryInput GetPipeSupportQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            // Mirrors GetSectionQueryInput: the first recognised type fixes select text, condition
            // merge and template, and later types join only when they share that template.
            string strSQLCommand = String.Empty;
            string strCurTemplID = String.Empty;
            CMSSPipeSupportType curType = new CMSSPipeSupportType();
            SCSQueryInput curInput = new SCSQueryInput();
            string strConditionString = String.Empty;

            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            int k = 0;
            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.PipeSupportTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curType = _ContractInfo.PipeSupportTypes[strTypes[i].Trim()];
                    if (k == 0)
                    {
                        strCurTemplID = curType.Template.ID;
                        strSQLCommand = "SELECT ";
                        if (!String.IsNullOrEmpty(strSelectList))
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString("*");
                        }

                        string strPreCondition = curType.SpecialCondition;
                        string strTempCondition = curType.CustomizeCondition(strCondition);
                        if (!String.IsNullOrEmpty(strPreCondition))
                        {
                            if (String.IsNullOrEmpty(strCondition))
                            {
                                strConditionString = strPreCondition;
                            }
                            else
                            {
                                strConditionString = strTempCondition + " and " + strPreCondition;
                            }
                        }
                        else
                        {
                            strConditionString = strTempCondition;
                        }
                    }
                    string strInsideTemplID = curType.Template.ID;
                    string strDBConnectName = curType.DBConnectionName;
                    if (strCurTemplID == strInsideTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strDBConnectName,
                            curType.DBTableName, curType.ID);
                    }
                    k++;
                }
            }
            curInput.AddQueryString(strSQLCommand, strConditionString, strSortOrder);

            return curInput;
        }

        #endregion

        #region Metal deck

        /// <summary>
        /// Like the material builder: the select text of the last recognised type wins, every
        /// recognised type is added, and the query goes through AddMetalDeckQueryString with
        /// strCondition unchanged.
        /// </summary>
        private SCSQueryInput GetMetalDeckQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            string strSQLCommand = String.Empty;

            CMSSMetalDeckType curMDType = new CMSSMetalDeckType();
            SCSQueryInput curInput = new SCSQueryInput();

            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.MetalDeckTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curMDType = _ContractInfo.MetalDeckTypes[strTypes[i].Trim()];

                    string strInsideMatTemplID = curMDType.Template.ID;
                    string strMatDBConnectName = curMDType.DBConnectionName;
                    string strInputMatTempID = curMDType.Template.ID;
                    strSQLCommand = "SELECT ";
                    if (!String.IsNullOrEmpty(strSelectList))
                    {
                        strSQLCommand = strSQLCommand + curMDType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        strSQLCommand = strSQLCommand + curMDType.GetFieldSelectionString("*");
                    }

                    if (strInputMatTempID == strInsideMatTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strMatDBConnectName, curMDType.DBTableName, curMDType.ID);
                    }
                }
            }

            curInput.AddMetalDeckQueryString(strSQLCommand, strCondition, strSortOrder);

            return curInput;
        }

        /// <summary>
        /// Same result handling as QueryMaterial, built by GetMetalDeckQueryInput.
        /// </summary>
        public SCSQueryResult QueryMetalDeck(string strType, string strSelectList, string strCondition,
            string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;

                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetMetalDeckQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt;
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        public string[] GetMetalDeckMasterTemplateNames()
        {
            lock (_syncObject)
            {
                // Returns master template IDs in enumeration order.
                string[] sArray = new string[_ContractInfo.MetalDeckMasterCollection.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckMasterTemplate sTemplate in _ContractInfo.MetalDeckMasterCollection.Values)
                {
                    string sData = sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public CMSSMetalDeckMasterTemplate GetMetalDeckMasterTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MetalDeckMasterCollection[strName];
            }
        }

        public string[] GetMetalDeckTemplateNames()
        {
            lock (_syncObject)
            {
                // Entries are ShapeID:TemplateID, as for section templates.
                string[] sArray = new string[_ContractInfo.MetalDeckTemplates.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckTemplate sTemplate in _ContractInfo.MetalDeckTemplates.Values)
                {
                    // EndUserName="Shape:Template;"
                    string sData = sTemplate.ShapeID + ":" + sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public CMSSMetalDeckTemplate GetMetalDeckTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.MetalDeckTemplates[strName];
            }
        }

        public string[] GetMetalDeckTypeNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.MetalDeckTypes.Keys.Count];
                int index = 0;
                foreach (CMSSMetalDeckType sType in _ContractInfo.MetalDeckTypes.Values)
                {
                    // EndUserName="Template:Type;"
                    string sData = sType.Template.ID + ":" + sType.ID; ;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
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
        /// Parses a deck designation of the form Series_D3 G20 CW36 into column filters and returns
        /// the first listed type whose joined deck and series tables match it.
        /// </summary>
        public SCSQueryResult QuerySingleMetalDeck(string strType, string strDesignation)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;

                string[] sArray = strType.Split(new char[] { ',' });

                foreach (string key in sArray)
                {
                    // Text before the first underscore is the series name and text after it holds
                    // space-separated parts. A designation without an underscore throws
                    // IndexOutOfRangeException, and anything after a second underscore is ignored.
                    string[] designationPaths = strDesignation.Split(new char[] { '_' });
                    string[] designationParts = designationPaths[1].Split(new char[] { ' ' });

                    string strTempCondition = "where SeriesName = '" + EscapeSqlLiteral(designationPaths[0]) + "'";

                    for (int i = 0; i < designationParts.Length; i++)
                    {
                        // Each part is tested for D, then G, then CW, then T, and the first hit
                        // wins, so a part containing D anywhere is read as depth. Example:
                        // Series_D3 G20X18 CW36 gives SeriesName = 'Series' and D = 3 and Gage =
                        // 20 and FPGage = 18 and CW = 36.
                        if (designationParts[i].Contains("D"))
                        {
                            // SqlNumber turns a non-numeric remainder into NULL, and D = NULL
                            // matches no row under standard SQL null comparison, so a malformed
                            // part yields an empty result rather than broken SQL.
                            strTempCondition = strTempCondition + " and D = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'D' }));

                        }
                        else if (designationParts[i].Contains("G"))
                        {
                            if (designationParts[i].Contains('X'))
                            {
                                string[] gages = designationParts[i].TrimStart(new char[] { 'G' }).Split(new char[] { 'X' });
                                strTempCondition = strTempCondition + " and Gage = " + SqlNumber(gages[0]);
                                strTempCondition = strTempCondition + " and FPGage = " + SqlNumber(gages[1]);
                            }
                            else
                            {
                                strTempCondition = strTempCondition + " and Gage = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'G' }));
                            }
                        }
                        else if (designationParts[i].Contains("CW"))
                        {
                            // Substring(2) drops exactly two characters, so the part must start
                            // with CW.
                            strTempCondition = strTempCondition + " and CW = " + SqlNumber(designationParts[i].Substring(2));
                        }
                        else if (designationParts[i].Contains("T"))
                        {
                            strTempCondition = strTempCondition + " and T = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'T' }));
                        }
                    }
                    CMSSMetalDeckType curMDType = _ContractInfo.MetalDeckTypes[key.Trim()];
                    // The deck and series tables are joined on SeriesID in the WHERE clause, and a
                    // Designation column is rebuilt from SeriesName, D, Gage and CW, giving
                    // results a name in the input's form without the T or FPGage parts.
                    strTempCondition = strTempCondition + " and [" + curMDType.DBTableName + "].[SeriesID] =  [" + curMDType.DBSeriesTableName + "].[SeriesID]";
                    string strSQLCmd = "SELECT *, RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation " +
                        " FROM [" + curMDType.DBTableName + "], [" + curMDType.DBSeriesTableName + "] " + strTempCondition;
                    dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        curMDType.DBConnectionName, strSQLCmd);
                    // The first type with rows wins and the loop stops; the parse above is
                    // repeated for each type tried.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        queryResult.QueryID = Guid.NewGuid().ToString();
                        queryResult.Successful = true;
                        queryResult.DataCount = dt.Rows.Count;
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = curMDType.ID;
                        queryResult.TableData = null;
                        queryResult.Table = dt;

                        break;
                    }
                }

                return queryResult;
            }
        }

        /// <summary>
        /// based on FindTypesBySectionNameNQueryString because Find only Name for Metal Deck will cause illegal sql query
        /// </summary>
        /// <param name="strMetalDeckName"></param>
        /// <returns></returns>
        public string FindMetalDeckTypesByMetalDeckName(string strMetalDeckName)
        {
            // Applies the same designation parsing as QuerySingleMetalDeck to every metal deck
            // type and returns all matching type IDs comma-separated; an empty name returns an
            // empty string.
            lock (_syncObject)
            {
                string ReturnType = string.Empty;
                if ("" == strMetalDeckName)
                {
                    return ReturnType;
                }

                int count = 0;
                foreach (CMSSMetalDeckType currentMetalDeck in _ContractInfo.MetalDeckTypes.Values)
                {
                    // The parse depends only on the name, so every pass of the loop builds the
                    // same filter and only the tables change.
                    string[] designationPaths = strMetalDeckName.Split(new char[] { '_' });
                    string[] designationParts = designationPaths[1].Split(new char[] { ' ' });

                    string strTempCondition = "where SeriesName = '" + EscapeSqlLiteral(designationPaths[0]) + "'";

                    for (int i = 0; i < designationParts.Length; i++)
                    {
                        if (designationParts[i].Contains("D"))
                        {
                            strTempCondition = strTempCondition + " and D = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'D' }));

                        }
                        else if (designationParts[i].Contains("G"))
                        {
                            if (designationParts[i].Contains('X'))
                            {
                                string[] gages = designationParts[i].TrimStart(new char[] { 'G' }).Split(new char[] { 'X' });
                                strTempCondition = strTempCondition + " and Gage = " + SqlNumber(gages[0]);
                                strTempCondition = strTempCondition + " and FPGage = " + SqlNumber(gages[1]);
                            }
                            else
                            {
                                strTempCondition = strTempCondition + " and Gage = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'G' }));
                            }
                        }
                        else if (designationParts[i].Contains("CW"))
                        {
                            strTempCondition = strTempCondition + " and CW = " + SqlNumber(designationParts[i].Substring(2));

                        }
                        else if (designationParts[i].Contains("T"))
                        {
                            strTempCondition = strTempCondition + " and T = " + SqlNumber(designationParts[i].TrimStart(new char[] { 'T' }));

                        }
                    }
                    strTempCondition = strTempCondition + " and [" + currentMetalDeck.DBTableName + "].[SeriesID] =  [" + currentMetalDeck.DBSeriesTableName + "].[SeriesID]";
                    string strSQLCmd = "SELECT *, RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation  " +
                        "FROM [" + currentMetalDeck.DBTableName + "], [" + currentMetalDeck.DBSeriesTableName + "] " + strTempCondition;
                    DataTable dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        currentMetalDeck.DBConnectionName, strSQLCmd);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if (0 == count)
                        {
                            ReturnType = currentMetalDeck.ID;
                        }
                        else
                        {
                            ReturnType = ReturnType + "," + currentMetalDeck.ID;
                        }
                        count++;
                    }
                }

                return ReturnType;
            }
        }

        /// <summary>
        /// Looks up the thickness for a gage in one fixed material table whose type must be loaded,
        /// because its connection name is read from MaterialTypes. An empty gage, no row, or more
        /// than one row all return an empty string.
        /// </summary>
        public string GetThicknessFromGageForDeck(string strGage)
        {
            lock (_syncObject)
            {
                string thickness = string.Empty;
                string mtName = "ASTM_A510_STANDARD";
                if ("" == strGage)
                {
                    return thickness;
                }                
                // The gage is compared with the name column as a number; non-numeric input becomes
                // NULL and finds no row.
                string strSQLCmd = "SELECT Thickness from [" + mtName + "] where name = " + SqlNumber(strGage);
                DataTable dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                    _ContractInfo.MaterialTypes[mtName].DBConnectionName, strSQLCmd);
                if (dt != null && dt.Rows.Count == 1)
                {
                    thickness = dt.Rows[0]["Thickness"].ToString();
                }

                return thickness;
            }
        }

        #endregion

        #region Joist Girder

        /// <summary>
        /// Null when the joist template is unknown or has no detail templates.
        /// </summary>
        public string[] GetJoistDetailTemplateNames(string joistTemplateID)
        {
            lock (_syncObject)
            {
                string[] sArray = null;
                CMSSJoistTemplate template = null;

                _ContractInfo.JoistTemplates.TryGetValue(joistTemplateID, out template);

                if (template != null && template.DetailTemplates != null)
                {
                    sArray = new string[template.DetailTemplates.Keys.Count];
                    template.DetailTemplates.Keys.CopyTo(sArray, 0);
                }

                return sArray;
            }
        }

        /// <summary>
        /// Null when the joist template or the detail ID is unknown; DetailTemplates is read
        /// without a null check.
        /// </summary>
        public CMSSJoistTemplate GetJoistDetailTemplate(string joistTemplateID, string detailID)
        {
            lock (_syncObject)
            {
                CMSSJoistTemplate detailTemplate = null;
                CMSSJoistTemplate template = null;

                // Get joist template
                _ContractInfo.JoistTemplates.TryGetValue(joistTemplateID, out template);

                if (template != null)
                {
                    // Get joist detail template
                    template.DetailTemplates.InnerCollection.TryGetValue(detailID, out detailTemplate);
                }

                return detailTemplate;
            }
        }

        /// <summary>
        /// Returns the first listed joist type with rows for the designation. When the type knows
        /// the load spec, its main table is joined to the load spec's table on Designation, with an
        /// optional span filter; otherwise only the main table is searched.
        /// </summary>
        public SCSQueryResult QuerySingleJoist(string strType, string strDesignation, string strLoadSpec, string strSpan)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;

                string[] sArray = strType.Split(new char[] { ',' });

                foreach (string key in sArray)
                {
                    CMSSJoistType curType = _ContractInfo.JoistTypes[key.Trim()];
                    string strTempCondition = curType.CustomizeCondition(" [" + curType.DBTableName + "].Designation = '" + EscapeSqlLiteral(strDesignation) + "'");
                    string strSQLCmd = string.Empty;
                    // A null from FindDetailTableInfo means this type has no such load spec, which
                    // falls back to the plain designation query.
                    if (!string.IsNullOrEmpty(strLoadSpec) && curType.FindDetailTableInfo(strLoadSpec) != null)
                    {
                        string strLoadSpecTable = curType.FindDetailTableInfo(strLoadSpec).TableName;
                        strSQLCmd = "SELECT * FROM [" + curType.DBTableName + "] , [" + strLoadSpecTable + "] ";
                        strSQLCmd = strSQLCmd + "where [" + curType.DBTableName + "].Designation = [" + strLoadSpecTable + "].Designation and" + strTempCondition;
                        if (!String.IsNullOrEmpty(strSpan))
                        {
                            // The span goes through SqlNumber, so a non-numeric span turns the
                            // filter into span = NULL and this type yields no rows.
                            strSQLCmd = strSQLCmd + "and span = " + SqlNumber(strSpan);
                        }
                    }
                    else
                    {
                        strSQLCmd = "SELECT * FROM [" + curType.DBTableName + "]";
                        strSQLCmd = strSQLCmd + "where " + strTempCondition;
                    }

                    dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                        curType.DBConnectionName, strSQLCmd);
                    // Not distributed and not caught: the first type with rows is returned
                    // directly, and query errors propagate to the caller.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        queryResult.QueryID = Guid.NewGuid().ToString();
                        queryResult.Successful = true;
                        queryResult.DataCount = dt.Rows.Count;
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = curType.ID;
                        queryResult.TableData = null;
                        queryResult.Table = dt;

                        break;
                    }
                }

                return queryResult;
            }
        }

        /// <summary>
        /// Query all Joist/Girder Masters
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strSelectList"></param>
        /// <param name="strCondition"></param>
        /// <param name="strSortOrder"></param>
        /// <param name="bDistributed"></param>
        /// <returns></returns>
        public SCSQueryResult QueryJoistMaster(string strType, string strSelectList, string strCondition,
            string strSortOrder, bool bDistributed)
        {
            // Same result handling as QueryMaterial, built by GetJoistQueryInput.
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;

                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetJoistQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt;
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        /// <summary>
        /// Query DefaultData based on joistDepth and join types. Master>Depth>LoadSpec(Types)>Span>MaxLoad.
        /// Join table = [JOIST_DEFAULT_PROPERTIES]
        /// </summary>
        /// <param name="joistDepth"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public SCSQueryResult GetFactorsFromJoistMapper(string joistDepth, string strType)
        {
            // Queries the fixed default-properties table on the JoistDatabase connection for one
            // depth and type, always returning rows directly. joistDepth is placed into the
            // condition as given, while strType is escaped and quoted.
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;


                SCSQueryInput strConditionList = new SCSQueryInput();
                
                try
                {
                    strConditionList.AddToDBConnectionInfo("JoistDatabase", "[JOIST_DEFAULT_PROPERTIES]", "");
                    strConditionList.AddQueryString("select * ", "JoistDepth = " + joistDepth + " and Types = '" + EscapeSqlLiteral(strType) + "'", "");
                    // The sort order is empty, so row order is left to the database.
                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }

                    queryResult.TableData = null;
                    queryResult.Table = dt;  
                    
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        /// <summary>
        /// Runs the caller's SQL unchanged on the connection of the named joist type. An unknown
        /// type still reports success with zero rows and a null table.
        /// </summary>
        public SCSQueryResult QueryJoist(string strType, string strSQL, string strOrderByClause)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;

                try
                {
                    if (_ContractInfo.JoistTypes.ContainsKey(strType.Trim()))
                    {
                        CMSSJoistType curMatType = _ContractInfo.JoistTypes[strType.Trim()];                     

                        dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                            curMatType.DBConnectionName, strSQL);
                    }
                }
                catch
                {

                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                    return queryResult;
                }

                queryResult.QueryID = Guid.NewGuid().ToString();
                queryResult.Successful = true;
                if (dt != null)
                {
                    queryResult.DataCount = dt.Rows.Count;
                }
                else
                {
                    queryResult.DataCount = 0;
                }

                queryResult.TableData = null;
                queryResult.Table = dt;  
                
                return queryResult;
            }
        }

        /// <summary>
        /// Selects from a joist type's load spec detail table. Caller field names that are not
        /// properties of the propID detail template are kept as given, DB-linked properties are
        /// replaced by their SQL field text, and properties lacking the DB link attribute are
        /// dropped.
        /// </summary>
        public SCSQueryResult QueryJoistDetails(string strType, string strLoadSpec, string propID,
            string strFields, string strCondition, string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                try
                {
                    if (_ContractInfo.JoistTypes.ContainsKey(strType.Trim()))
                    {
                        CMSSJoistType curMatType = _ContractInfo.JoistTypes[strType.Trim()];
                        string strLoadSpecTableName = curMatType.FindDetailTableInfo(strLoadSpec).TableName;
                        string strSQLCommand = "SELECT ";
                        StringBuilder newConstalation = new StringBuilder();

                        // remove not listed fields.
                        string[] fieldList = strFields.Split(',');
                        // flag for the first field in the select list.
                        bool firstConstuation = true;

                        // Example: fields Span,Load,Extra, where Span is DB-linked, Load is a
                        // property without that attribute and Extra is no property, give SELECT
                        // <Span field text> , Extra. Names are not trimmed, so "Span, Load" looks
                        // up " Load" with its leading space; if every field is dropped the select
                        // falls back to *.
                        foreach (string fName in fieldList)
                        {
                            SCSProperty property = null;
                            curMatType.Template.DetailTemplates[propID].Properties.InnerCollection.TryGetValue(fName, out property);
                            if (property != null)
                            {
                                if (property.Attributes != null)
                                {
                                    if(property.CheckAttribute(SCSProperty.DBLinkAttribute, null))
                                    {
                                        if (!firstConstuation)
                                        {
                                            newConstalation.Append(" , ");
                                        }
                                        newConstalation.Append(property.GetFieldStringForSQL());
                                        
                                        if (firstConstuation)
                                        {
                                            firstConstuation = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!firstConstuation)
                                {
                                    newConstalation.Append(" , ");
                                }
                                newConstalation.Append(fName);
                                
                                if (firstConstuation)
                                {
                                    firstConstuation = false;
                                }
                            }
                        }

                        // Unlike QueryMaterialDetails, no obsolete filter is added; strCondition
                        // and strSortOrder go in as raw SQL.
                        if (newConstalation.Length > 0)
                            strSQLCommand = strSQLCommand + newConstalation.ToString() + " from [" + strLoadSpecTableName+ "] ";
                        else
                            strSQLCommand = strSQLCommand + "* from [" + strLoadSpecTableName + "] ";
                        

                        if (!String.IsNullOrEmpty(strCondition))
                        {
                            strSQLCommand =
                                strSQLCommand + " where " + strCondition;
                        }
                        
                        if (!String.IsNullOrEmpty(strSortOrder))
                        {
                            strSQLCommand = strSQLCommand + " order by " + strSortOrder;
                        }

                        dt = SCDBManagerSingleton.Instance.FireQuery_DataTable(_dataVersion,
                            curMatType.DBConnectionName, strSQLCommand);
                    }
                }
                catch
                {

                    // An unknown load spec makes the TableName access throw and a null strFields
                    // throws in Split; both end here as an unsuccessful result.
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                    return queryResult;
                }

                queryResult.QueryID = Guid.NewGuid().ToString();
                queryResult.Successful = true;
                if (dt != null)
                {
                    queryResult.DataCount = dt.Rows.Count;
                }
                else
                {
                    queryResult.DataCount = 0;
                }

                if (bDistributed)
                {
                    queryResult.TableData = dt;
                    if (dt != null)
                    {
                        queryResult.Table = dt.Clone();
                    }
                    this._queryHolder.Add(queryResult.QueryID, queryResult);
                }
                else
                {
                    queryResult.TableData = null;
                    queryResult.Table = dt;
                }
                return queryResult;
            }

        }

        /// <summary>
        /// Same shape as the material builder: the last recognised type's select text, every
        /// recognised type added, strCondition passed unchanged to AddQueryString.
        /// </summary>
        private SCSQueryInput GetJoistQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            string strSQLCommand = String.Empty;

            CMSSJoistType curMDType = new CMSSJoistType();
            SCSQueryInput curInput = new SCSQueryInput();

            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.JoistTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curMDType = _ContractInfo.JoistTypes[strTypes[i].Trim()];

                    string strInsideMatTemplID = curMDType.Template.ID;
                    string strMatDBConnectName = curMDType.DBConnectionName;
                    string strInputMatTempID = curMDType.Template.ID;
                    strSQLCommand = "SELECT ";
                    if (!String.IsNullOrEmpty(strSelectList))
                    {
                        strSQLCommand = strSQLCommand + curMDType.GetFieldSelectionString(strSelectList);
                    }
                    else
                    {
                        strSQLCommand = strSQLCommand + curMDType.GetFieldSelectionString("*");
                    }

                    if (strInputMatTempID == strInsideMatTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strMatDBConnectName, curMDType.DBTableName, curMDType.ID);
                    }
                }
            }

            curInput.AddQueryString(strSQLCommand, strCondition, strSortOrder);

            return curInput;
        }

        public string[] GetJoistMasterTemplateNames()
        {
            lock (_syncObject)
            {
                // Returns master template IDs in enumeration order.
                string[] sArray = new string[_ContractInfo.JoistMasterCollection.Keys.Count];
                int index = 0;
                foreach (CMSSJoistMasterTemplate sTemplate in _ContractInfo.JoistMasterCollection.Values)
                {
                    string sData = sTemplate.ID;
                    sArray[index] = sData;
                    index++;
                }
                return sArray;
            }
        }

        public CMSSJoistMasterTemplate GetJoistMasterTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.JoistMasterCollection[strName];
            }
        }

        public string[] GetJoistTemplateNames()
        {
            lock (_syncObject)
            {
                // Lists only non-girder templates as MasterID:TemplateID; GetGirderTemplateNames
                // lists the rest, so together they cover JoistTemplates.
                List<string> sArray = new List<string>();
                foreach (CMSSJoistTemplate sTemplate in _ContractInfo.JoistTemplates.Values)
                {
                    if (sTemplate.IsGirder)
                    {
                        continue;
                    }
                    // EndUserName="Master:Template;"
                    string sData = sTemplate.MasterTemplateID + ":" + sTemplate.ID;
                    sArray.Add(sData);
                }
                return sArray.ToArray();
            }
        }

        public string[] GetGirderTemplateNames()
        {
            lock (_syncObject)
            {
                List<string> sArray = new List<string>();
                foreach (CMSSJoistTemplate sTemplate in _ContractInfo.JoistTemplates.Values)
                {
                    if (!sTemplate.IsGirder)
                    {
                        continue;
                    }
                    // EndUserName="Master:Template;"
                    string sData = sTemplate.MasterTemplateID + ":" + sTemplate.ID;
                    sArray.Add(sData);
                }
                return sArray.ToArray();
            }
        }


        /// <summary>
        /// Joists and girders share one template collection, so either kind comes back by key.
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
            lock (_syncObject)
            {
                // Lists only non-girder types as TemplateID:TypeID; GetGirderTypeNames lists the
                // girders from the same collection.
                List<string> sArray = new List<string>();

                foreach (CMSSJoistType sType in _ContractInfo.JoistTypes.Values)
                {
                    if (sType.IsGirder)
                    {
                        continue;
                    }
                    // EndUserName="TemplateName:TypeName;"
                    string sData = sType.Template.ID + ":" + sType.ID; ;
                    sArray.Add(sData);
                }
                return sArray.ToArray();
            }
        }

        public string[] GetGirderTypeNames()
        {
            lock (_syncObject)
            {
                List<string> sArray = new List<string>();
                foreach (CMSSJoistType sType in _ContractInfo.JoistTypes.Values)
                {
                    if (!sType.IsGirder)
                    {
                        continue;
                    }
                    // EndUserName="TemplateName:TypeName;"
                    string sData = sType.Template.ID + ":" + sType.ID; ;
                    sArray.Add(sData);
                }
                return sArray.ToArray();
            }
        }

        public CMSSJoistType GetJoistOrGirderType(string strName)
        {
            lock (_syncObject)
            {
                // Joist and girder types share one collection, so either kind comes back by key.
                return _ContractInfo.JoistTypes[strName];
            }
        }

        #endregion

        #region Antenna

        public string[] GetAntennaTemplateNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.AntennaTemplates.Keys.Count];
                _ContractInfo.AntennaTemplates.Keys.CopyTo(sArray, 0);
                return sArray;
            }
        }

        public CMSSAntennaTemplate GetAntennaTemplate(string strName)
        {
            lock (_syncObject)
            {
                return _ContractInfo.AntennaTemplates[strName];
            }
        }

        public string[] GetAntennaTypeNames()
        {
            lock (_syncObject)
            {
                string[] sArray = new string[_ContractInfo.AntennaTypes.Keys.Count];
                _ContractInfo.AntennaTypes.Keys.CopyTo(sArray, 0);
                return sArray;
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
        /// Same result handling as QueryMaterial, built by GetAntennaQueryInput.
        /// </summary>
        public SCSQueryResult QueryAntenna(string strType, string strSelectList, string strCondition,
          string strSortOrder, bool bDistributed)
        {
            lock (_syncObject)
            {
                SCSQueryResult queryResult = new SCSQueryResult();
                DataTable dt = null;
                SCSQueryInput strConditionList = null;

                try
                {
                    string[] sArray = strType.Split(new char[] { ',' });
                    strConditionList = GetAntennaQueryInput(sArray, strSelectList, strCondition, strSortOrder);

                    dt = SCDBManagerSingleton.Instance.FindDataSet(_dataVersion, strConditionList);
                }
                catch
                {
                    queryResult.Successful = false;
                    queryResult.QueryID = "";
                    queryResult.DataCount = 0;
                }

                if (dt != null)
                {
                    queryResult.QueryID = Guid.NewGuid().ToString();
                    queryResult.Successful = true;
                    queryResult.DataCount = dt.Rows.Count;
                    if (strConditionList.SingleTableQuery)
                    {
                        queryResult.SingleTableQueryResult = true;
                        queryResult.TypeID = strConditionList.Values.ElementAt(0).TypeInfoList[0].TypeID;
                    }
                    else
                    {
                        queryResult.SingleTableQueryResult = false;
                        queryResult.TypeID = string.Empty;
                    }
                    if (bDistributed)
                    {
                        queryResult.TableData = dt;
                        queryResult.Table = dt.Clone();
                        this._queryHolder.Add(queryResult.QueryID, queryResult);
                    }
                    else
                    {
                        queryResult.TableData = null;
                        queryResult.Table = dt;
                    }
                    return queryResult;
                }
                else
                {
                    return queryResult;
                }
            }
        }

        //for both section and material query, a query input class will be returned to
        //DBManager class.  Here group by Template ID will be used to make sure query will
        //not be performed across different template tables
        private SCSQueryInput GetAntennaQueryInput(string[] strTypes, string strSelectList,
            string strCondition, string strSortOrder)
        {
            // Groups by the first recognised type's template like the section builder, but passes
            // strCondition through untouched, with no special condition and no CustomizeCondition.
            string strSQLCommand = String.Empty;
            string strCurTemplID = String.Empty;
            CMSSAntennaType curType = new CMSSAntennaType();
            SCSQueryInput curInput = new SCSQueryInput();
            string strConditionString = strCondition;

            if (strTypes.Length == 1)
            {
                curInput.SingleTableQuery = true;
            }

            int k = 0;
            for (int i = 0; i < strTypes.Length; i++)
            {
                if (_ContractInfo.AntennaTypes.ContainsKey(strTypes[i].Trim()))
                {
                    curType = _ContractInfo.AntennaTypes[strTypes[i].Trim()];
                    if (k == 0)
                    {
                        strCurTemplID = curType.Template.ID;
                        strSQLCommand = "SELECT ";
                        if (!String.IsNullOrEmpty(strSelectList))
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString(strSelectList);
                        }
                        else
                        {
                            strSQLCommand = strSQLCommand + curType.GetFieldSelectionString("*");
                        }
                    }
                    string strInsideTemplID = curType.Template.ID;
                    string strDBConnectName = curType.DBConnectionName;
                    if (strCurTemplID == strInsideTemplID)
                    {
                        curInput.AddToDBConnectionInfo(strDBConnectName,
                            curType.DBTableName, curType.ID);
                    }
                    k++;
                }
            }
            curInput.AddQueryString(strSQLCommand, strConditionString, strSortOrder);

            return curInput;
        }

        #endregion

        #region OBE5050

        private static readonly Random random = new Random();
        /// <summary>
        /// Picks each character uniformly from 36 digits and capital letters, so a 12-character
        /// name has 36^12 possible values.
        /// </summary>
        private static string GenerateName(int length)   //this will generate an upper case name of the given length
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            char[] values = new char[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = chars[random.Next(chars.Length)];
            }
            return new string(values);
        }

        /// <summary>
        /// Creates a folder under a fixed root named F_ plus 12 random characters and returns its
        /// path. CreateDirectory also creates the root when it is missing and does nothing if the
        /// folder already exists.
        /// </summary>
        public string GenerateServerPathStaad()
        {
            //Because of ".", a guid is not used
            string ServerPath = @"C:\StaadTemp\F_" + GenerateName(12);

            System.IO.Directory.CreateDirectory(ServerPath);

            return ServerPath;
        }

        public bool UpdateStaadFileHolder(string fileID, string ServerPath)
        {
            // Maps fileID to the directory part of ServerPath: a file path R\F_X\file maps to
            // R\F_X, while a folder path maps to its parent. A duplicate fileID throws from
            // Dictionary.Add, and the holder is used without the lock.
            _staadFileInfoHolder.Add(fileID, Path.GetDirectoryName(ServerPath));

            return true;
        }

        /// <summary>
        /// fileID comes from UpdateStaadFileHolder
        /// </summary>
        /// <param name="fileID"></param>
        /// <returns></returns>
        public string[] GetStaadFiles(string fileID, string fileExt)
        {
            // fileExt is the GetFiles search pattern, e.g. *.ext, and only the top directory is
            // searched; an unregistered fileID throws KeyNotFoundException.
            return System.IO.Directory.GetFiles(_staadFileInfoHolder[fileID], fileExt);
        }

        #endregion

        #endregion
    }
}
