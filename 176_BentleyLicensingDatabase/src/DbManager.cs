/*
 * Keeps the licensing client's local SQLite store: settings, users, machines, products, usages
 * with their client attributes, usage files, policies with their per-user mappings, checkouts,
 * server products, alerting history and cloud tokens. Most methods pass a lambda to MakeDbCall,
 * which serializes work under a static lock, runs it on a fresh ClientDbContext over one shared
 * static connection and retries up to three times, returning the type's default when every attempt
 * fails. A few methods instead open their own short-lived SQLiteConnection for raw SQL, and the
 * cloud-token methods run Dapper on the shared connection under the same lock. VerifyDatabase runs
 * from the constructor and whenever the file path changes; it closes the shared connection,
 * replaces a file that fails its check and brings the schema up to date from an embedded script.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;
using System.Threading;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.Database;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database.Model;
using System.Configuration;
using System.Collections;
using Bentley.Discovery.Buddi.Client;
using Newtonsoft.Json;
using Common.Logging;
using Dapper;

namespace Bentley.Licensing.Database
{
    /// <summary>
    /// Database manager encapsulates the sqlite database used for local caching of the policy file. 
    /// </summary>
    public class DbManager : IDbManager
    {
        /// <summary>
        /// Name of the embedded SQL resource that VerifyDatabaseIsCurrent hands to the schema
        /// upgrade; it is looked up in the executing assembly.
        /// </summary>
        private const string DbScriptFilename = "db.sqlite.sql";
        /// <summary>
        /// Base of the database file name; the constructor appends the region code to it for
        /// non-production regions.
        /// </summary>
        private const string DatabaseDefaultName = "LicenseService";

        /// <summary>
        /// Keys of rows in the Settings table. Named access keys reuse the access-key entries with
        /// ':' and the key name appended, so AccessKey becomes AccessKey:name. Default feature
        /// strings and their reset settings append '_' and the product id instead, e.g.
        /// DefaultFeatureString_42.
        /// </summary>
        private const string SettingKeyAccessKey = "AccessKey";
        private const string RecentlyCheckedInKey = "RecentlyCheckedIn";
        private const string HiddenEntitlements = "HiddenEntitlements";
        private const string FlsResetMode = "FlsResetMode";
        private const string FlsResetModeLocked = "FlsResetModeLocked";
        private const string DefaultFeatureString = "DefaultFeatureString";
        private const string DefaultFeatureStringResetSetting = "DefaultFeatureStringResetSetting";
        private const string HasNamedAccessKey = "HasNamedAccessKey";
        private const string SettingKeyAccessKeyDateAcquired = "AccessKeyDateAcquired";
        private const string SettingKeyAccessKeyDateExpired = "AccessKeyDateExpired";
        private const string SettingKeyAccessKeyUser = "AccessKeyUser";
        private const string SettingLastCFSCleanUpAttempt = "LastCFSCleanUpAttempt";
        private const string SettingKeyLastFeatureUpload = "LastFeatureUpload";
        private const string SettingKeyAlertingHistoryDeleted = "AlertingHistoryDeleted";
        private const string SettingKeyLastOfflineUsageUpload = "LastOfflineUsageUpload";
        private const string SettingKeyLastCcUsagePost = "LastCcUsagePost";
        private const string SettingKeyAnonymizeUsage = "AnonymizeUsage";
        private const string SettingKeyAdditionalUlasInfo = "AdditionalUlasInfo";

        private static readonly ILog TraceLogger = LogManager.GetLogger("DbManager");
        /// <summary>
        /// Serializes every Entity Framework call made through MakeDbCall, the Dapper cloud-token
        /// calls and the closing of the shared connection in VerifyDatabase. Monitor locks are
        /// reentrant, so a MakeDbCall lambda may call another MakeDbCall method on the same thread,
        /// as GetProducts and AddOrUpdatePolicyFile do.
        /// </summary>
        private static readonly object dbLock = new();
        /// <summary>
        /// Guards creation and disposal of s_sqlConnection. Wherever both locks are held in the
        /// code below, dbLock is taken first and this one second, so the two are always acquired in
        /// the same order.
        /// </summary>
        private static readonly object s_connectionLock = new();
        /// <summary>
        /// File name only, without a directory; set by the constructor and also used as the DataSet
        /// name in GetAllContents.
        /// </summary>
        private string DatabaseName;
        /// <summary>
        /// Static, so one open connection serves every DbManager instance. It is opened lazily by
        /// SqlConnection and closed only in VerifyDatabase, after which the next access reopens it
        /// against the current DatabaseFile.
        /// </summary>
        private static SQLiteConnection s_sqlConnection;
        /// <summary>
        /// Region code read once when the object is built; EnviromentString maps it to the
        /// environment name that goes into the fail-safe hash.
        /// </summary>
        private readonly int _svcRegion = UrlCache.GetBUDDIRegionCode();

        /// <summary>
        /// Result of AddUsageFile; Error covers a failed add, a save that wrote no rows and an
        /// exception while saving.
        /// </summary>
        public enum DbManagerStatus
        {
            Error = -1,
            Success = 0
        }

        /// <summary>
        /// Chooses the file name from the region code: a non-production region code r gives
        /// LicenseService-r.db, so each such region keeps its own file, while production uses
        /// LicenseService.db. VerifyDatabase then runs, so the file and its schema exist before the
        /// first query.
        /// </summary>
        public DbManager()
        {
            int region = UrlCache.GetBUDDIRegionCode();
            if (CCBuddiRegion.IsNonProductionCode(region))
            {
                DatabaseName = $"{DatabaseDefaultName}-{region}.db";
            }
            else
            {
                DatabaseName = "LicenseService.db";
            }
            VerifyDatabase();
        }

        /// <summary>
        /// A non-null override replaces the whole path, directory included; otherwise the file
        /// lives in MachineConfiguration.LicensingDataPath.
        /// </summary>
        public string DatabaseFile => DatabaseFileOverride ?? Path.Combine(MachineConfiguration.LicensingDataPath, DatabaseName);

        public string DatabaseFileOverride
        {
            get => MachineConfiguration.DatabaseFileOverride;
            set
            {
                MachineConfiguration.DatabaseFileOverride = value;
                // Changing the path reruns VerifyDatabase, which closes the shared connection so
                // the next call opens the new file, and makes sure that file has the current
                // schema.
                VerifyDatabase();
            }
        }

        /// <summary>
        /// Returns the process-wide connection, opening it on first use. The getter only guards
        /// creation; the methods that run commands on it hold dbLock while doing so.
        /// </summary>
        public SQLiteConnection SqlConnection
        {
            get
            {
                lock (s_connectionLock)
                {
                    if (s_sqlConnection == null)
                    {
                        s_sqlConnection = new SQLiteConnection(GetSqliteConnectionString());
                        s_sqlConnection.Open();
                    }
                    return s_sqlConnection;
                }
            }
        }

        /// <summary>
        /// Reads the whole Settings table through GetAllContents on a separate connection and maps
        /// each row's first column to its second; Dictionary.Add throws if a key appears twice.
        /// </summary>
        public IDictionary<string, string> GetAllSettings()
        {
            Dictionary<string, string> results = new();
            var data = GetAllContents("Settings");

            foreach (DataRow row in data.Tables["Settings"].Rows)
            {
                results.Add(row[0].ToString(), row[1].ToString());
            }
            return results;
        }

        /// <summary>
        /// Returns defaultValue when no row exists or the stored value is null. If all three
        /// MakeDbCall attempts fail, the result is null rather than defaultValue.
        /// </summary>
        public string QuerySetting(string key, string defaultValue)
        {
            return MakeDbCall(db => db.Settings.FirstOrDefault(s => s.Key.Equals(key))?.Value ?? defaultValue);
        }

        /// <summary>
        /// Upserts one row: an existing key gets the new value, otherwise a row is inserted, and
        /// one SaveChanges commits either case. A null value is stored as is, and QuerySetting
        /// later answers it with its default.
        /// </summary>
        public void SaveSetting(string key, string value)
        {
            MakeDbCall(db =>
            {
                Setting dbSetting = db.Settings.FirstOrDefault(s => s.Key.Equals(key));
                if (dbSetting != null)
                {
                    dbSetting.Value = value;
                }
                else
                {
                    dbSetting = new Setting {Key = key, Value = value};
                    db.Settings.Add(dbSetting);
                }
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Removes every setting whose key starts with Buddi_ in a single save and returns the
        /// names of the removed keys.
        /// </summary>
        public List<string> DeleteBuddiSettings()
        {
            List<string> clearedKeys = new();

            MakeDbCall(db =>
            {
                var dbSettingList = db.Settings.Where(s => s.Key.ToString().StartsWith("Buddi_")).ToList();

                if (dbSettingList != null)
                {
                    foreach (var dbSetting in dbSettingList)
                    {
                        clearedKeys.Add(dbSetting.Key.ToString());
                        db.Settings.Remove(dbSetting);
                    }
                    db.SaveChanges();
                }
                return clearedKeys;
            });

            return clearedKeys;
        }

        /// <summary>
        /// Removes settings whose key starts with AccessKey:, the rows holding named access keys,
        /// and returns their values, i.e. the access keys themselves rather than the setting names.
        /// The other rows of a named key begin with AccessKeyDateAcquired:, AccessKeyDateExpired:
        /// and AccessKeyUser:, which do not start with this prefix and so are not matched.
        /// </summary>
        public List<string> DeleteAllNamedKeys()
        {
            List<string> clearedKeys = new();

            MakeDbCall(db =>
            {
                var dbSettingList = db.Settings.Where(s => s.Key.ToString().StartsWith("AccessKey:")).ToList();

                if (dbSettingList != null)
                {
                    foreach (var dbSetting in dbSettingList)
                    {
                        clearedKeys.Add(dbSetting.Value.ToString());
                        db.Settings.Remove(dbSetting);
                    }
                    db.SaveChanges();
                }
                return clearedKeys;
            });

            return clearedKeys;
        }

        /// <summary>
        /// A null or empty key returns before any database work; a key with no row is a no-op.
        /// </summary>
        public void DeleteSetting(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            MakeDbCall(db =>
            {
                Setting dbSetting = db.Settings.FirstOrDefault(s => s.Key.Equals(key));
                if (dbSetting != null)
                {
                    db.Settings.Remove(dbSetting);
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Registers a usage file once per file name; a name already present returns Success
        /// without changing its product or oldest-usage time. New rows start with MissingFile = 0.
        /// SanitizeDateTime throws before any database work for a kind-less time or a converted
        /// MinValue or MaxValue.
        /// </summary>
        public DbManagerStatus AddUsageFile(string filename, int productId, DateTime oldestUsage)
        {
            // sanity check
            oldestUsage = SanitizeDateTime(oldestUsage);
            return MakeDbCall(db =>
            {
                UsageFile dbUsageFile = db.UsageFile.FirstOrDefault(s => s.Filename.Equals(filename));
                if (dbUsageFile == null)
                {
                    if (db.UsageFile.Add(new UsageFile { Filename = filename, ProductId = productId, OldestUsage= oldestUsage, MissingFile=0}) == null)
                    {
                        Utils.LogError(TraceLogger, $"DbManager::AddUsageFile - Failed to add usage!",
                            $"[Filename={filename}, ProductId={productId}, OldestUsage={oldestUsage}]", null);
                        return DbManagerStatus.Error;
                    }
                    else
                    {
                        try
                        {
                            var changesSavedToDb = db.SaveChanges();
                            // SaveChanges returns the number of rows written, so 0 means the
                            // insert did not reach the file.
                            if (changesSavedToDb == 0)
                            {
                                Utils.LogError(TraceLogger, "DbManager::AddUsageFile - No objects saved in Db!", $"[Filename={filename}, ProductId={productId}, OldestUsage={oldestUsage}]", null);
                                return DbManagerStatus.Error;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is caught inside the lambda, so MakeDbCall does not
                            // retry it and the call reports Error at once.
                            Utils.LogError(TraceLogger, "DbManager::AddUsageFile - Exception saving object to Db!", $"[Filename={filename}, ProductId={productId}, OldestUsage={oldestUsage}]", null);
                            Utils.LogError(TraceLogger, $"                         Exception: {ex.InnerException.ToString()}", null);
                            return DbManagerStatus.Error;
                        }
                    }
                }
                return DbManagerStatus.Success;
            }
            );
        }

        /// <summary>
        /// Removes the row for that file name, if any; null or empty names return before any
        /// database work.
        /// </summary>
        public void DeleteUsageFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            MakeDbCall(db =>
            {
                UsageFile dbUsageFile = db.UsageFile.FirstOrDefault(s => s.Filename.Equals(filename));
                if (dbUsageFile != null)
                {
                    db.UsageFile.Remove(dbUsageFile);
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Flags the row with MissingFile = 1 rather than deleting it; CleanUsageFiles later
        /// removes all flagged rows in one pass.
        /// </summary>
        public void MarkUsageFileMissing(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            MakeDbCall(db =>
            {
                UsageFile dbUsageFile = db.UsageFile.FirstOrDefault(s => s.Filename.Equals(filename));
                if (dbUsageFile != null)
                {
                    dbUsageFile.MissingFile = 1;
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Deletes every row flagged by MarkUsageFileMissing; with none flagged, SaveChanges writes
        /// nothing.
        /// </summary>
        public void CleanUsageFiles()
        {
            MakeDbCall(db =>
            {
                var missingFiles = db.UsageFile.Where(u=>u.MissingFile==1).ToList();
                db.UsageFile.RemoveRange(missingFiles) ;

                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Returns the time and name of the product's usage file with the earliest OldestUsage, or
        /// null when the product has none. Example: file a with oldest usage t2 and file b with t1,
        /// where t1 &lt; t2, give (t1, b).
        /// </summary>
        public Tuple<DateTime, string> GetOldestUsageFile(int productId)
        {
            return MakeDbCall(db =>
            {
                var ufs = db.UsageFile.Distinct().Where(f=>f.ProductId==productId).OrderBy(f=> f.OldestUsage).FirstOrDefault();

                if (ufs!=default)
                {
                        return new Tuple<DateTime, string>(ufs.OldestUsage, ufs.Filename);
                }
                return null;
            });
        }

        /// <summary>
        /// Writes one usage and everything it depends on in a single SaveChanges: the user found by
        /// SID ignoring case, the machine found by SID, the product row keyed by id, feature
        /// string, version id and IMS id, then the usage and its client attributes. Existing user,
        /// machine and usage rows are kept; only the user's IMS id and the product's last recording
        /// time and license status are updated.
        /// </summary>
        public void RecordUsage(Guid usageId, int productId, string version, string featureString, IEnumerable<KeyValuePair<string, Tuple<string, string>>> clientAttributes,
            DateTime startTime, DateTime endTime, string userName, string userSID, Guid imsId, string machineName, string machineSID, int processId, Guid sessionId, int logVersion, Guid projectId, int productType, int reportPathType, int licenseStatus, string entitlementProjectId, string usageType, string accessKeyName = "")
        {
            MakeDbCall(db =>
            {
                // insert user
                User dbUser = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                if (dbUser == null)
                {
                    User newUser = new () { UserName = userName, UserSID = userSID, ImsId = imsId.ToByteArray() };
                    db.User.Add(newUser);
                }
                else
                {
                    // An empty IMS id leaves the stored one in place, so a call made without an
                    // IMS identity does not erase one recorded earlier.
                    if (!imsId.Equals(Guid.Empty))
                    {
                        dbUser.ImsId = imsId.ToByteArray();
                    }
                }

                // insert machine names
                Machine dbMachine = db.Machine.FirstOrDefault(s => s.MachineSID.Equals(machineSID, StringComparison.InvariantCultureIgnoreCase));
                // A known machine keeps its stored name; machineName is written only for a SID not
                // seen before.
                if (dbMachine == null)
                {
                    Machine newMachine = new () { MachineName = machineName, MachineSID = machineSID };
                    db.Machine.Add(newMachine);
                }

                // insert product 
                var imsIdAsByteArray = imsId.ToByteArray();
                // Product rows store an empty feature string for null, so the four-part lookup
                // always has a value to compare; the usage row below keeps featureString as
                // passed, null included.
                var fs = featureString ?? string.Empty;
                // The product lookup compares VersionID from the parsed version, not the version
                // text; the readable string is stored beside it on new rows.
                var versionId = version.ConvertToVersion().VersionID;

                var dbProduct = db.Product.FirstOrDefault(s => s.Id.Equals(productId)
                                                              && s.FeatureString.Equals(fs, StringComparison.OrdinalIgnoreCase)
                                                              && s.VersionId == versionId
                                                              && s.ImsId == imsIdAsByteArray);
                if (dbProduct == null)
                {
                    dbProduct = new Product
                    {
                        Id = productId, FeatureString = fs, Version = new Cloud.ThickClient.Version(version).GetVersionString(),
                        VersionId = new Cloud.ThickClient.Version(version).VersionID, ImsId = imsId.ToByteArray()
                    };
                    db.Product.Add(dbProduct);
                }
                // Set on found and newly created products alike, so these fields describe the
                // latest usage recorded for this exact product row.
                dbProduct.LastUsageRecordingTime = DateTime.UtcNow;
                dbProduct.LastLicenseStatus = licenseStatus;



                // insert usages
                byte[] usageIdAsByteArray = usageId.ToByteArray();

                Usage dbUsage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                // A usage id that already exists is left untouched; its times, path type and other
                // fields are not refreshed here.
                if (dbUsage == null)
                {
                    Usage usage = new Usage
                    {
                        UsageId = usageId.ToByteArray(),
                        UserSID = userSID,
                        MachineSID = machineSID,
                        ProductId = productId,
                        FeatureString = featureString,
                        ProductVersion = version,
                        ProcessId = processId,
                        SessionId = sessionId.ToByteArray(),
                        StartTime = startTime,
                        EndTime = endTime,
                        ProjectId = projectId.ToByteArray(),
                        LogVersion = logVersion,
                        ProductType = productType,
                        ReportPathType = reportPathType,
                        ImsId = imsId.ToByteArray(),
                        EntitlementProjectId = entitlementProjectId,
                        UseNamedAccessKey = accessKeyName,
                        UsageType = usageType
                    };
                    db.Usage.Add(usage);
                }

                // client attribute entities
                if (clientAttributes != null)
                {
                    // Attributes are added whenever clientAttributes is given, also when the usage
                    // row already existed, each carrying the usage id; Item1 of the tuple is the
                    // value and Item2 the metadata.
                    foreach (var keyValuePair in clientAttributes)
                    {
                        ClientAttribute clientAtt = new ()
                        {
                            UsageId = usageId.ToByteArray(),
                            Key = keyValuePair.Key, 
                            Value = keyValuePair.Value.Item1, 
                            Metadata=keyValuePair.Value.Item2
                        };
                        db.ClientAttribute.Add(clientAtt);
                    }
                }

                // One save commits user, machine, product, usage and attributes together; if it
                // throws, MakeDbCall reruns the whole lambda on a fresh context.
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Duplicates a usage under a new id together with its client attributes. It stops and logs
        /// when the source is missing or the target id is already in use. The source and its
        /// attributes are loaded in separate MakeDbCall calls and then added to a third context
        /// with the usage id replaced.
        /// </summary>
        public void CopyRecordToNewUsage(Guid from, Guid to)
        {
            var fromUsage = GetUsage(from);
            if (fromUsage == null)
            {
                Utils.LogError(TraceLogger, "Could not find existing usage to copy!", $"{from},{to}");
                return;
            }

            if (UsageExists(to))
            {
                Utils.LogError(TraceLogger, "Existing 'to' usage entry found. Cannot continue.", $"{from},{to}");
                return;
            }

            var fromClientAttrs = GetClientAttributes(from);

            MakeDbCall(db =>
            {
                Usage usage = fromUsage;
                usage.UsageId = to.ToByteArray(); // Don't want it to be shared with the previous usage entry
                db.Usage.Add(usage);
                db.SaveChanges();

                if (fromClientAttrs != null)
                {
                    foreach (ClientAttribute clientAtt in fromClientAttrs)
                    {
                        clientAtt.UsageId = to.ToByteArray();
                        db.ClientAttribute.Add(clientAtt);
                    }
                    db.SaveChanges();
                }

                return 0;
            });
        }

        /// <summary>
        /// Changes one or both times of a usage; a null argument keeps the stored value. Each given
        /// value must have Kind Utc or be exactly DateTime.MinValue; a converted MinValue or
        /// MaxValue, or any other kind, throws ArgumentException before the database is touched.
        /// </summary>
        public void SetUsageTimes(Guid usageId, DateTime? startTime, DateTime? endTime)
        {
            // pure programmer errors
            if (startTime is { } &&
                (startTime == DateTime.MinValue.ToUniversalTime() || startTime == DateTime.MaxValue.ToUniversalTime()))
                throw new ArgumentException("SetUsageTimes() - [StartTime] Do not convert DateTime.MinValue or DateTime.MaxValue to UTC");
            // DateTime.MinValue itself has Kind Unspecified and is exempt from the UTC rule.
            if (startTime is { } && startTime != DateTime.MinValue)
                if (startTime.Value.Kind != DateTimeKind.Utc)
                    throw new ArgumentException("SetUsageTimes() - [StartTime] Must pass in DateTime with DateTimeKind == UTC");
            if (endTime is { } &&
                (endTime == DateTime.MinValue.ToUniversalTime() || endTime == DateTime.MaxValue.ToUniversalTime()))
                throw new ArgumentException("SetUsageTimes() - [EndTime] Do not convert DateTime.MinValue or DateTime.MaxValue to UTC");

            if (endTime is { } && endTime != DateTime.MinValue)
                if (endTime.Value.Kind != DateTimeKind.Utc)
                    throw new ArgumentException("SetUsageTimes() - [EndTime] Must pass in DateTime with DateTimeKind == UTC");

            // An empty id is logged and ignored instead of being matched against rows.
            if (usageId == Guid.Empty)
            {
                Utils.LogError(TraceLogger, "Passed empty usageId!", $"\"{usageId}\",{startTime},{endTime}");
                return;
            }
            MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();

                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                // A missing usage is logged; the -1 result is discarded, since the method returns
                // nothing.
                if (usage == null)
                {
                    Utils.LogError(TraceLogger, "Could not find existing usage!", $@"""{usageId}"",{startTime},{endTime}");
                    return -1;
                }

                if (startTime is { })
                {
                    usage.StartTime = startTime.Value;
                }
                if (endTime is { })
                {
                    usage.EndTime = endTime.Value;
                }

                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Replaces the project id of one usage, stored as the Guid's bytes; an empty or unknown
        /// usage id is logged and nothing changes.
        /// </summary>
        public void SetProjectId(Guid usageId, Guid projectId)
        {
            if (usageId == Guid.Empty)
            {
                Utils.LogError(TraceLogger, "Passed empty usageId!", $"\"{usageId}\",\"{projectId}\"");
                return;
            }
            MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();

                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                if (usage == null)
                {
                    Utils.LogError(TraceLogger, "Could not find existing usage!", $"\"{usageId}\",\"{projectId}\"");
                    return -1;
                }

                usage.ProjectId = projectId.ToByteArray();

                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Loads the raw entity in its own context, which MakeDbCall disposes before returning;
        /// null for an unknown id.
        /// </summary>
        private Usage GetUsage(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                return usage;
            });
        }

        /// <summary>
        /// Maps a stored usage to the UsageInfo handed to callers: byte columns become Guids,
        /// MarkedForDeletion 1 becomes true and any other value false, and a null or empty
        /// entitlement project id becomes the Guid.Empty text. Null input gives null.
        /// </summary>
        private static UsageInfo ConvertUsageToUsageInfo(Usage usage)
        {
            if (usage == null)
            {
                return null;
            }
            var returnVal = new UsageInfo
            {
                UsageId = usage.UsageId.ConvertToGuid(),
                SessionId = usage.SessionId.ConvertToGuid(),
                ImsId = usage.ImsId.ConvertToGuid(),
                StartTime = usage.StartTime,
                EndTime = usage.EndTime,
                FeatureString = usage.FeatureString,
                HostSid = usage.MachineSID,
                LogVersion = usage.LogVersion,
                ProductId = usage.ProductId,
                ProductVersion = new Cloud.ThickClient.Version(usage.ProductVersion),
                ProjectId = usage.ProjectId.ConvertToGuid(),
                UserSid = usage.UserSID,
                ReportPathType = usage.ReportPathType,
                MarkedForDeletion = (usage.MarkedForDeletion == 1),
                ProcessId = usage.ProcessId,
                EntitlementProjectId = string.IsNullOrEmpty(usage.EntitlementProjectId)?Guid.Empty.ToString(): usage.EntitlementProjectId,
                UseNamedAccessKey = usage.UseNamedAccessKey,
                UsageType = usage.UsageType,
                ProductType = usage.ProductType
            };
            return returnVal;
        }

        /// <summary>
        /// Null when the id is unknown.
        /// </summary>
        public UsageInfo GetUsageInfo(Guid usageId)
        {
            return ConvertUsageToUsageInfo(GetUsage(usageId));
        }

        /// <summary>
        /// Returns the attribute entities themselves, as CopyRecordToNewUsage needs in order to
        /// re-add them under another id.
        /// </summary>
        private IEnumerable<ClientAttribute> GetClientAttributes(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                var clientAttributes = db.ClientAttribute.Where(s => s.UsageId.Equals(usageIdAsByteArray)).ToList();
                return clientAttributes;
            });
        }

        /// <summary>
        /// Returns (key, (value, metadata)) pairs for a usage. When the usage has no stored
        /// attributes, a default set of five is built from this machine and process instead: osver,
        /// arch, locale, plat and licver.
        /// </summary>
        public IEnumerable<KeyValuePair<string, Tuple<string, string>>> GetClientAttributeValues(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                List<KeyValuePair<string, Tuple<string, string>>> returnValues = new ();
                var usageIdAsByteArray = usageId.ToByteArray();
                var results = db.ClientAttribute.Where(s => s.UsageId.Equals(usageIdAsByteArray)).ToList();
                foreach (ClientAttribute clientAttributeEntity in results)
                {
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>(clientAttributeEntity.Key, new Tuple<string, string>(clientAttributeEntity.Value, clientAttributeEntity.Metadata)));
                }
                // if there are no results, return a default set of attributes
                if (returnValues.Count == 0)
                {
                    // ARCH_X64 or ARCH_X86 follows whether the operating system, not the process,
                    // is 64-bit; the locale is the calling thread's current culture.
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>("osver", new Tuple<string, string>(ClientAttributes.GetOSVersion(), "")));
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>("arch", new Tuple<string, string>(Environment.Is64BitOperatingSystem ? Architecture.ARCH_X64.ToString() : Architecture.ARCH_X86.ToString(), "")));
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>("locale", new Tuple<string, string>(System.Threading.Thread.CurrentThread.CurrentCulture.ToString(), "")));
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>("plat", new Tuple<string, string>(PlatformType.PLATFORM_TYPE_Unknown.ToString(), "")));
                    returnValues.Add(new KeyValuePair<string, Tuple<string, string>>("licver", new Tuple<string, string>(ClientAttributes.GetAssemblyVersion(), ClientAttributes.GetAssemblyArchitecture())));
                    foreach (KeyValuePair<string, Tuple<string, string>> clientAttributeEntity in returnValues)
                    {
                        var clientAtt = new ClientAttribute
                        {
                            UsageId = usageId.ToByteArray(),
                            Key = clientAttributeEntity.Key,
                            Value = clientAttributeEntity.Value.Item1,
                            Metadata = clientAttributeEntity.Value.Item2
                        };
                        db.ClientAttribute.Add(clientAtt);
                    }
                }
                return returnValues;
            });
        }
        /// <summary>
        /// Builds ProductInfo from the usage row alone, without reading the Product table; null for
        /// an unknown id.
        /// </summary>
        public ProductInfo GetProductFromUsage(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                if (usage == null)
                    return null;
                return new ProductInfo { Id = usage.ProductId, FeatureString = usage.FeatureString, Version = new Cloud.ThickClient.Version(usage.ProductVersion) };
            });
        }

        /// <summary>
        /// The SID match ignores case, the same rule RecordUsage and UpdateImsId use to find a
        /// user.
        /// </summary>
        public bool UserExists(string userSID)
        {
            return MakeDbCall(db =>
            {
                User dbUser = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                return dbUser != null;
            });
        }

        /// <summary>
        /// The cast to Guid? lets ?? supply Guid.Empty for an unknown SID.
        /// </summary>
        public Guid GetUserImsId(string userSID)
        {
            return MakeDbCall(db =>
            {
                var dbUser = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                return (Guid?) dbUser?.ImsId.ConvertToGuid() ?? Guid.Empty;
            });
        }

        /// <summary>
        /// Uses the same four-part product identity as RecordUsage: id, feature string ignoring
        /// case with null read as empty, version id and IMS id bytes.
        /// </summary>
        public bool ProductExists(int productId, string featureString, string version, Guid imsId)
        {
            return MakeDbCall(db =>
            {
                var imsIdAsByteArray = imsId.ToByteArray();
                var versionId = version.ConvertToVersion().VersionID;
                Product product =
                    db.Product.FirstOrDefault(s => s.Id.Equals(productId) &&
                                                   s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.VersionId == versionId && s.ImsId == imsIdAsByteArray);
                return product != null;
            });
        }

        /// <summary>
        /// Unlike ProductExists, the version is not part of the match, so the first row of any
        /// version of the product is returned.
        /// </summary>
        private Product GetProduct(int productId, string featureString, Guid imsId)
        {
            var imsIdAsByteArray = imsId.ToByteArray();

            return MakeDbCall(db =>
            {
                var product =
                    db.Product.FirstOrDefault(s =>
                        s.Id.Equals(productId) &&
                        s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                        s.ImsId == imsIdAsByteArray);
                return product;
            });
        }

        /// <summary>
        /// MinValue when no product row matches or the row has never recorded a usage.
        /// </summary>
        public DateTime LastUsageRecordingTime(int productId, string featureString, Guid imsId)
        {
            DateTime? time = GetProduct(productId, featureString, imsId)?.LastUsageRecordingTime;
            return time ?? DateTime.MinValue;
        }

        /// <summary>
        /// MinValue when no product row matches or no send time has been stored.
        /// </summary>
        public DateTime GetLastUsageSentTime(int productId, string featureString, Guid imsId)
        {
            DateTime? time = GetProduct(productId, featureString, imsId)?.LastUsageSentTime;
            return time ?? DateTime.MinValue;
        }

        public void UpdateLastUsageSentTime(int productId, string featureString,Guid imsId)
        {
            UpdateLastUsageSentTime(productId, featureString, DateTime.UtcNow, imsId);
        }

        /// <summary>
        /// Stamps every version of the product for this user and feature string, since the filter
        /// leaves the version out. The time passes SanitizeDateTime first, so a Local value is
        /// stored as UTC.
        /// </summary>
        public void UpdateLastUsageSentTime(int productId, string featureString, DateTime sentTime, Guid imsId)
        {
            // sanity check
            sentTime = SanitizeDateTime(sentTime);
            MakeDbCall(db =>
            {
                var imsIdAsByteArray = imsId.ToByteArray();

                var products = db.Product.Where(s =>
                    s.Id.Equals(productId) &&
                    s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                    s.ImsId == imsIdAsByteArray).ToList();

                if (null != products)
                {
                    foreach (Product product in products)
                    {
                        product.LastUsageSentTime = sentTime;
                    }
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Returns every usage, then fills UserName with one extra lookup per usage; a SID with no
        /// User row leaves UserName null.
        /// </summary>
        public List<UsageInfo> GetAllUsages()
        {
            List<UsageInfo> results = MakeDbCall(db =>
            {
                var returnVal = new List<UsageInfo>(0);
                var usages = db.Usage.ToList();
                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });
            return AddUserNameToUsageInfo(results);
        }

        /// <summary>
        /// A usage ending exactly at beforeTime is not included, because the comparison is strict.
        /// </summary>
        public List<UsageInfo> GetAllEndedUsages(DateTime  beforeTime)
        {
            //sanity check
            beforeTime = SanitizeDateTime(beforeTime);
            List<UsageInfo> results = MakeDbCall(db =>
            {
                var returnVal = new List<UsageInfo>(0);
                var usages = db.Usage.Where(x => x.EndTime < beforeTime).ToList();
                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });
            return AddUserNameToUsageInfo(results);
        }

        /// <summary>
        /// Runs one GetUserNameFromSID query per entry, so the cost grows with the number of
        /// usages; entries are changed in place and the same list is returned.
        /// </summary>
        private List<UsageInfo> AddUserNameToUsageInfo(List<UsageInfo> result)
        {
            foreach (UsageInfo usage in result)
            {
                string userName = GetUserNameFromSID(usage.UserSid);
                usage.UserName = userName;
            }
            return result;
        }

        public List<UsageInfo> GetLiveActiveUsages()
        {
            return GetLiveActiveUsages(DateTime.UtcNow);
        }

        /// <summary>
        /// Only OnlineCall usages ending after upToDateTime count as live. The extra Count query
        /// only feeds the debug log, and the timer measures the database work for the log line that
        /// follows.
        /// </summary>
        public List<UsageInfo> GetLiveActiveUsages(DateTime upToDateTime)
        {
            Stopwatch timer = new ();
            timer.Start();

            TraceLogger.Trace("{0} called.", MethodBase.GetCurrentMethod().Name);
            //sanity check
            upToDateTime = SanitizeDateTime(upToDateTime);
            List <UsageInfo> results = MakeDbCall(db =>
            {
                List<UsageInfo> returnVal = new(0);

                var usageDbSet = db.Usage;

                TraceLogger.Debug($@"GetLiveActiveUsages - {usageDbSet.Count()} usages in the database");                

                var usages = db.Usage.Where(x => x.ReportPathType == (int) UsageReportPathType.OnlineCall && x.EndTime > upToDateTime).ToList();

                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });

            timer.Stop();

            // MakeDbCall yields null after its retries fail; the caller then gets an empty list.
            if (results != null)
            {
                TraceLogger.Debug($"GetLiveActiveUsages - {results.Count()} active usages found in {timer.Elapsed.TotalSeconds} seconds");
                return AddUserNameToUsageInfo(results);
            }
            return new List<UsageInfo>(0);
        }

        private List<UsageInfo> GetLiveActiveUsages2(DateTime upToDateTime)
        {
            List<Usage> usages = new(0);
            List<UsageInfo> returnVal = new(0);

            using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                sqlConnection.Open();
                using (var command = sqlConnection.CreateCommand())
                {
                    command.CommandText = "SELECT UsageId, ProductId, FeatureString, ProductVersion, MachineSID, ImsId, StartTime, EndTime, ProcessId, LogVersion, ProjectId, ProductType, SessionId, ReportPathType, MarkedForDeletion, EntitlementProjectId, UseNamedAccessKey, UsageType FROM Usage WHERE ReportPathType = $reportpathtype AND endtime > $upToDateTime";
                    command.Parameters.AddWithValue("$reportpathtype", (int)UsageReportPathType.OnlineCall);
                    command.Parameters.AddWithValue("$upToDateTime", upToDateTime);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            usages.Add(new Usage
                            {                                   
                                UsageId = (byte[])reader["UsageId"],
                                ProductId = Convert.ToInt32(reader["ProductId"]),
                                FeatureString = Convert.ToString(reader["FeatureString"]),
                                ProductVersion = Convert.ToString(reader["ProductVersion"]),
                                MachineSID = Convert.ToString(reader["MachineSID"]),
                                ImsId = (byte[])reader["ImsId"],
                                StartTime = Convert.ToDateTime(reader["StartTime"]).ToUniversalTime(),
                                EndTime = Convert.ToDateTime(reader["EndTime"]).ToUniversalTime(),
                                ProcessId = Convert.ToInt32(reader["ProcessId"]),
                                LogVersion = Convert.ToInt32(reader["LogVersion"]),
                                ProjectId = (byte[])reader["ProjectId"],
                                ProductType = Convert.ToInt32(reader["ProductType"]),
                                SessionId = (byte[])reader["SessionId"],
                                ReportPathType = Convert.ToInt32(reader["ReportPathType"]),
                                MarkedForDeletion = Convert.ToInt32(reader["MarkedForDeletion"]),
                                EntitlementProjectId = Convert.ToString(reader["EntitlementProjectId"]),
                                UseNamedAccessKey = Convert.ToString(reader["UseNamedAccessKey"]),
                                UsageType = Convert.ToString(reader["UsageType"])
                            });
                        }
                    }
                }
            }

            foreach (Usage usage in usages)
            {
                var usageInfo = ConvertUsageToUsageInfo(usage);
                if (usageInfo != null)
                {
                    returnVal.Add(usageInfo);
                }
            }       

            return returnVal;
        }

        /// <summary>
        /// Like GetLiveActiveUsages, but every report path type counts, so offline and checked-in
        /// usages ending after upToDateTime are included too.
        /// </summary>
        public List<UsageInfo> GetActiveUsages(DateTime upToDateTime)
        {
            Stopwatch timer = new ();
            timer.Start();

            TraceLogger.Trace("{0} called.", MethodBase.GetCurrentMethod().Name);
            //sanity check
            upToDateTime = SanitizeDateTime(upToDateTime);
            List<UsageInfo> results = MakeDbCall(db =>
            {
                List<UsageInfo> returnVal = new (0);

                var usageDbSet = db.Usage;
                TraceLogger.Debug($@"GetActiveUsages - {usageDbSet.Count()} usages in the database");

                var usages = db.Usage.Where(x => x.EndTime > upToDateTime).ToList();

                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });

            timer.Stop();

            if (results != null)
            {
                TraceLogger.Debug($"GetActiveUsages - {results.Count()} active usages found in {timer.Elapsed.TotalSeconds} seconds");
                return AddUserNameToUsageInfo(results);
            }
            return new List<UsageInfo>(0);
        }

        /// <summary>
        /// Finds one running OnlineCall usage for this product, feature string, machine SID and IMS
        /// id with raw SQL on its own connection, outside dbLock. LIMIT 1 means the loop reads at
        /// most one row; null comes back when nothing matches.
        /// </summary>
        public UsageInfo GetLiveActiveUsage(int productID, string featureString, Guid imsId, string machineSid)
        {
            Usage usage = null;
            UsageInfo result = null;

            using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                sqlConnection.Open();
                using (var command = sqlConnection.CreateCommand())
                {
                    // datetime() is SQLite's current UTC time, so whether the usage is still
                    // running is judged inside the query, not against a time passed in by the
                    // caller.
                    command.CommandText = "SELECT UsageId, ProductId, FeatureString, ProductVersion, MachineSID, ImsId, StartTime, EndTime, ProcessId, LogVersion, ProjectId, ProductType, SessionId, ReportPathType, MarkedForDeletion, EntitlementProjectId, UseNamedAccessKey, UsageType FROM Usage WHERE ReportPathType = $reportpathtype AND productId = $productID AND FeatureString = $featureString AND MachineSID = $machineSid AND ImsId = $imsId AND endtime > datetime() LIMIT 1";
                    command.Parameters.AddWithValue("$reportpathtype", (int)UsageReportPathType.OnlineCall);
                    command.Parameters.AddWithValue("$productID", productID);
                    command.Parameters.AddWithValue("$featureString", featureString);
                    command.Parameters.AddWithValue("$imsId", imsId);
                    command.Parameters.AddWithValue("$machineSid", machineSid);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            usage = new Usage
                            {
                                UsageId = (byte[])reader["UsageId"],
                                ProductId = Convert.ToInt32(reader["ProductId"]),
                                FeatureString = Convert.ToString(reader["FeatureString"]),
                                ProductVersion = Convert.ToString(reader["ProductVersion"]),
                                MachineSID = Convert.ToString(reader["MachineSID"]),
                                ImsId = (byte[])reader["ImsId"],
                                StartTime = Convert.ToDateTime(reader["StartTime"]).ToUniversalTime(),
                                EndTime = Convert.ToDateTime(reader["EndTime"]).ToUniversalTime(),
                                ProcessId = Convert.ToInt32(reader["ProcessId"]),
                                LogVersion = Convert.ToInt32(reader["LogVersion"]),
                                ProjectId = (byte[])reader["ProjectId"],
                                ProductType = Convert.ToInt32(reader["ProductType"]),
                                SessionId = (byte[])reader["SessionId"],
                                ReportPathType = Convert.ToInt32(reader["ReportPathType"]),
                                MarkedForDeletion = Convert.ToInt32(reader["MarkedForDeletion"]),
                                EntitlementProjectId = Convert.ToString(reader["EntitlementProjectId"]),
                                UseNamedAccessKey = Convert.ToString(reader["UseNamedAccessKey"]),
                                UsageType = Convert.ToString(reader["UsageType"])
                            };
                        }
                    }
                }
            }

            if (usage != null)
            {
                result = ConvertUsageToUsageInfo(usage);
            }

            return result;
        }

        /// <summary>
        /// True when any usage of the product and feature string ends after now, whatever its user,
        /// machine or path type.
        /// </summary>
        public bool IsProductRunning(int productId,string featureString)
        {
            var upToDateTime = DateTime.UtcNow;
            return MakeDbCall(db =>
                db.Usage.Where(x => x.EndTime > upToDateTime && x.ProductId == productId &&
                                    x.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase)).ToList()).Count > 0; 
        }

        public List<UsageInfo> GetActiveDeferredUsages()
        {
            return GetActiveDeferredUsages(DateTime.UtcNow);
        }

        /// <summary>
        /// Active deferred usages are those ending after endedAfter whose path is offline upload,
        /// check-in or a checkout turned into a usage.
        /// </summary>
        public List<UsageInfo> GetActiveDeferredUsages(DateTime endedAfter)
        {
            //sanity check
            endedAfter = SanitizeDateTime(endedAfter);
            List<UsageInfo> results = MakeDbCall(db =>
            {
                List<UsageInfo> returnVal = new(0);
                var usages =
                    db.Usage.Where(x => x.EndTime > endedAfter &&
                    (x.ReportPathType == (int) UsageReportPathType.OfflineUpload ||
                     x.ReportPathType == (int) UsageReportPathType.CheckIn ||
                     x.ReportPathType == (int) UsageReportPathType.CheckOutConvertedToUsage))
                        .ToList();
                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });
            if (results != null)
            {
                foreach (var usageInfo in results)
                {
                    var userName = GetUserNameFromSID(usageInfo.UserSid);
                    usageInfo.UserName = userName;
                }
                return results;
            }
            return new List<UsageInfo>(0);
        }

        public List<UsageInfo> GetDeferredUsages()
        {
            return GetDeferredUsages(DateTime.UtcNow);
        }

        /// <summary>
        /// Uses the opposite comparison to GetActiveDeferredUsages: these usages ended before
        /// endedAfter, and every path except OnlineCall and BorrowWithCheckOutFile counts. Example:
        /// with endedAfter = now, a check-in usage that ended a minute ago is returned here but not
        /// by GetActiveDeferredUsages.
        /// </summary>
        public List<UsageInfo> GetDeferredUsages(DateTime endedAfter)
        {
            //sanity check
            endedAfter = SanitizeDateTime(endedAfter);
            List<UsageInfo> results = MakeDbCall(db =>
            {
                List<UsageInfo> returnVal = new (0);
                var usages =
                    db.Usage.Where(x => x.EndTime < endedAfter && x.ReportPathType != (int) UsageReportPathType.OnlineCall && x.ReportPathType != (int) UsageReportPathType.BorrowWithCheckOutFile)
                        .ToList();
                foreach (Usage usage in usages)
                {
                    var usageInfo = ConvertUsageToUsageInfo(usage);
                    if (usageInfo != null)
                    {
                        returnVal.Add(usageInfo);
                    }
                }
                return returnVal;
            });
            return results != null ? AddUserNameToUsageInfo(results) : new List<UsageInfo>(0);
        }

        /// <summary>
        /// Lists every product row. The user name is looked up by IMS id inside the lambda, a
        /// nested MakeDbCall that works because dbLock is reentrant, and the stored IMS id bytes
        /// are turned back into a Guid with new Guid(bytes).
        /// </summary>
        public List<ProductInfo> GetProducts()
        {
            TraceLogger.Trace("{0} called.", MethodBase.GetCurrentMethod().Name);
            var results = MakeDbCall(db =>
            {
                var dbset = db.Product;
                TraceLogger.Debug($@"GetProducts - {dbset.Count()} products in the database");

                List<ProductInfo> returnVal = new(0);
                var products = dbset.ToList() ;
                foreach (var product in products)
                {
                    returnVal.Add(new ProductInfo
                    {
                        Id = product.Id,
                        FeatureString = product.FeatureString,
                        Version = new Cloud.ThickClient.Version(product.Version),
                        LastUsageRecordingTime = product.LastUsageRecordingTime,
                         LastLicenseStatus = product.LastLicenseStatus,
                        UserName = GetUserNameFromImsId(new Guid(product.ImsId)),
                        ImsId = new Guid(product.ImsId)
                    });
                }
                return returnVal;
            });

            return results ?? new List<ProductInfo>(0);
        }

        /// <summary>
        /// Removes the usage rows that match both the id and the product id, plus every client
        /// attribute of that usage id whatever the product, in one save.
        /// </summary>
        public void DeleteUsage(Guid usageId, int productId)
        {
            var usageIdAsBytes = usageId.ToByteArray();
            MakeDbCall(db =>
            {
                var usages = db.Usage.Where(u => u.UsageId.Equals(usageIdAsBytes) && u.ProductId.Equals(productId));
                var clientAttributes = db.ClientAttribute.Where(a => a.UsageId.Equals(usageIdAsBytes));

                if (clientAttributes != null)
                {
                    clientAttributes.ForEach(ca => db.ClientAttribute.Remove(ca));
                }
                if (usages != null)
                {
                    usages.ForEach(u => db.Usage.Remove(u));
                }
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// True only when a usage with this id and product was found and saved; false covers an
        /// unknown usage and also failure after MakeDbCall's retries.
        /// </summary>
        public bool SetUsageReportPathType(Guid usageId, int productId, int reportPathType)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usageToUpdate = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usageToUpdate != null)
                {
                    usageToUpdate.ReportPathType = reportPathType;
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Stores the flag as 1 or 0, which ConvertUsageToUsageInfo reads back as
        /// MarkedForDeletion; the row itself remains until a delete removes it.
        /// </summary>
        public bool SetUsageDeletionFlag(Guid usageId, int productId, bool markForDelete)
        {
            return MakeDbCall(db =>
            {
                var usageIsAsBytes = usageId.ToByteArray();
                Usage usageToUpdate = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIsAsBytes) && s.ProductId.Equals(productId));
                if (usageToUpdate != null)
                {
                    usageToUpdate.MarkedForDeletion = (markForDelete ? 1 : 0);
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Starts the offline grace period now; a null feature string becomes empty here and is
        /// treated the same way again by the overload's lookup.
        /// </summary>
        public int SetOfflinePeriodStartTime(int productId, string featureString, string version, Guid imsId)
        {
            return SetOfflinePeriodStartTime(productId, featureString ?? string.Empty, version, DateTime.UtcNow, imsId);
        }

        /// <summary>
        /// Returns 0 when the matching product version row was updated and -1 when no such row
        /// exists, so a grace period is only recorded for products already added. A failed
        /// MakeDbCall also yields 0, the default int.
        /// </summary>
        public int SetOfflinePeriodStartTime(int productId, string featureString, string version, DateTime offlinePeriodStartTime, Guid imsId)
        {
            //sanity check
            offlinePeriodStartTime = SanitizeDateTime(offlinePeriodStartTime);

            return MakeDbCall(db =>
            {
                var versionId = version.ConvertToVersion().VersionID;
                var imsIdAsByteArray = imsId.ToByteArray();
                Product dbProduct = db.Product.FirstOrDefault(s => s.Id.Equals(productId) && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.VersionId == versionId && s.ImsId == imsIdAsByteArray);
                if (dbProduct != null)
                {
                    dbProduct.OfflineGracePeriodStartTime = offlinePeriodStartTime;
                    db.SaveChanges();
                    return 0;
                }
                return -1;
            });
        }

        /// <summary>
        /// MinValue when the product row is missing or its start time is null;
        /// HasOfflineGracePeriodStarted reads MinValue as not started.
        /// </summary>
        public DateTime GetOfflineGracePeriodStartTime(int productId, string featureString, string version, Guid imsId)
        {
            return MakeDbCall<DateTime>(db =>
            {
                var versionId = version.ConvertToVersion().VersionID;
                var imsIdAsByteArray = imsId.ToByteArray();
                var dbProduct = db.Product.FirstOrDefault(s => s.Id.Equals(productId) && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.VersionId == versionId && s.ImsId == imsIdAsByteArray);
                return dbProduct?.OfflineGracePeriodStartTime ?? DateTime.MinValue;
            });
        }

        /// <summary>
        /// Sets LastLicenseStatus on the exact product version row; false when that row does not
        /// exist.
        /// </summary>
        public bool SetProductStatus(int productId, string featureString, string version, int licenseStatus, Guid imsId)
        {
            return MakeDbCall(db =>
            {
                var versionId = version.ConvertToVersion().VersionID;
                var imsIdAsByteArray = imsId.ToByteArray();
                Product dbProduct = db.Product.FirstOrDefault(s => s.Id.Equals(productId) && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.VersionId == versionId && s.ImsId == imsIdAsByteArray);
                if (dbProduct != null)
                {
                    dbProduct.LastLicenseStatus = licenseStatus;
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Products stored with the empty Guid's bytes as IMS id are reassigned to the given IMS
        /// id. Every field is copied by name below, so a column added to Product must be added to
        /// that list as well. All the swaps are written in one save.
        /// </summary>
        public void UpdateProductImsIds(Guid imsId)
        {
            MakeDbCall(db =>
            {
                //the entity framework does not support updating primary key values at this time.

                var guidAsBytes = Guid.Empty.ToByteArray();
                var newImsIdAsByteArray = imsId.ToByteArray();

                var productsNeedingUpdate = db.Product.Where(s => guidAsBytes.Equals(s.ImsId)).ToList();
                foreach (Product product in productsNeedingUpdate)
                {
                    //delete old and insert new because EF update will not adjust the primary key
                    var p = new Product
                    {
                        FeatureString = product.FeatureString,
                        Id = product.Id,
                        ImsId = newImsIdAsByteArray,
                        LastLicenseStatus = product.LastLicenseStatus,
                        LastUsageRecordingTime = product.LastUsageRecordingTime,
                        LastUsageSentTime = product.LastUsageSentTime,
                        OfflineGracePeriodStartTime = product.OfflineGracePeriodStartTime,
                        Version = product.Version,
                        VersionId = product.VersionId
                    };
                    db.Product.Add(p);
                    db.Product.Remove(product);
                }
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Machine SIDs are compared ignoring case, as in RecordUsage.
        /// </summary>
        public bool MachineExists(string machineSID)
        {
            return MakeDbCall(db =>
            {
                Machine dbMachine = db.Machine.FirstOrDefault(s => s.MachineSID.Equals(machineSID, StringComparison.InvariantCultureIgnoreCase));
                return dbMachine != null;
            });
        }

        public bool UsageExists(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                return usage != null;
            });
        }

        /// <summary>
        /// Active means the end time still lies in the future at the moment of the call; an unknown
        /// id gives false.
        /// </summary>
        public bool IsActiveUsage(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                var timeNow = DateTime.UtcNow;

                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                if (usage != null && timeNow < usage.EndTime)
                {
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// The query takes the first usage of this product and feature string, ignoring case, that
        /// ends after now and joins at least one Product row with the same id. The result is that
        /// usage's id, or null when none qualifies.
        /// </summary>
        public Guid? GetRunningUsageId(int productId, string version, string featureString,
                    IEnumerable<KeyValuePair<string, Tuple<string, string>>> clientAttributes, string userName, string userSID, Guid imsId, string machineName, string machineSID, int processId,
                    Guid projectId, int productType, string entitlementProjectId = "00000000-0000-0000-0000-000000000000", string accessKeyName = "")
        {
            var result = MakeDbCall(db =>
            {
                var guidAsByteArray = Guid.Empty.ToByteArray();
                var imsIdAsByteArray = imsId.ToByteArray();
                var projectIdAsByteArray = projectId.ToByteArray();
                var versionId = version.ConvertToVersion().VersionID;

                var usage =
                        (from u in db.Usage   
                     join p in db.Product on u.ProductId equals p.Id
                     where u.EndTime > DateTime.UtcNow 
                        && u.ProductId == productId  
                        && u.FeatureString.Equals(featureString, StringComparison.OrdinalIgnoreCase) 
                     select u).FirstOrDefault();

                // The leading false in the test below only lets each condition begin with ||; the
                // usage is accepted when any single line holds, and its id bytes are returned as a
                // Guid.
                if (null != usage)
                {
                    // check other conditions
                    // special case: NULL == Guid.Empty
                    if (false
                            || (usage.ProjectId.Equals(projectIdAsByteArray) || (projectIdAsByteArray.Equals(guidAsByteArray) && usage.ProjectId.Equals(DBNull.Value)))
                            || (usage.ImsId.Equals(imsIdAsByteArray)
                            || (usage.ProductType != 5 && usage.ProductType != 11))
                            || usage.ProductId.Equals(productId)
                            || (!string.IsNullOrEmpty(entitlementProjectId) && usage.EntitlementProjectId.Equals(entitlementProjectId))
                            || (null != accessKeyName && usage.UseNamedAccessKey.Equals(accessKeyName)))
                    {
                        return usage.UsageId.ConvertToGuid();
                    }
                }
                return Guid.Empty;
            });

            // Guid.Empty from the lambda, including MakeDbCall's default after failed retries, is
            // turned into null.
            if (!result.Equals(Guid.Empty))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// -1 when no usage matches both the id and the product.
        /// </summary>
        public int GetUsageProductType(int productId, Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();

                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    return usage.ProductType;
                }
                return -1;
            });
        }

        /// <summary>
        /// Null for an unknown SID; the match ignores case.
        /// </summary>
        public string GetMachineNameFromSID(string machineSID)
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            return MakeDbCall(db =>
            {
                var machine =
                    db.Machine.FirstOrDefault(s =>
                        s.MachineSID.Equals(machineSID, StringComparison.InvariantCultureIgnoreCase));
                return machine?.MachineName;
            });
        }

        public string GetUserNameFromSID(string userSID)
        {
            return MakeDbCall(db =>
            {
                var user = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                return user?.UserName;
            });
        }

        /// <summary>
        /// IMS ids are compared as raw Guid bytes; null when no user has the id.
        /// </summary>
        public string GetUserNameFromImsId(Guid imsId)
        {
            return MakeDbCall(db =>
            {
                var imsIdAsByteArray = imsId.ToByteArray();
                var user = db.User.FirstOrDefault(s => s.ImsId == imsIdAsByteArray);
                return user?.UserName;
            });
        }

        /// <summary>
        /// Null for an unknown usage; a stored project id is rebuilt from its bytes.
        /// </summary>
        public Guid? GetUsageProjectId(Guid usageId)
        {
            Guid? usageProjectId = default(Guid?);
            var dbUsage = GetUsage(usageId);
            if (dbUsage != null)
            {
                usageProjectId = new Guid(dbUsage.ProjectId);
            }
            return usageProjectId;
        }

        /// <summary>
        /// Same result as GetProductFromUsage, but built from an entity loaded through GetUsage.
        /// </summary>
        public ProductInfo GetUsageProduct(Guid usageId)
        {
            ProductInfo productInfo = null;
            Usage dbUsage = GetUsage(usageId);
            if (dbUsage != null)
            {
                productInfo = new ProductInfo { FeatureString = dbUsage.FeatureString, Id = dbUsage.ProductId, Version = new Cloud.ThickClient.Version(dbUsage.ProductVersion) };
            }
            return productInfo;
        }

        /// <summary>
        /// Sets the end one second in the past, so checks of the form EndTime &gt; now, such as
        /// IsActiveUsage and the active-usage queries, already treat the usage as ended.
        /// </summary>
        public bool EndUsageNow(Guid usageId)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray));
                if (usage != null)
                {
                    usage.EndTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(1));
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// ToUniversalTime treats a value of Unspecified kind as local time, so the value should be
        /// passed as UTC or Local.
        /// </summary>
        public bool SetUsageEndTime(int productId, Guid usageId, DateTime endTime)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    usage.EndTime = endTime.ToUniversalTime();
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// The start time is converted with the same ToUniversalTime rule as SetUsageEndTime.
        /// </summary>
        public bool SetUsageStartTime(int productId, Guid usageId, DateTime startTime)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    usage.StartTime = startTime.ToUniversalTime();
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Measures from now, not from the stored end: a five-minute span keeps the usage running
        /// until five minutes after the call, and a negative span ends it in the past.
        /// </summary>
        public bool SetUsageEndTime(int productId, Guid usageId, TimeSpan timeToAdd)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    usage.EndTime = DateTime.UtcNow.Add(timeToAdd);
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Replaces the machine SID on the usage only; no Machine row is added for a new SID.
        /// </summary>
        public bool SetUsageMachineSID(int productId, Guid usageId, string machineSID)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    usage.MachineSID = machineSID;
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        public bool SetUsageType(int productId, Guid usageId, string usageType)
        {
            return MakeDbCall(db =>
            {
                var usageIdAsByteArray = usageId.ToByteArray();
                Usage usage = db.Usage.FirstOrDefault(s => s.UsageId.Equals(usageIdAsByteArray) && s.ProductId.Equals(productId));
                if (usage != null)
                {
                    usage.UsageType = usageType;
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Upserts the user by SID, ignoring case, and overwrites name and IMS id, even with an
        /// empty IMS id, whereas RecordUsage keeps a stored IMS id when given an empty one.
        /// </summary>
        public void UpdateImsId(string userSID, Guid imsId, string userName)
        {
            MakeDbCall(db =>
            {
                User dbUser = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                if (dbUser == null)
                {
                    dbUser = new User();
                    db.User.Add(dbUser);
                }
                dbUser.UserName = userName;
                dbUser.UserSID = userSID;
                dbUser.ImsId = imsId.ToByteArray();
                db.SaveChanges();
                return 0;
            });
        }

        // CacheSecurityToken ONLY happens if we have a valid Security Token.  
        // No security token - we don't store the user's name or imsid. 
        public void CacheSecurityToken(string userSID, string tokenAsXml, Guid imsId, string userName)
        {
            // The first user holding a token is cleared, then this user's row, found or created by
            // SID, receives the token together with its name and IMS id; both changes go in one
            // save.
            MakeDbCall(db =>
            {
                // Security Token Expired, remove it
                User dbUser = db.User.FirstOrDefault(s => s.SecurityToken != null);
                if (dbUser != null)
                {
                    dbUser.SecurityToken = null;
                }
                // Check if user's SID exist
                dbUser = db.User.FirstOrDefault(s => s.UserSID.Equals(userSID, StringComparison.InvariantCultureIgnoreCase));
                if (dbUser == null)
                {
                    dbUser = new User();
                    db.User.Add(dbUser);
                }
                dbUser.UserName = userName;
                dbUser.UserSID = userSID;
                dbUser.ImsId = imsId.ToByteArray();
                dbUser.SecurityToken = tokenAsXml;
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Returns the token of the first user that has one, without regard to which SID is asking.
        /// </summary>
        public String GetCachedSecurityToken()
        {
            return MakeDbCall(db =>
            {
                User dbUser = db.User.FirstOrDefault(s => s.SecurityToken != null);
                return dbUser?.SecurityToken;
            });
        }

        /// <summary>
        /// Clears the first stored token found; when no user holds one, nothing is written.
        /// </summary>
        public void ClearCachedSecurityToken()
        {
             MakeDbCall(db =>
            {
                User dbUser = db.User.FirstOrDefault(s => s.SecurityToken != null);
                if (dbUser != null)
                {
                    dbUser.SecurityToken = null;
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Collects the policy ids mapped to this user plus those mapped to the empty IMS id, which
        /// every user's lookup includes. byte[] compares by reference, so SequenceEqual drops
        /// repeats; several products mapped to one policy yield its id once.
        /// </summary>
        public List<byte[]> GetPolicyIdsForUser(Guid imsId)
        {
            var imsIdAsByteArray = imsId.ToByteArray();
            var EmptyImsId = Guid.Empty.ToByteArray();

            return MakeDbCall(db =>
            {
                var policyIds = new List<byte[]>();
                foreach (UserPolicies userPolicy in db.UserPolicies.Where(s => s.ImsId == imsIdAsByteArray || s.ImsId == EmptyImsId))
                {
                    if (!policyIds.Any(p => userPolicy.PolicyId.SequenceEqual(p)))
                    {
                        policyIds.Add(userPolicy.PolicyId);
                    }
                }
                return policyIds;
            });
        }

        /// <summary>
        /// All distinct policy ids in the mapping table; a policy with no mapping row is not
        /// listed.
        /// </summary>
        public List<byte[]> GetAllPolicyIds()
        {
            return MakeDbCall(db =>
            {
                var policyIds = new List<byte[]>();
                foreach (UserPolicies userPolicy in db.UserPolicies)
                {
                    if (!policyIds.Any(p => userPolicy.PolicyId.SequenceEqual(p)))
                    {
                        policyIds.Add(userPolicy.PolicyId);
                    }
                }
                return policyIds;
            });
        }

        // Gets a policy for a combination of imsId, productId, and featureString
        public Tuple<byte[], X509Certificate2> GetPolicyFile(Guid imsId, int productId, string featureString)
        {
            // Uses the first mapping row for this user, product and feature string, ignoring case
            // with null read as empty, then loads the policy and its certificate; null when either
            // row is missing. The certificate comes from a nested MakeDbCall through
            // GetPolicyTokenCertificate.
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");
            var imsIdAsByteArray = imsId.ToByteArray();
            return MakeDbCall(db =>
            {
                UserPolicies userPolicy = db.UserPolicies.FirstOrDefault(s => s.ProductId == productId && s.ImsId == imsIdAsByteArray && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase));
                if (userPolicy != null)
                {
                    Policy policy = db.Policy.FirstOrDefault(s => s.PolicyId == userPolicy.PolicyId);
                    if (policy != null)
                    {
                        var x509 = GetPolicyTokenCertificate(policy.PolicyId.ConvertToGuid());
                        return new Tuple<byte[], X509Certificate2>(policy.PolicyFile, x509);
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Collects the ids of policies whose expiration has passed, then deletes each through
        /// DeletePolicyFile, one database call per policy.
        /// </summary>
        public void DeleteAllExpiredPolicies()
        {
            TraceLogger.Info("DeleteExpiredPolicies");
            var now = SanitizeDateTime(DateTime.UtcNow);

            var policies = MakeDbCall(db => db.Policy.Where(p => now > p.ExpirationDate).Select(p => p.PolicyId).ToList());
            var policyTokenIds = policies.Select(id => id.ConvertToGuid());
            DeletePoliciesById(policyTokenIds);
        }

        /// <summary>
        /// Like GetPolicyFile, but any feature string of the product matches, so the first mapping
        /// row found decides the policy.
        /// </summary>
        public Tuple<byte[], X509Certificate2> GetPolicyOfProduct(Guid imsId, int productId)
        {
            var imsIdAsByteArray = imsId.ToByteArray();
            return MakeDbCall(db =>
            {
                UserPolicies userPolicy = db.UserPolicies.FirstOrDefault(s => s.ProductId == productId && s.ImsId == imsIdAsByteArray);
                if (userPolicy != null)
                {
                    Policy policy = db.Policy.FirstOrDefault(s => s.PolicyId == userPolicy.PolicyId);
                    if (policy != null)
                    {
                        var x509 = GetPolicyTokenCertificate(policy.PolicyId.ConvertToGuid());
                        return new Tuple<byte[], X509Certificate2>(policy.PolicyFile, x509);
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// All policies mapped to the user or to the empty IMS id, each with its last update time,
        /// whatever its project or access key.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2, DateTime?>> GetEveryPolicyFile(Guid imsId)
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            var policyIds = GetPolicyIdsForUser(imsId);
            return GetEveryPolicyFilesById(policyIds);
        }

        /// <summary>
        /// Policies whose access key name equals accessKeyName; the default empty name selects
        /// policies stored without a named key, because AddOrUpdatePolicyFile stores a missing name
        /// as an empty string.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2>> GetAllPolicyFiles(Guid imsId, string accessKeyName = "")
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            var policyIds = GetPolicyIdsForUser(imsId);
            return GetPolicyFilesById(policyIds, accessKeyName);
        }

        /// <summary>
        /// Only policies that carry a named access key, whatever the name.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2>> GetAllNamedKeyPolicyFiles(Guid imsId)
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            var policyIds = GetPolicyIdsForUser(imsId);
            return GetNamedKeyPolicyFiles(policyIds);
        }

        /// <summary>
        /// Policies not tied to a project, i.e. stored with the empty Guid's text as project id,
        /// for the given access key name.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2>> GetAllNonProjectPolicyFiles(Guid imsId, string accessKeyName = "")
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            var policyIds = GetPolicyIdsForUser(imsId);
            return GetNonProjectPolicyFilesById(policyIds, accessKeyName);
        }

        /// <summary>
        /// Project policies: a project id other than the empty Guid's text, for the given access
        /// key name.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2>> GetAllProjectPolicyFiles(Guid imsId, string accessKeyName = "")
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");

            var policyIds = GetPolicyIdsForUser(imsId);
            return GetProjectPolicyFilesById(policyIds, accessKeyName);
        }

        /// <summary>
        /// Each matching policy is returned with a certificate rebuilt from the raw bytes stored by
        /// AddOrUpdatePolicyFile.
        /// </summary>
        private List<Tuple<byte[], X509Certificate2>> GetProjectPolicyFilesById(ICollection<byte[]> policyIds, string accessKeyName = "")
        {
            var result = new List<Tuple<byte[], X509Certificate2>>();
            MakeDbCall(db =>
            {
                foreach (Policy p in db.Policy.Where(s => policyIds.Contains(s.PolicyId) && accessKeyName.Equals(s.UseNamedAccessKey) && s.ProjectId != Guid.Empty.ToString()))
                    result.Add(new Tuple<byte[], X509Certificate2>(p.PolicyFile, new X509Certificate2(p.TokenCertificate)));
                return 0;
            });
            return result;
        }

        /// <summary>
        /// Distinct project ids of the user's own mappings; rows mapped to the empty IMS id are not
        /// included, and non-project policies contribute the empty Guid's text. SequenceEqual on
        /// two strings compares their characters, so it acts as string equality.
        /// </summary>
        public List<string> GetProjectsInUse(Guid imsId)
        {
            var result = new List<string>();
            MakeDbCall(db =>
            {
                var imsIdAsByteArray = imsId.ToByteArray();
                foreach (UserPolicies userPolicy in db.UserPolicies.Where(s => s.ImsId == imsIdAsByteArray))
                {
                    if (!result.Any(p => userPolicy.ProjectId.SequenceEqual(p)))
                    {
                        result.Add(userPolicy.ProjectId);
                    }
                }
                return 0;
            });
            return result;
        }

        /// <summary>
        /// Distinct access key names of the user's mappings; an empty string appears when any
        /// mapping has no named key.
        /// </summary>
        public List<string> GetNamedAccessKeysInUse(Guid imsId)
        {
            var result = new List<string>();
            MakeDbCall(db =>
            {
                var imsIdAsByteArray = imsId.ToByteArray();
                foreach (UserPolicies userPolicy in db.UserPolicies.Where(s => s.ImsId == imsIdAsByteArray))
                {
                    if (!result.Any(p => userPolicy.UseNamedAccessKey.SequenceEqual(p)))
                    {
                        result.Add(userPolicy.UseNamedAccessKey);
                    }
                }
                return 0;
            });
            return result;
        }

        /// <summary>
        /// Selects policies with any non-empty access key name among the given ids.
        /// </summary>
        private List<Tuple<byte[], X509Certificate2>> GetNamedKeyPolicyFiles(ICollection<byte[]> policyIds)
        {
            var result = new List<Tuple<byte[], X509Certificate2>>();
            MakeDbCall(db =>
            {
                foreach (var p in db.Policy.Where(s => policyIds.Contains(s.PolicyId) && !String.IsNullOrEmpty(s.UseNamedAccessKey)))
                    result.Add(new Tuple<byte[], X509Certificate2>(p.PolicyFile, new X509Certificate2(p.TokenCertificate)));
                return 0;
            });
            return result;
        }

        private List<Tuple<byte[], X509Certificate2>> GetNonProjectPolicyFilesById(ICollection<byte[]> policyIds, string accessKeyName = "")
        {
            var result = new List<Tuple<byte[], X509Certificate2>>();
            MakeDbCall(db =>
            {
                foreach (var p in db.Policy.Where(s => policyIds.Contains(s.PolicyId) && accessKeyName.Equals(s.UseNamedAccessKey) && s.ProjectId == Guid.Empty.ToString()))
                    result.Add(new Tuple<byte[], X509Certificate2>(p.PolicyFile, new X509Certificate2(p.TokenCertificate)));
                return 0;
            });
            return result;
        }

        /// <summary>
        /// Adds each policy's last update time as a third item, as GetEveryPolicyFile returns it.
        /// </summary>
        private List<Tuple<byte[], X509Certificate2, DateTime?>> GetEveryPolicyFilesById(ICollection<byte[]> policyIds)
        {
            var result = new List<Tuple<byte[], X509Certificate2, DateTime?>>();
            MakeDbCall(db =>
            {
                foreach (var p in db.Policy.Where(s => policyIds.Contains(s.PolicyId)))
                    result.Add(new Tuple<byte[], X509Certificate2, DateTime?>(p.PolicyFile, new X509Certificate2(p.TokenCertificate), p.LastUpdateTime));
                return 0;
            });
            return result;
        }

        private List<Tuple<byte[], X509Certificate2>> GetPolicyFilesById(ICollection<byte[]> policyIds, string accessKeyName = "")
        {
            var result = new List<Tuple<byte[], X509Certificate2>>();
            MakeDbCall(db =>
            {
                foreach (Policy policy in db.Policy.Where(s => policyIds.Contains(s.PolicyId) && accessKeyName.Equals(s.UseNamedAccessKey)))
                {
                    result.Add(new Tuple<byte[], X509Certificate2>(policy.PolicyFile, new X509Certificate2(policy.TokenCertificate)));
                }
                return 0;
            });
            return result;
        }

        /// <summary>
        /// Null when no policy has this id; otherwise a new certificate object is built from the
        /// stored bytes on each call.
        /// </summary>
        public X509Certificate2 GetPolicyTokenCertificate(Guid policyId)
        {
            var policyIdAsByteArray = policyId.ToByteArray();
            return MakeDbCall(db =>
            {
                Policy dbPolicy = db.Policy.FirstOrDefault(s => s.PolicyId == policyIdAsByteArray);
                if (dbPolicy != null)
                    return new X509Certificate2(dbPolicy.TokenCertificate);
                return null;
            });
        }

        /// <summary>
        /// Every policy in the table with its certificate and update time, not filtered by user.
        /// </summary>
        public List<Tuple<byte[], X509Certificate2, DateTime?>> GetAllPolicyFiles()
        {
            return MakeDbCall(db =>
            {
                var policies = db.Policy;
                if (policies != null)
                {
                    List<Tuple<byte[], X509Certificate2, DateTime?>> returnVal = new();
                    foreach (Policy policy in policies)
                    {
                        returnVal.Add(new Tuple<byte[], X509Certificate2, DateTime?>(policy.PolicyFile, new X509Certificate2(policy.TokenCertificate), policy.LastUpdateTime));
                    }
                    return returnVal;
                }
                TraceLogger.Info($"GetAllPolicyFiles - No policy entries found");
                return null;
            });
        }

        /// <summary>
        /// Null when the policy is unknown or has no update time stored.
        /// </summary>
        public DateTime? GetPolicyFileUpdateTime(Guid policyId)
        {
            var policyIdAsByteArray = policyId.ToByteArray();
            return MakeDbCall(db =>
            {
                Policy dbPolicy = db.Policy.FirstOrDefault(s => s.PolicyId == policyIdAsByteArray);
                return dbPolicy?.LastUpdateTime;
            });
        }

        /// <summary>
        /// Stores or refreshes a policy and points the user's mappings at it. An empty or null
        /// access key name is stored as an empty string and a missing project id as the empty
        /// Guid's text. Each (product id, feature string) pair gets one mapping keyed by user,
        /// access key name, project, product and feature string; a mapping that pointed at another
        /// policy is moved to this one and that other policy row is deleted.
        /// </summary>
        public void AddOrUpdatePolicyFile(Guid imsId, Guid policyId, Tuple<int, string>[] productInfo, DateTime utcExpirationDate, byte[] policyTokenFile,
            X509Certificate2 tokenCertificate, Guid? projectId = null, string accessKeyName = "")
        {
            if (String.IsNullOrEmpty(accessKeyName)) accessKeyName = String.Empty;
            // Nothing is written without products or without a token; productInfo itself must not
            // be null, since its Length is read here.
            if (productInfo.Length == 0)
            {
                TraceLogger.Error("AddOrUpdatePolicyFile - No products supplied, not saving anything");
                return;
            }

            if (policyTokenFile == null)
            {
                TraceLogger.Error("AddOrUpdatePolicyFile - policyTokenFile is null, not saving anything");
                return;
            }

            // sanity check
            utcExpirationDate = SanitizeDateTime(utcExpirationDate);
            var imsIdAsByteArray = imsId.ToByteArray();
            var policyIdAsByteArray = policyId.ToByteArray();
            var projectIdAsString = Guid.Empty.ToString();
            if (projectId != null)
                projectIdAsString = projectId.Value.ToString();
            MakeDbCall(db =>
            {
                // insert policy
                Policy dbPolicy = db.Policy.FirstOrDefault(s => s.PolicyId == policyIdAsByteArray);
                // The same policy id updates its row in place: expiration, token, update time,
                // certificate, project and key name are all overwritten.
                if (dbPolicy == null)
                {
                    dbPolicy = new Policy { PolicyId = policyIdAsByteArray };
                    db.Policy.Add(dbPolicy);
                }
                dbPolicy.ExpirationDate = utcExpirationDate;
                dbPolicy.PolicyFile = policyTokenFile;
                dbPolicy.LastUpdateTime = DateTime.UtcNow;
                dbPolicy.TokenCertificate = tokenCertificate?.RawData;
                dbPolicy.ProjectId = projectIdAsString;
                dbPolicy.UseNamedAccessKey = accessKeyName;

                foreach (var prodInfo in productInfo)
                {
                    // insert user policy - note that a policy could already exist, in that case update the policy file
                    var userPolicy = db.UserPolicies.FirstOrDefault(s => s.ImsId == imsIdAsByteArray
                            && s.UseNamedAccessKey.Equals(accessKeyName)
                            && s.ProjectId.Equals(projectIdAsString)
                            && s.ProductId == prodInfo.Item1
                        && s.FeatureString.Equals(prodInfo.Item2 ?? string.Empty, StringComparison.OrdinalIgnoreCase));
                    if (userPolicy == null)
                    {
                        TraceLogger.Info($@"AddOrUpdatePolicyFile - No user policy found with ImsId: {imsId}, ProjectId: {projectIdAsString}, ProductId: {prodInfo.Item1}, FeatureString: {prodInfo.Item2 ?? string.Empty}");
                        userPolicy = new UserPolicies
                        {
                            ProductId = prodInfo.Item1,
                            FeatureString = prodInfo.Item2,
                            ImsId = imsIdAsByteArray,
                            ProjectId = projectIdAsString,
                            UseNamedAccessKey = accessKeyName
                        };
                        db.UserPolicies.Add(userPolicy);
                    }
                    else
                    {
                        if (!userPolicy.PolicyId.SequenceEqual(policyIdAsByteArray))
                        {
                            // The replaced policy is deleted through a nested MakeDbCall with its
                            // own context and save, before this lambda's save; the mapping row
                            // stays and is repointed below. Example: a mapping for product p
                            // pointing at policy A, when policy B arrives for p, ends with A
                            // deleted and the mapping pointing at B.
                            var policyTokenJwt = userPolicy.PolicyId.ConvertToGuid();
                            TraceLogger.Info($"AddOrUpdatePolicyFile - Found a policy file to delete. Id: {policyTokenJwt}");
                            if (dbPolicy.ProjectId == userPolicy.ProjectId)
                                DeletePolicyFileButNotReference(policyTokenJwt);
                        }
                        else
                        {
                            TraceLogger.Info($"AddOrUpdatePolicyFile - Found existing user policy with ImsId: {imsId}, ProductId: {prodInfo.Item1}, FeatureString: {prodInfo.Item2 ?? string.Empty}");
                        }
                    }
                    // Set for new and existing mappings alike.
                    userPolicy.PolicyId = policyIdAsByteArray;
                }
                // One save writes the policy and all of its mappings; the returned row count is
                // only logged.
                var result = db.SaveChanges();
                TraceLogger.Info($"AddOrUpdatePolicyFile - SaveChanges status: {result}");
                return 0;
            });

        }

        /// <summary>
        /// Removes only the Policy row and leaves any UserPolicies rows that reference it; the
        /// caller repoints those.
        /// </summary>
        private void DeletePolicyFileButNotReference(Guid policyId)
        {
            var policyIdAsByteArray = policyId.ToByteArray();
            MakeDbCall(db =>
            {
                Policy dbPolicy = db.Policy.FirstOrDefault(s => s.PolicyId == policyIdAsByteArray);
                if (dbPolicy != null)
                {
                    db.Policy.Remove(dbPolicy);
                }
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Deletes the policies mapped to the user and also those mapped to the empty IMS id,
        /// because GetPolicyIdsForUser returns both.
        /// </summary>
        public void DeleteAllPolicyFilesForUser(Guid imsId)
        {
            var policyIds = GetPolicyIdsForUser(imsId).Select(id => id.ConvertToGuid());
            DeletePoliciesById(policyIds);
        }

        /// <summary>
        /// Reaches every policy that has a mapping; a policy row without any mapping is not deleted
        /// here.
        /// </summary>
        public void DeleteAllPolicyFiles()
        {
            var policyIds = GetAllPolicyIds().Select(id => id.ConvertToGuid());
            DeletePoliciesById(policyIds);
        }

        /// <summary>
        /// Null does nothing; each id is deleted in its own database call, so deletions already
        /// made stay in place if a later one fails.
        /// </summary>
        public void DeletePoliciesById(IEnumerable<Guid> policyIds)
        {
            if (policyIds == null)
                return;

            policyIds.ForEach(DeletePolicyFile);
        }

        /// <summary>
        /// Removes the policy row and one mapping row that references it, the first one found; an
        /// unknown id changes nothing.
        /// </summary>
        public void DeletePolicyFile(Guid policyId)
        {
            var policyIdAsByteArray = policyId.ToByteArray();

            MakeDbCall(db =>
            {
                Policy dbPolicy = db.Policy.FirstOrDefault(s => s.PolicyId == policyIdAsByteArray);
                if (dbPolicy != null)
                {
                    db.Policy.Remove(dbPolicy);
                    UserPolicies dbUserPolicies = db.UserPolicies.FirstOrDefault(u => u.PolicyId == policyIdAsByteArray);
                    if (dbUserPolicies != null)
                    {
                        db.UserPolicies.Remove(dbUserPolicies);
                    }
                }
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// A row matches on product, feature string ignoring case, and the exact checkout bytes.
        /// User, product, feature string and version are written only when a new row is created,
        /// while expiry, token, update time, certificate and practitioner fields are overwritten on
        /// every call.
        /// </summary>
        public void AddOrUpdateCheckout(Guid imsId, int productId, string featureString, string version, bool cappedPractitioner, Guid practitionerId,
            DateTime utcExpirationDate, byte[] checkoutFile, X509Certificate2 tokenCertificate)
        {
            // sanity check
            utcExpirationDate = SanitizeDateTime(utcExpirationDate);
            //checkoutFile neds to be unique for every checkout, hence
            //fetching checkout record just using checkout file
            MakeDbCall<byte[]>(db =>
            {
                // Find checkout file
                var dbCheckout = db.Checkout.FirstOrDefault(s => s.ProductId == productId && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.CheckoutFile == checkoutFile);
                if (dbCheckout == null)
                {
                    //Creating this variable to insert while creating new checkout in DB and would be used later
                    dbCheckout = new Checkout() { ImsId = imsId.ToByteArray(), ProductId = productId, FeatureString = featureString, Version = version };
                    db.Checkout.Add(dbCheckout);
                    TraceLogger.Info($"New checkout added.");
                }
                // Update the existing record or the new record.
                dbCheckout.ExpirationDate = utcExpirationDate;
                dbCheckout.CheckoutFile = checkoutFile;
                dbCheckout.LastUpdateTime = DateTime.UtcNow;
                dbCheckout.TokenCertificate = tokenCertificate?.RawData;
                dbCheckout.CappedPractitioner = cappedPractitioner;
                dbCheckout.PractitionerId = practitionerId.ToByteArray();
                db.SaveChanges();

                TraceLogger.Info($"Checkout details: ImsId:=[{(new Guid(dbCheckout.ImsId))}] productId=[{dbCheckout.ProductId}] featureString=[{dbCheckout.FeatureString}] version=[{dbCheckout.Version}] utcExpirationDate=[{dbCheckout.ExpirationDate}]");
                // The null result only gives MakeDbCall<byte[]> a value; the method returns
                // nothing.
                return null;
            });
        }

        /// <summary>
        /// Deletes the first checkout of the product and feature string, restricted to the given
        /// token bytes when checkoutFile is not null, and with it every BorrowWithCheckOutFile
        /// usage of that product and feature string. Lowercasing the feature string does not change
        /// the match, which already ignores case.
        /// </summary>
        public void DeleteCheckout(int productId, string featureString, byte[] checkoutFile = null)
        {
            MakeDbCall<byte[]>(db =>
            {
                // Find checkout file
                Checkout existingCheckout = db.Checkout.FirstOrDefault(s => s.ProductId == productId && s.FeatureString.Equals((featureString ?? string.Empty).ToLower(), StringComparison.OrdinalIgnoreCase)
                                                                                    && (checkoutFile == null || checkoutFile == s.CheckoutFile));
                if (existingCheckout != null)
                {
                    TraceLogger.Info($"Checkout deleted: ImsId:=[{(new Guid(existingCheckout.ImsId))}] productId=[{existingCheckout.ProductId}] featureString=[{existingCheckout.FeatureString}] version=[{existingCheckout.Version}] utcExpirationDate=[{existingCheckout.ExpirationDate}]");
                    db.Checkout.Remove(existingCheckout);
                    foreach (var deletedUsages in db.Usage.Where(u=>u.ProductId == existingCheckout.ProductId && u.FeatureString.Equals(existingCheckout.FeatureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && u.ReportPathType == (int)UsageReportPathType.BorrowWithCheckOutFile).ToList())
                    {
                        db.Usage.Remove(deletedUsages);
                    }
                }
                db.SaveChanges();
                return null;
            });
        }

        /// <summary>
        /// Removes checkouts expiring before expiredBy, records each product in the
        /// RecentlyCheckedIn setting and removes the matching BorrowWithCheckOutFile usages.
        /// Exceptions, including SanitizeDateTime's, are logged and not rethrown.
        /// </summary>
        public void DeleteAllCheckoutRecords(DateTime expiredBy)
        {
            try
            {
                expiredBy = SanitizeDateTime(expiredBy);
                MakeDbCall<byte[]>(db =>
                {
                    foreach (Checkout checkout in db.Checkout)
                    {
                        if (checkout.ExpirationDate < expiredBy)
                        {
                            db.Checkout.Remove(checkout);
                            // AddToRecentlyCheckedIn saves its setting at once in a nested call; a
                            // product appears once per expired checkout.
                            AddToRecentlyCheckedIn(checkout.ProductId);
                            foreach (var deletedUsages in db.Usage.Where(u => u.ProductId == checkout.ProductId && u.FeatureString.Equals(checkout.FeatureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && u.ReportPathType == (int)UsageReportPathType.BorrowWithCheckOutFile).ToList())
                            {
                                db.Usage.Remove(deletedUsages);
                            }
                        }
                    }
                    db.SaveChanges();
                    return null;
                });
            }
            catch (Exception ex)
            {
                TraceLogger.Info($"DeleteAllCheckoutRecords - exception {ex.PrintAllExceptions()}");
            }
        }

        /// <summary>
        /// Picks the checkout with the greatest LastUpdateTime; with a tie, whichever row the query
        /// returns first.
        /// </summary>
        public Tuple<byte[], X509Certificate2> GetLastCheckout()
        {
            return MakeDbCall(db =>
            {
                // Find checkout file
                var dbCheckout = db.Checkout.FirstOrDefault(x => x.LastUpdateTime == db.Checkout.Max(i => i.LastUpdateTime));
                if (dbCheckout != null)
                    return new Tuple<byte[], X509Certificate2>(dbCheckout.CheckoutFile, new X509Certificate2(dbCheckout.TokenCertificate));
                return null;
            });
        }

        public byte[][] GetAllCheckoutFiles()
        {
            return MakeDbCall(db =>
            {
                // Find checkout file
                var dbCheckoutFiles = db.Checkout.Select(s => s.CheckoutFile).ToArray();
                return dbCheckoutFiles;
            });
        }

        public byte[][] GetAllCheckoutFilesForProduct(int productId, string featureString)
        {
            return MakeDbCall(db =>
            {
                // Find checkout file
                return db.Checkout.Where(s => s.ProductId == productId && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase)).Select(s => s.CheckoutFile).ToArray();
            });
        }

        /// <summary>
        /// Checkouts without an IMS id are skipped; the practitioner id bytes are turned into a
        /// Guid.
        /// </summary>
        public List<CheckoutRecord> GetAllCheckoutRecords()
        {
            return MakeDbCall(db =>
            {
                List<CheckoutRecord> result = new();
                foreach (Checkout record in db.Checkout.Where(x => x.ImsId != null))
                {
                    result.Add(new CheckoutRecord()
                    {
                        ImsId = new Guid(record.ImsId),
                        ProductId = record.ProductId,
                        FeatureString = record.FeatureString,
                        PolicyJwt = record.CheckoutFile,
                        Cert = record.TokenCertificate,
                        Version = record.Version,
                        ExpirationDate = record.ExpirationDate,
                        LastUpdateTime = record.LastUpdateTime,
                        CappedPractitioner = record.CappedPractitioner,
                        PractitionerId = record.PractitionerId.ConvertToGuid(),
                    });
                }
                return result;
            });
        }

        /// <summary>
        /// Returns all checkout stored for a productId, any featureString that is an empty string must not be added to list. Returns empty list if nothing else fits.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns>Returns all checkout stored for a productId, any featureString that is an empty string must not be added to list. Returns empty list if nothing else fits.</returns>
        public List<string> GetCheckoutFeaturesForSpecificProduct(int productId, string version)
        {
            // Checkouts with an empty feature string or an empty version are left out, and a
            // feature string is listed once per checkout that carries it.
            return MakeDbCall(db =>
            {
                List<string> returnVal = new();
                List<Checkout> checkouts = db.Checkout.Where(s => s.ProductId == productId && !string.IsNullOrEmpty(s.FeatureString) && !string.IsNullOrEmpty(s.Version)).ToList();

                foreach (Checkout temp in checkouts)
                {
                    returnVal.Add(temp.FeatureString);
                }

                return returnVal;
            });
        }

        /// <summary>
        /// Returns feature string for the product checkout. First record if multiple.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public String GetFeatureStringOfCheckout(int productId)
        {
            return MakeDbCall(db =>
            {
                // Find checkout file
                var dbCheckout = db.Checkout.FirstOrDefault(s => s.ProductId == productId);

                if (dbCheckout == null)
                {
                    TraceLogger.Info($"GetFeatureStringOfCheckout - No checkout found for productId = {productId}");
                    return null;
                }

                TraceLogger.Info($"GetFeatureStringOfCheckout - Checkout found productId = {productId}. Returning [{dbCheckout.FeatureString}]");
                return dbCheckout.FeatureString;
            });
        }

        /// <summary>
        /// Finds the products that have been run recently.
        /// </summary>
        /// <param name="timeBackFromNow"></param>
        /// <returns></returns>
        public List<ProductInfo> GetProductsRecentlyRun(TimeSpan timeBackFromNow)
        {
            var results = MakeDbCall(db =>
            {
                List<ProductInfo> returnVal = new(0);
                // timeToCheck = now − timeBackFromNow; e.g. a one-day span keeps products whose
                // last recorded usage is later than 24 hours ago, and products that never recorded
                // a usage are left out.
                var timeToCheck = DateTime.UtcNow.Subtract(timeBackFromNow);
                var products = db.Product.Where(x => x.LastUsageRecordingTime.HasValue && x.LastUsageRecordingTime.Value.CompareTo(timeToCheck) > 0 ).ToList();
                foreach (Product product in products)
                {
                    returnVal.Add(new ProductInfo
                    {
                        Id = product.Id,
                        FeatureString = product.FeatureString,
                        Version = product.Version.ConvertToVersion(),
                        UserName = GetUserNameFromImsId(new Guid(product.ImsId)),
                    });
                }
                return returnVal;
            });

            return results ?? new List<ProductInfo>(0);
        }

        // Gets Checkout/Policy last recorded License Status
        // Out of paranoia, we check versionId and imsIdAsByteArray
        public int GetLastLicenseStatus(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId)
        {
            return MakeDbCall(db =>
            {
                var result = -1;
                // This lookup compares the version text from GetVersionString, not VersionID as
                // the other product queries do; -1 means no row matched.
                var versionString = version.GetVersionString();
                var imsIdAsByteArray = imsId.ToByteArray();

                // Find record
                var dbProduct = db.Product.FirstOrDefault(p => p.Id == productId && p.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && p.Version == versionString && p.ImsId == imsIdAsByteArray);
                if (dbProduct != null)
                {
                    result = dbProduct.LastLicenseStatus;
                }
                return result;
            });
        }

        /// <summary>
        /// Among all versions of the product for this user and feature string, returns the one with
        /// the latest LastUsageRecordingTime; null when none exists.
        /// </summary>
        public ProductInfo GetLastVersionRun(int productId, string featureString, Guid imsId)
        {
            TraceLogger.Info($"{MethodBase.GetCurrentMethod().Name} called.");
            return MakeDbCall(db =>
            {
                ProductInfo result = null;
                var imsIdAsByteArray = imsId.ToByteArray();

                // Find record
                Product dbProduct = db.Product.Distinct().Where(x => x.Id == productId && x.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && x.ImsId == imsIdAsByteArray).OrderByDescending(p => p.LastUsageRecordingTime).FirstOrDefault();
                if (dbProduct != null)
                {
                    result = new ProductInfo() { Id = dbProduct.Id, FeatureString = dbProduct.FeatureString, Version = new Cloud.ThickClient.Version(dbProduct.Version) };
                }
                return result;
            });
        }

        public bool AddProduct(int productId, string featureString, string version, Guid imsId)
        {
            return AddProduct(productId, featureString, version.ConvertToVersion(), imsId);
        }

        /// <summary>
        /// True only when a new row was inserted; an existing product with the same four-part
        /// identity gives false.
        /// </summary>
        public bool AddProduct(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId)
        {
            return MakeDbCall(db =>
            {
                // Find record
                var fs = featureString ?? string.Empty;
                var versionId = version.VersionID;
                var imsIdAsByteArray = imsId.ToByteArray();

                var dbProduct =
                    db.Product.FirstOrDefault(s =>
                        s.Id.Equals(productId) &&
                        s.FeatureString.Equals(fs, StringComparison.OrdinalIgnoreCase) &&
                        s.VersionId == versionId &&
                        s.ImsId == imsIdAsByteArray);
                if (dbProduct == null)
                {
                    dbProduct = new Product { Id = productId, FeatureString = fs, Version = version.GetVersionString(), VersionId = version.VersionID, ImsId = imsIdAsByteArray };
                    db.Product.Add(dbProduct);
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Keeps a set of product ids: adding an id already present returns false and writes
        /// nothing.
        /// </summary>
        public bool AddServerProduct(int productID)
        {
            return MakeDbCall(db =>
            {
                ServerProduct dbServerProduct = db.ServerProduct.FirstOrDefault(x => x.ProductId.Equals(productID));
                if(dbServerProduct == null)
                {
                    dbServerProduct = new ServerProduct {ProductId = productID};
                    db.ServerProduct.Add(dbServerProduct);
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// False when the id was not present.
        /// </summary>
        public bool RemoveServerProduct(int productID)
        {
            return MakeDbCall(db =>
            {
                ServerProduct dbServerProduct = db.ServerProduct.FirstOrDefault(x => x.ProductId.Equals(productID));
                if (dbServerProduct != null)
                {
                    db.ServerProduct.Remove(dbServerProduct);
                    db.SaveChanges();
                    return true;
                }
                return false;
            });
        }

        public int ServerProductCount()
        {
            return MakeDbCall(db =>
            {
                return db.ServerProduct.Count();

            });
        }

        /// <summary>
        /// Deletes the four unnamed access-key settings; named keys and HasNamedAccessKey are
        /// untouched. VerifyDatabase runs first, which also closes the shared connection so the
        /// next call reopens it.
        /// </summary>
        public void RemoveAccessKey()
        {
            VerifyDatabase();
            DeleteSetting(SettingKeyAccessKey);

            DeleteSetting(SettingKeyAccessKeyDateAcquired);
            DeleteSetting(SettingKeyAccessKeyDateExpired);
            DeleteSetting(SettingKeyAccessKeyUser);
        }

        /// <summary>
        /// The HasNamedAccessKey flag is cleared only when at least one named key row was removed.
        /// </summary>
        public List<string> RemoveNamedAccessKeys()
        {
            var namedKeys = DeleteAllNamedKeys();
            if (namedKeys.Count() > 0)
            {
                DeleteSetting( HasNamedAccessKey );
            }
            return namedKeys;
        }

        /// <summary>
        /// Deletes the four settings of one named key; HasNamedAccessKey stays set even when this
        /// was the last named key.
        /// </summary>
        public void RemoveNamedAccessKey(string accessKeyName) {
            VerifyDatabase();
            DeleteSetting(SettingKeyAccessKey+":"+accessKeyName);

            DeleteSetting(SettingKeyAccessKeyDateAcquired + ":" + accessKeyName);
            DeleteSetting(SettingKeyAccessKeyDateExpired + ":" + accessKeyName);
            DeleteSetting(SettingKeyAccessKeyUser + ":" + accessKeyName);
        }

        /// <summary>
        /// Dates are normalised to UTC and stored as round-trip 'O' text, which the getters parse
        /// back.
        /// </summary>
        public void SetAccessKey(string accessKey, DateTime dateAcquired, DateTime dateExpired, Guid imsId)
        {
            VerifyDatabase();
            SaveSetting(SettingKeyAccessKey, accessKey);
            SaveSetting(SettingKeyAccessKeyDateAcquired, SanitizeDateTime(dateAcquired).ToString("O"));
            SaveSetting(SettingKeyAccessKeyDateExpired, SanitizeDateTime(dateExpired).ToString("O"));
            SaveSetting(SettingKeyAccessKeyUser, imsId.ToString());
        }        

        /// <summary>
        /// Besides the named entries, sets HasNamedAccessKey to Yes and overwrites the unnamed
        /// AccessKeyUser with the same IMS id, so GetAccessKeyUser reports the user of the named
        /// key set most recently.
        /// </summary>
        public void SetNamedAccessKey(string accessKeyName, string accessKey, DateTime dateAcquired, DateTime dateExpired, Guid imsId)
        {
            TraceLogger.Trace("SetNamedAccessKey begin");
            VerifyDatabase();
            SaveSetting(SettingKeyAccessKey+":"+accessKeyName, accessKey);
            SaveSetting(SettingKeyAccessKeyDateAcquired + ":" + accessKeyName, SanitizeDateTime(dateAcquired).ToString("O"));
            SaveSetting(SettingKeyAccessKeyDateExpired + ":" + accessKeyName, SanitizeDateTime(dateExpired).ToString("O"));
            SaveSetting(SettingKeyAccessKeyUser + ":" + accessKeyName, imsId.ToString());
            SaveSetting(HasNamedAccessKey, "Yes");

            SaveSetting(SettingKeyAccessKeyUser, imsId.ToString());
            TraceLogger.Trace("SetNamedAccessKey end");
        }

        /// <summary>
        /// Changes only the unnamed key's expiry; the expiry entries of named keys are not touched.
        /// </summary>
        public void UpdateAccessKeyExpireDate(DateTime newExpireDate)
        {
            SaveSetting(SettingKeyAccessKeyDateExpired, SanitizeDateTime(newExpireDate).ToString("O"));
        }

        /// <summary>
        /// Logs only whether a key is set, never the key itself.
        /// </summary>
        public string GetAccessKey()
        {
            TraceLogger.Trace("GetAccessKey called");
            var key = QuerySetting(SettingKeyAccessKey, null);
            TraceLogger.Info("AccessKey is [" + (key == null ? "not set" : "set") + "]");
            return key;
        }

        /// <summary>
        /// The comparison is exact: only the text Yes, as written by SetNamedAccessKey, counts.
        /// </summary>
        public bool NamedAccessKeyExists()
        {
            TraceLogger.Trace("HasNamedAccessKey called");
            var key = QuerySetting(HasNamedAccessKey, string.Empty);
            TraceLogger.Info("HasNamedAccessKey : [" + key + "]");
            return key.Equals("Yes");
        }

        public string GetNamedAccessKey(string accessKeyName)
        {
            TraceLogger.Trace("GetNamedAccessKey called");
            var key = QuerySetting(SettingKeyAccessKey+":"+accessKeyName, null);
            TraceLogger.Info("AccessKey for name:" + accessKeyName + " is [" + (key == null ? "not set" : "set") + "]");
            return key;
        }

        /// <summary>
        /// No stored value gives MaxValue. TryParse of the 'O' text with its Z suffix yields a
        /// Local time, which SanitizeDateTime converts back to UTC; unparsable text leaves
        /// MinValue, which passes SanitizeDateTime unchanged.
        /// </summary>
        public DateTime GetAccessKeyDateAcquired()
        {
            try
            {
                DateTime dateAcquired;
                var dateAcquiredStr = QuerySetting(SettingKeyAccessKeyDateAcquired, null);
                if (dateAcquiredStr == null)
                    return DateTime.MaxValue;
                DateTime.TryParse(dateAcquiredStr, out dateAcquired);
                return SanitizeDateTime(dateAcquired);
            }
            catch (Exception e)
            {
                Utils.LogError(TraceLogger, "Retrieve AccessKeyDateExpired failed!", e);
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Mirrors GetAccessKeyDateAcquired, but a missing value gives MinValue, the earliest
        /// possible time, instead of MaxValue.
        /// </summary>
        public DateTime GetAccessKeyDateExpired()
        {
            try
            {
                DateTime dateExpired;
                var dateExpiredStr = QuerySetting(SettingKeyAccessKeyDateExpired, null);
                if (dateExpiredStr == null)
                    return DateTime.MinValue;
                DateTime.TryParse(dateExpiredStr, out dateExpired);
                return SanitizeDateTime(dateExpired);
            }
            catch (Exception e)
            {
                Utils.LogError(TraceLogger, "Retrieve AccessKeyDateExpired failed!", e);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Null when nothing is stored; text that is not a Guid gives Guid.Empty, since TryParse
        /// sets its output to the default on failure.
        /// </summary>
        public Guid? GetAccessKeyUser()
        {
            Guid user;
            var userValue = QuerySetting(SettingKeyAccessKeyUser, null);
            if (userValue == null)
                return default(Guid?);
            Guid.TryParse(userValue, out user);
            return user;
        }

        /// <summary>
        /// An empty name reads the unnamed entry; a missing or unparsable value gives Guid.Empty.
        /// </summary>
        public Guid GetNamedAccessKeyUser(string accessKeyName)
        {
            Guid user;
            string userValue;
            
            if (accessKeyName == "")
                userValue = QuerySetting(SettingKeyAccessKeyUser, null);
            else
                userValue = QuerySetting(SettingKeyAccessKeyUser+":"+accessKeyName, null);
            if (userValue == null)
                return Guid.Empty;
            Guid.TryParse(userValue, out user);
            return user;
        }

        /// <summary>
        /// The setting holds product ids joined by commas, and parts that are not integers are
        /// dropped, so a missing setting gives an empty list. Example: "12,x,34" gives [12, 34].
        /// </summary>
        public List<int> GetRecentlyCheckedIn()
        {
            return QuerySetting(RecentlyCheckedInKey, string.Empty).Split(',').ToList().Select(s =>
            {
                int result;
                return int.TryParse(s, out result) ? result : (int?) null;
            }).Where(n => n.HasValue).Select(n => n.Value).ToList();
        }

        private void SetRecentlyCheckedIn(string recentlyCheckedInVal)
        {
            SaveSetting(RecentlyCheckedInKey, recentlyCheckedInVal);
        }

        /// <summary>
        /// Appends without a duplicate check, so adding 12 twice stores "12,12";
        /// RemoveFromRecentlyCheckedIn removes every copy.
        /// </summary>
        public void AddToRecentlyCheckedIn(int productId)
        {
            List<int> newRecentlyCheckedIn = GetRecentlyCheckedIn();
            newRecentlyCheckedIn.Add(productId);
            SetRecentlyCheckedIn(string.Join(",", newRecentlyCheckedIn.Select(x => x.ToString()).ToArray()));
        }

        public void RemoveFromRecentlyCheckedIn(int productId)
        {
            List<int> newrecentlyCheckedIn = GetRecentlyCheckedIn();
            newrecentlyCheckedIn.RemoveAll(listProd => listProd == productId);
            SetRecentlyCheckedIn(string.Join(",", newrecentlyCheckedIn.Select(x => x.ToString()).ToArray()));
        }

        /// <summary>
        /// Distinct product ids of all stored usages followed by the recently checked-in list, so
        /// an id can appear in both parts. When the usage query fails after its retries, only the
        /// checked-in list is returned.
        /// </summary>
        public List<int> GetRecentlyUsed()
        {
            var productIds = MakeDbCall(db =>
            {
                var distinctProds = db.Usage.Select(usage => usage.ProductId).Distinct().ToList();
                return distinctProds;
            });
            return productIds == null ? GetRecentlyCheckedIn() : productIds.Concat(GetRecentlyCheckedIn()).ToList();
        }

        /// <summary>
        /// Only the checked-in list is cleared; stored usages still feed GetRecentlyUsed.
        /// </summary>
        public void ClearRecentlyUsedCheckouts()
        {
            DeleteSetting(RecentlyCheckedInKey);
        }

        // Entitlements that are 'hidden' from view in the UI
        public List<(Guid imsId, int productId, string featureString)> GetHiddenEntitlements()
        {
            // Performance Note: the splitting, filtering, and parsing will be over the whole list each time
            return QuerySetting(HiddenEntitlements, string.Empty).Split(',').Select(x => x.Split('·')).Where(x => x.Count() == 3).Where(x =>
            {
                // Entries are separated by ',' and fields by '·' in the order IMS id, product id,
                // feature string. An entry is kept only with exactly three fields, an integer
                // product id and a parsable Guid; other entries are dropped without notice.
                // Example: "<guid>·1000·pro" reads as (guid, 1000, "pro"), while "1000·pro" is
                // ignored.
                int result;
                Guid result2;
                return int.TryParse(x[1], out result) && Guid.TryParse(x[0], out result2);
            }).Select(x => (Guid.Parse(x[0]), int.Parse(x[1]), x[2])).ToList();
        }

        private void SetHiddenEntitlements(string hiddenEntitlementsVal)
        {
            SaveSetting(HiddenEntitlements, hiddenEntitlementsVal);
        }

        /// <summary>
        /// Writes the list back in the format GetHiddenEntitlements reads; a feature string must
        /// not contain ',' or '·' to be read back as the same entry, and a null feature string is
        /// written as empty text.
        /// </summary>
        private void SetHiddenEntitlements(List<(Guid imsId, int productId, string featureString)> hiddenEntitlementsList)
        {
            SetHiddenEntitlements(string.Join(",", hiddenEntitlementsList.Select(x => string.Join("·", new []{x.imsId.ToString(), x.productId.ToString(), x.featureString}))));
        }

        /// <summary>
        /// Appends without a duplicate check; RemoveFromHiddenEntitlements then removes every copy.
        /// </summary>
        public void AddToHiddenEntitlements(int productId, string featureString, Guid imsId)
        {
            List<(Guid imsId, int productId, string featureString)> hiddenEntitlementsList = GetHiddenEntitlements();

            hiddenEntitlementsList.Add((imsId, productId, featureString));
            
            SetHiddenEntitlements(hiddenEntitlementsList);
        }

        /// <summary>
        /// Feature strings are compared exactly, case included, unlike the database lookups, which
        /// ignore case.
        /// </summary>
        public void RemoveFromHiddenEntitlements(int productId, string featureString, Guid imsId)
        {
            List<(Guid imsId, int productId, string featureString)> hiddenEntitlementsList = GetHiddenEntitlements();

            hiddenEntitlementsList.RemoveAll(x => x.imsId == imsId && x.productId == productId && x.featureString == featureString);

            SetHiddenEntitlements(hiddenEntitlementsList);
        }

        /// <summary>
        /// Drops every hidden entry of that user.
        /// </summary>
        public void RemoveFromHiddenEntitlements(Guid imsId)
        {
            List<(Guid imsId, int productId, string featureString)> hiddenEntitlementsList = GetHiddenEntitlements();

            hiddenEntitlementsList.RemoveAll(x => x.imsId == imsId);

            SetHiddenEntitlements(hiddenEntitlementsList);
        }

        public void ClearHiddenEntitlements()
        {
            DeleteSetting(HiddenEntitlements);
        }

        /// <summary>
        /// The mode and its value are stored as JSON of a value tuple. With no setting, the pair
        /// (mode -1, 0) is returned, and SetDefaultFeatureStringResetSetting treats mode -1 as no
        /// mode set.
        /// </summary>
        public (FlsResetMode mode, int value) GetFeatureLevelSelectorResetMode()
        {
            string settingVal = QuerySetting(FlsResetMode, string.Empty);

            if (settingVal != string.Empty)
            {
                return JsonConvert.DeserializeObject<(FlsResetMode, int)>(settingVal);
            }

            return ((FlsResetMode)(-1), 0);
        }

        /// <summary>
        /// Values below 1 are raised to 1, so 0 and -5 both store 1.
        /// </summary>
        public void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value)
        {
            value = Math.Max(value, 1);

            string jsonStr = JsonConvert.SerializeObject((flsResetMode, value));
            SaveSetting(FlsResetMode, jsonStr);
        }

        /// <summary>
        /// Stored as True or False text; GetFeatureLevelSelectorResetModeLockedStatus reads it back
        /// and treats a missing setting as locked.
        /// </summary>
        public void SetLockFeatureLevelSelectorResetMode(bool lockVal)
        {
            SaveSetting(FlsResetModeLocked, lockVal.ToString());
        }

        public void ClearFeatureLevelSelectorResetMode()
        {
            DeleteSetting(FlsResetMode);
            DeleteSetting(FlsResetModeLocked);
        }

        public bool GetFeatureLevelSelectorResetModeLockedStatus()
        {
            return Convert.ToBoolean(QuerySetting(FlsResetModeLocked, "true"));
        }

        /// <summary>
        /// Reads DefaultFeatureString_&lt;productId&gt;; a missing setting gives an empty string,
        /// and the result is lowercased like the value SetFeatureLevelString stores. Null comes
        /// back only when QuerySetting itself fails or an exception is caught.
        /// </summary>
        public string GetDefaultFeatureString(int productId)
        {
            try
            {
                string key = $"{DefaultFeatureString}_{productId}";
                return QuerySetting(key, "")?.ToLowerInvariant();
            }
            catch (Exception ex)
            {
                TraceLogger.ErrorFormat("GetDefaultFeatureString({0}) - An error occurred parsing product mode with exception: {1}", productId, ex.PrintAllExceptions());
            }
            return null;
        }

        /// <summary>
        /// Stores the lowercased feature string for the product, then records when this choice
        /// resets under the current reset mode. Errors are logged, not thrown.
        /// </summary>
        public void SetFeatureLevelString(int productId, string featureString)
        {
            try
            {
                string key = $"{DefaultFeatureString}_{productId}";
                SaveSetting(key, featureString?.ToLowerInvariant());
                SetDefaultFeatureStringResetSetting(productId);
            }
            catch (Exception ex)
            {
                TraceLogger.ErrorFormat("SetFeatureLevelString('{0}') - An error occurred setting product mode with exception: {1}", productId, ex.PrintAllExceptions());
            }
        }

        public void ClearDefaultFeatureString(int productId)
        {
            try
            {
                string key = $"{DefaultFeatureString}_{productId}";
                DeleteSetting(key);
            }
            catch (Exception ex)
            {
                TraceLogger.ErrorFormat("ClearDefaultFeatureString('{0}') - An error occurred setting product mode with exception: {1}", productId, ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// In Duration mode the reset time is now plus value days, written as 'O' text; other modes
        /// store no time, and with no mode set (-1) nothing is written, so an older reset setting
        /// for the product remains. Example: Duration with value 30 stores (Duration, now + 30
        /// days).
        /// </summary>
        private void SetDefaultFeatureStringResetSetting(int productId)
        {
            string key = $"{DefaultFeatureStringResetSetting}_{productId}";

            (FlsResetMode flsResetMode, int value) = GetFeatureLevelSelectorResetMode();

            object expDateObj = null;

            if (flsResetMode == Bentley.Licensing.Common.FlsResetMode.Duration)
            {
                DateTime expDate = DateTime.UtcNow.AddDays(value);

                expDateObj = expDate.ToString("O");
            }

            if (flsResetMode != (FlsResetMode)(-1))
            {
                string jsonStr = JsonConvert.SerializeObject((flsResetMode, expDateObj));

                SaveSetting(key, jsonStr);
            }
        }

        /// <summary>
        /// Returns (-1, 0) when nothing is stored. For Duration the stored text is parsed into a
        /// DateTime, or null if it does not parse; for any other mode the data is null.
        /// </summary>
        public (FlsResetMode mode, object data) GetDefaultFeatureStringResetSetting(int productId)
        {
            string key = $"{DefaultFeatureStringResetSetting}_{productId}";

            string settingVal = QuerySetting(key, string.Empty);

            if (settingVal == string.Empty)
                return ((FlsResetMode)(-1), 0);


            var (mode, data) = JsonConvert.DeserializeObject<(FlsResetMode, string)>(settingVal);

            object dataObj = null;

            if (mode == Bentley.Licensing.Common.FlsResetMode.Duration)
            {
                if (DateTime.TryParse(data, out DateTime timeVal))
                {
                    dataObj = (object)timeVal;
                }
                else
                {
                    dataObj = null;
                }
            }
            

            return (mode, dataObj);
        }

        /// <summary>
        /// Collects reset settings by key prefix, i.e. keys of the form
        /// DefaultFeatureStringResetSetting_&lt;productId&gt;, keeping only Duration entries whose
        /// time parses, converted to UTC.
        /// </summary>
        private List<(string key, FlsResetMode flsResetMode, object data)> GetAllDefaultFeatureStringResetSettings()
        {
            List<Setting> settings = new List<Setting>();

            List<(string key, FlsResetMode flsResetMode, object data)> result = new List<(string key, FlsResetMode flsResetMode, object data)>();

            MakeDbCall(db =>
            {
                settings = db.Settings.Where(s => s.Key.ToString().StartsWith(DefaultFeatureStringResetSetting)).ToList();
                return 0;
            });

            foreach (Setting settingEntry in settings)
            {
                (FlsResetMode, string) settingValue = JsonConvert.DeserializeObject<(FlsResetMode, string)>(settingEntry.Value);


                if (settingValue.Item1 == Bentley.Licensing.Common.FlsResetMode.Duration && DateTime.TryParse(settingValue.Item2, out DateTime val))
                {
                    DateTime time = val.ToUniversalTime();

                    result.Add((settingEntry.Key, settingValue.Item1, time));
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes expired Duration resets together with the product's default feature string.
        /// Example: an expired key DefaultFeatureStringResetSetting_42 removes itself and
        /// DefaultFeatureString_42. An exception, such as a key whose suffix is not a number, ends
        /// the loop and is logged.
        /// </summary>
        public void DeleteExpiredFlsResetModeDurationSettings()
        {
            try
            {
                TraceLogger.Trace($"Deleting expired FlsResetModes with setting of duration");

                DateTime now = DateTime.UtcNow;

                foreach (var settings in GetAllDefaultFeatureStringResetSettings())
                {
                    if (settings.flsResetMode == Bentley.Licensing.Common.FlsResetMode.Duration && (DateTime)settings.data < now)
                    {
                        //From the key, get the product id
                        int productId = int.Parse(settings.key.Replace(DefaultFeatureStringResetSetting + "_", string.Empty));

                        string validFeatureStringSetting = DefaultFeatureString + "_" + productId.ToString();

                        TraceLogger.Trace($"Deleting FlsResetModes for product {productId}");

                        DeleteSetting(settings.key);

                        DeleteSetting(validFeatureStringSetting);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Error("DeleteExpiredFlsResetModeDurationSettings - An error occurred with exception: " + ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Deletes all default feature strings and their reset settings; the first prefix already
        /// covers the reset-setting keys, because DefaultFeatureStringResetSetting starts with
        /// DefaultFeatureString. Each key is deleted in its own call.
        /// </summary>
        public void DeleteAllDefaultFeatureStrings()
        {
            try
            {
                List<Setting> settings = new List<Setting>();

                MakeDbCall(db =>
                {
                    settings = db.Settings.Where(s => s.Key.ToString().StartsWith(DefaultFeatureString) || s.Key.ToString().StartsWith(DefaultFeatureStringResetSetting)).ToList();
                    return 0;
                });

                foreach (var settingEntry in settings)
                {
                    DeleteSetting(settingEntry.Key);
                }
            }
            catch(Exception ex)
            {
                TraceLogger.Error("DeleteAllDefaultFeatureStrings - An error occurred with exception: " + ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Caches the IMS id text under AccessKeyToImsId_ followed by the key; GetAccessKeyImsId
        /// reads it back.
        /// </summary>
        public void SetAccessKeyImsId(string accessKey, string imsId)
        {
            var key = GetAccessKeyUserIdCacheKey(accessKey);
            TraceLogger.Info($"Setting the imsId for the accessKey to {imsId}");
            SaveSetting(key, imsId);
        }

        public void SetAccessKeyUltimateId(string accessKey, long ultimateId)
        {
            var key = GetAccessKeyUltimateIdCacheKey(accessKey);
            TraceLogger.Info($"Setting the ultimateId for the accessKey to {ultimateId}");
            SaveSetting(key, ultimateId.ToString());
        }

        /// <summary>
        /// Returns false with ultimateId 0 for an empty key, a missing entry or text that is not a
        /// long.
        /// </summary>
        public bool TryGetAccessKeyUltimateId(String accessKey, out long ultimateId)
        {
            ultimateId = 0;
            if (string.IsNullOrEmpty(accessKey)) {
                TraceLogger.Warn($"TryGetAccessKeyUltimateId - can't get ultimateId if no accessKey");
                return false;
            }
            var key = GetAccessKeyUltimateIdCacheKey(accessKey);
            var ultId = QuerySetting(key, null);
            if (ultId == null)
            {
                TraceLogger.Debug($"TryGetAccessKeyUltimateId - ultimateId not set");
                return false;
            }
            long result;
            if (!long.TryParse(ultId, out result))
            {
                TraceLogger.Debug($"TryGetAccessKeyUltimateId - set ultimateId can't be parsed to a long");
                return false;
            }
            ultimateId = result;
            return true;
        }

        /// <summary>
        /// Unlike TryGetAccessKeyUltimateId, this throws for an empty key, a missing entry or text
        /// that is not a Guid.
        /// </summary>
        public Guid GetAccessKeyImsId(string accessKey)
        {
            if (String.IsNullOrEmpty(accessKey))
                throw new Exception("Can't resolve imsId if accessKey is null or empty");

            var key = GetAccessKeyUserIdCacheKey(accessKey);
            var imsId = QuerySetting(key, null);
            Guid result;
            var success = Guid.TryParse(imsId, out result);
            if (imsId == null || !success)
                throw new Exception("Failed to resolve an imsId for the accessKey");
            return result;
        }

        private string GetAccessKeyUserIdCacheKey(string accessKey)
        {
            return "AccessKeyToImsId_" + accessKey;
        }
        private string GetAccessKeyUltimateIdCacheKey(string accessKey)
        {
            return "AKToUltId_" + accessKey;
        }

        /// <summary>
        /// Null when never set or unparsable; the stored UTC text parses as Local, which
        /// SanitizeDateTime turns back into UTC.
        /// </summary>
        public DateTime? GetLastFeatureUpload()
        {
            var dateStr = QuerySetting(SettingKeyLastFeatureUpload, null);
            if (dateStr == null || !DateTime.TryParse(dateStr, out DateTime result))
                return default(DateTime?);

            return SanitizeDateTime(result);
        }

        public void SetFeatureUploadedNow()
        {
            SaveSetting(SettingKeyLastFeatureUpload, DateTime.UtcNow.ToString("O"));
        }

        private void SetAlertingHistoryDeletedNow()
        {
            SaveSetting(SettingKeyAlertingHistoryDeleted, DateTime.UtcNow.ToString("O"));
        }

        public DateTime? GetLastOfflineUsageUpload()
        {
            var dateStr = QuerySetting(SettingKeyLastOfflineUsageUpload, null);
            if (dateStr == null || !DateTime.TryParse(dateStr, out DateTime result))
                return default(DateTime?);

            return SanitizeDateTime(result);
        }

        public void SetOfflineUsageUploadedNow()
        {
            SaveSetting( SettingKeyLastOfflineUsageUpload, DateTime.UtcNow.ToString("O"));
        }
        public void SetCFSCleanUpAttemptTimeNow()
        {
            SaveSetting(SettingLastCFSCleanUpAttempt, DateTime.UtcNow.ToString("O"));
        }

        public DateTime? GetLastCFSCleanUpAttempt()
        {
            var dateStr = QuerySetting(SettingLastCFSCleanUpAttempt, null);
            if (dateStr == null || !DateTime.TryParse(dateStr, out DateTime result))
                return default(DateTime?);

            return SanitizeDateTime(result);
        }

        /// <summary>
        /// When no valid time is stored, now is saved and returned, so the first call starts the
        /// clock instead of returning an empty or old time.
        /// </summary>
        public DateTime GetLastSuccessfulCcUsagePost()
        {
            var dateStr = QuerySetting(SettingKeyLastCcUsagePost, null);
            if (dateStr == null || !DateTime.TryParse(dateStr, out DateTime result))
            {
                result = DateTime.UtcNow;
                SetLastSuccessfulCcUsagePost(result);
            }

            return SanitizeDateTime(result);
        }

        /// <summary>
        /// A null argument means now.
        /// </summary>
        public void SetLastSuccessfulCcUsagePost(DateTime? time = null)
        {
            DateTime date = time ?? DateTime.UtcNow;
            SaveSetting(SettingKeyLastCcUsagePost, date.ToString("O"));
        }

        /// <summary>
        /// Appends one row stamped with the current UTC time; DeleteOldAlertingHistory later drops
        /// rows older than a year.
        /// </summary>
        public void AddAlertingHistory(Guid imsId, string machineName, int productId, string featureString, string version, string qualifier,
            string alertMode, string usageCount, string dialogSelection, string overageStatus, string licensingStatus, string notes)
        {
            MakeDbCall(db =>
            {
                AlertingHistory dbAlertingHistory = new ()
                {
                    ImsId = imsId.ToByteArray(),
                    MachineName = machineName,
                    ProductId = productId,
                    FeatureString = featureString,
                    Version = version,
                    Qualifier = qualifier,
                    AlertMode = alertMode,
                    UsageCount = usageCount,
                    DialogSelection = dialogSelection,
                    OverageStatus = overageStatus,
                    LicenseStatus = licensingStatus,
                    Notes = notes,
                    DateRecorded = DateTime.UtcNow
                };
                db.AlertingHistory.Add(dbAlertingHistory);
                db.SaveChanges();
                return 0;
            });
        }

        /// <summary>
        /// Checks the client fail-safe settings in order: mode, expiration date, then stored hash.
        /// A missing CFSMode or an explicit false fails at once, while text that is not a boolean
        /// continues with mode false. The date must parse and lie in the future, and CFSKey must
        /// equal the hash of the mode text, the exact stored date text and the environment name.
        /// </summary>
        public bool VerifyCFSSettings()
        {
            var cfsModeParsed = bool.TryParse(QuerySetting("CFSMode", "false"), out bool cfsMode);
            if (!cfsMode && cfsModeParsed)
            {
                TraceLogger.Warn("CFS is off - returning false");
                return false;
            }

            string expirationDateFromDb = QuerySetting("CFSExpirationDate", string.Empty);
            if (!DateTime.TryParse(expirationDateFromDb, out DateTime expirationDate))
            {
                TraceLogger.Warn("CFS is expiration date not a valid date");
                return false;
            }

            if (DateTime.UtcNow > expirationDate.ToUniversalTime())
            {
                TraceLogger.Warn("CFS is expired");
                return false;
            }

            string hashCalucalted = Security.GenerateClientFailSafeHash(cfsMode.ToString(), expirationDateFromDb, EnviromentString());
            string currentClientFailSafe = QuerySetting("CFSKey", string.Empty);

            if (string.Equals(hashCalucalted, currentClientFailSafe))
            {
                TraceLogger.Trace("CFS Verified");
                return true;
            }
            TraceLogger.Warn("CFS not valid, possible tampering detected");
            return false;
        }

        /// <summary>
        /// Maps the region code to the name used in the hash: Production, QA, or Development for
        /// any other region, so a key computed for one environment does not match in another.
        /// </summary>
        private string EnviromentString()
        {
            if (_svcRegion == (int)BuddiRegion.Production)
            {
                return "Production";
            }
            if (_svcRegion == (int)BuddiRegion.QA)
            {
                return "QA";
            }
            return "Development";
        }

        /// <summary>
        /// Removes alerting rows recorded more than one year before now; errors are logged and not
        /// rethrown.
        /// </summary>
        public void DeleteOldAlertingHistory()
        {
            try
            {
                DateTime expiredBy = SanitizeDateTime(DateTime.UtcNow.AddYears(-1));
                MakeDbCall(db =>
                {
                    foreach (AlertingHistory alertHistory in db.AlertingHistory.Where(x => x.DateRecorded < expiredBy))
                    {
                        db.AlertingHistory.Remove(alertHistory);
                    }
                    db.SaveChanges();
                    return 0;
                });
            }
            catch (Exception ex)
            {
                TraceLogger.Info($"DeleteOldAlertingHistory - exception {ex.PrintAllExceptions()}");
            }
        }

        /// <summary>
        /// Deletes every alerting row with raw SQL on a new connection, outside dbLock, then
        /// records the deletion time in the settings. CommandBehavior.CloseConnection closes that
        /// connection when the reader is closed.
        /// </summary>
        public void DeleteAllAlertingHistory()
        {
            using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                sqlConnection.Open();
                using (var command = sqlConnection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM AlertingHistory";
                    command.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }

            SetAlertingHistoryDeletedNow();
        }

        #region Private Methods

        /// <summary>
        /// Validates the DateTime and converts it to UTC.
        /// </summary>
        /// <param name="input"></param>
        /// <exception cref="ArgumentException">throws if passed MinValue or MaxValue after converting to UTC
        /// or if input is passed with anything but Utc as the DateTimeKind.
        /// We want to be very explicit about DateTimeKind because
        /// the database code silently to-string's and from-string's the value.
        /// If its somehow unspecified then is it local or utc?
        /// </exception>
        private static DateTime SanitizeDateTime(DateTime input)
        {
            // DateTime equality compares ticks only, so Kind is tested separately: a Utc value
            // with the ticks of a converted MinValue or MaxValue throws.
            if ((input == DateTime.MinValue.ToUniversalTime() && input.Kind == DateTimeKind.Utc) ||
                (input == DateTime.MaxValue.ToUniversalTime() && input.Kind == DateTimeKind.Utc))
            {
                var ae = new ArgumentException($"Do not convert DateTime.MinValue or DateTime.MaxValue to UTC");
                TraceLogger.Error(ae.Message);
                Utils.LogStackTrace(TraceLogger);
                throw ae;
            }

            // Only exact MinValue and MaxValue may have Unspecified kind, which DateTime.MinValue
            // and DateTime.MaxValue themselves have. Example: new DateTime(ticks) built without a
            // kind throws, while DateTime.MinValue passes through.
            if(input != DateTime.MinValue && input != DateTime.MaxValue &&
                input.Kind==DateTimeKind.Unspecified)
            {
                var ae = new ArgumentException($"Must pass in DateTime with a specified Kind -- prefer UTC when possible");
                TraceLogger.Error(ae.Message);
                Utils.LogStackTrace(TraceLogger);
                throw ae;
            }

            // Local values, e.g. from DateTime.Now or from parsing 'O' text with a Z suffix, are
            // converted; Utc values are returned unchanged.
            if (input.Kind == DateTimeKind.Local)
            {
                return input.ToUniversalTime();
            }
            return input;
        }

        /// <summary>
        /// The usage id alone identifies a usage; these forms look up its product and call the
        /// product-checked forms above. An unknown usage id matches nothing.
        /// </summary>
        private int UsageProductId(Guid usageId) => GetUsage(usageId)?.ProductId ?? -1;
        /// <summary>
        /// Each of these forms costs an extra GetUsage call before the product-checked update runs.
        /// </summary>
        public void DeleteUsage(Guid usageId) => DeleteUsage(usageId, UsageProductId(usageId));
        public bool SetUsageReportPathType(Guid usageId, int reportPathType) => SetUsageReportPathType(usageId, UsageProductId(usageId), reportPathType);
        public bool SetUsageDeletionFlag(Guid usageId, bool markForDelete) => SetUsageDeletionFlag(usageId, UsageProductId(usageId), markForDelete);
        public bool SetUsageEndTime(Guid usageId, DateTime endTime) => SetUsageEndTime(UsageProductId(usageId), usageId, endTime);
        public bool SetUsageEndTime(Guid usageId, TimeSpan timeToAdd) => SetUsageEndTime(UsageProductId(usageId), usageId, timeToAdd);
        public bool SetUsageStartTime(Guid usageId, DateTime startTime) => SetUsageStartTime(UsageProductId(usageId), usageId, startTime);
        public bool SetUsageType(Guid usageId, string usageType) => SetUsageType(UsageProductId(usageId), usageId, usageType);

        public List<UsageInfo> GetActiveUsages() => GetActiveUsages(DateTime.UtcNow);

        /// <summary>
        /// Filters in memory after AddUserNameToUsageInfo has run for every live usage; null
        /// feature strings on either side compare as empty, ignoring case.
        /// </summary>
        public List<UsageInfo> GetLiveActiveUsages(int productId, string featureString) =>
            GetLiveActiveUsages().Where(u => u.ProductId == productId && string.Equals(u.FeatureString ?? string.Empty, featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase)).ToList();

        /// <summary>
        /// Live (online call) usages whose end time has passed are removed with their client attributes.
        /// </summary>
        public void DeleteExpiredLiveUsages()
        {
            // Goes through GetAllEndedUsages, so user names are looked up first; each ended
            // OnlineCall usage is then removed in its own DeleteUsage call.
            foreach (var usage in GetAllEndedUsages(DateTime.UtcNow).Where(u => u.ReportPathType == (int)UsageReportPathType.OnlineCall))
            {
                DeleteUsage(usage.UsageId, usage.ProductId);
            }
        }

        /// <summary>
        /// Each entry stamps its product rows with its own DateTime.UtcNow, one database call per
        /// entry.
        /// </summary>
        public void UpdateLastUsageSentTime(IEnumerable<(int productId, string featureString, Guid imsId)> usages)
        {
            foreach (var (productId, featureString, imsId) in usages)
            {
                UpdateLastUsageSentTime(productId, featureString, imsId);
            }
        }

        /// <summary>
        /// Passes null and 0 for the attributes, user name and process id, which the long form's
        /// lookup does not read.
        /// </summary>
        public Guid? GetRunningUsageId(int productId, string version, string featureString, string userSID, Guid imsId, string machineName, string machineSID,
            Guid projectId, int productType, string entitlementProjectId, string accessKeyName) =>
            GetRunningUsageId(productId, version, featureString, null, null, userSID, imsId, machineName, machineSID, 0, projectId, productType, entitlementProjectId, accessKeyName);

        /// <summary>
        /// Ends the offline grace period of the product version for this user: the start time is removed.
        /// </summary>
        public void ClearPolicyOfflineTime(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId)
        {
            // A null version gives VersionID 0, which must then equal a stored row's version id
            // for anything to change.
            var versionId = version?.VersionID ?? 0;
            var imsIdAsByteArray = imsId.ToByteArray();
            MakeDbCall(db =>
            {
                var dbProduct = db.Product.FirstOrDefault(s => s.Id == productId && s.FeatureString.Equals(featureString ?? string.Empty, StringComparison.OrdinalIgnoreCase) && s.VersionId == versionId && s.ImsId == imsIdAsByteArray);
                if (dbProduct != null)
                {
                    dbProduct.OfflineGracePeriodStartTime = null;
                    db.SaveChanges();
                }
                return 0;
            });
        }

        /// <summary>
        /// Started means a start time is stored; GetOfflineGracePeriodStartTime reports none as
        /// MinValue.
        /// </summary>
        public bool HasOfflineGracePeriodStarted(int productId, string featureString, Cloud.ThickClient.Version version, Guid imsId) =>
            GetOfflineGracePeriodStartTime(productId, featureString, version?.GetVersionString(), imsId) != DateTime.MinValue;

        /// <summary>
        /// Per product, removes the default feature string and its reset setting, each
        /// DeleteSetting being its own database call.
        /// </summary>
        public void DeleteAllDefaultFeatureStringsForProducts(IEnumerable<int> productIds)
        {
            foreach (var productId in productIds)
            {
                ClearDefaultFeatureString(productId);
                DeleteSetting($"{DefaultFeatureStringResetSetting}_{productId}");
            }
        }

        /// <summary>
        /// A missing setting reads as false; Convert.ToBoolean accepts only True or False text,
        /// ignoring case, and throws on anything else.
        /// </summary>
        public bool AnonymizeUsage() => Convert.ToBoolean(QuerySetting(SettingKeyAnonymizeUsage, "false"));

        public void SetAnonymizeUsage(bool anonymize) => SaveSetting(SettingKeyAnonymizeUsage, anonymize.ToString());

        /// <summary>
        /// Product-level entries for usage posts, kept as one JSON object in the settings.
        /// </summary>
        public Dictionary<string, string> GetAdditionalUlasInfo() =>
            JsonConvert.DeserializeObject<Dictionary<string, string>>(QuerySetting(SettingKeyAdditionalUlasInfo, null) ?? "{}");

        /// <summary>
        /// Inserts one token with Dapper, filling each @ parameter from the CloudToken property of
        /// the same name; the insert names no Id column. dbLock keeps it from running on the shared
        /// connection while an Entity Framework call is in progress.
        /// </summary>
        public void AddCloudToken(CloudToken cloudToken)
        {
            lock (dbLock)
            {
                SqlConnection.Execute("INSERT INTO CloudToken (Token, Certificate, Hash, ProductIDs, Expiration) VALUES (@Token, @Certificate, @Hash, @ProductIDs, @Expiration)", cloudToken);
            }
        }

        /// <summary>
        /// Columns are mapped to CloudToken properties by name, Id included, which DeleteCloudToken
        /// takes.
        /// </summary>
        public List<CloudToken> GetCloudTokens()
        {
            lock (dbLock)
            {
                return SqlConnection.Query<CloudToken>("SELECT Id, Token, Certificate, Hash, ProductIDs, Expiration FROM CloudToken").ToList();
            }
        }

        public void DeleteCloudToken(int id)
        {
            lock (dbLock)
            {
                SqlConnection.Execute("DELETE FROM CloudToken WHERE Id = @id", new { id });
            }
        }

        /// <summary>
        /// Shape of the work MakeDbCall runs: given a fresh context, return the result.
        /// </summary>
        private delegate T DbCallDelegate<T>(ClientDbContext dbContext);

        /// <summary>
        /// Wrapper for all calls to sql db.
        /// Tries to clean up after itself in case of errors,
        /// and retries the request a few times in case of exceptions.
        /// A delegate in the form below is passed in, which actually does the work.
        /// Its return value is then returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="callDelegate"></param>
        /// <returns></returns>
        private T MakeDbCall<T>(DbCallDelegate<T> callDelegate)
        {
            // Everything below runs under dbLock, so calls from all threads are serialized,
            // including up to 1.5 seconds of sleeping across failed attempts.
            lock (dbLock)
            {
                const int wait = 1;
                const int retryCount = 3;
                int i = 0;
                // i++ < 3 runs attempts with i = 1, 2 and 3; each failure sleeps wait × 500 = 500
                // ms before the next try or before giving up.
                while (i++ < retryCount)
                {
                    try
                    {
                        // Each attempt builds a new context on the shared connection, so entities
                        // added or changed by a failed attempt go away with it and the lambda
                        // starts over on the next try.
                        using var content = new ClientDbContext(SqlConnection, false);
                        return callDelegate.Invoke(content);
                    }
                    catch (DbEntityValidationException ex)
                    {
                        // Validation errors are logged entity by entity and property by property,
                        // then the same lambda is retried.
                        Utils.LogError(TraceLogger, "Exception raised!", GetSqliteConnectionString(), ex);

                        // Retrieve the error messages as a list of strings.
                        foreach (var entityValidationError in ex.EntityValidationErrors)
                        {
                            TraceLogger.Info(
                                        "Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                                        entityValidationError.Entry.Entity.GetType().Name,
                                        entityValidationError.Entry.State);
                            foreach (var validationError in entityValidationError.ValidationErrors)
                            {
                                TraceLogger.InfoFormat(
                                            "- Property: \"{0}\", Error: \"{1}\"",
                                            validationError.PropertyName,
                                            validationError.ErrorMessage);
                            }
                        }
                        Thread.Sleep(wait * 500);
                    }
                    catch (Exception ex)
                    {
                        // Every inner exception is logged as well as the outer one.
                        for (Exception ex2 = ex; ex2 != null; ex2 = ex2.InnerException)
                            Utils.LogError(TraceLogger, "Exception raised!", GetSqliteConnectionString(), ex2);

                        TraceLogger.InfoFormat("Retry MakeDbCall() - attempt {0}", i);
                        Thread.Sleep(wait * 500);
                    }
                }
                // After three failures the default of T is returned: null for references, false
                // for bool, 0 for int, Guid.Empty for Guid and MinValue for DateTime, so callers
                // read failure as not found or as their own sentinel.
                return default;
            }
        }

        /// <summary>
        /// Holds only the file path, so every new connection, shared or short-lived, opens the file
        /// DatabaseFile points to at that moment.
        /// </summary>
        private string GetSqliteConnectionString()
        {
            return $@"Data Source={DatabaseFile};";
        }

        /// <summary>
        /// Copies whole tables into a DataSet over a new connection, outside dbLock. Null or no
        /// names mean every table in the schema. Double quotes in a name are doubled, as SQLite's
        /// quoted-identifier syntax requires. Any failure, including a null schema, is logged and
        /// returns null.
        /// </summary>
        public DataSet GetAllContents(params string[] tableNames)
        {
            try
            {
                if (tableNames == null)
                    tableNames = new string[0];

                var tableNamesToQuery = tableNames.ToList();
                if (tableNamesToQuery.Count < 1)
                    tableNamesToQuery = TableSchema.Keys.ToList();

                var returnVal = new DataSet(DatabaseName);
                using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    sqlConnection.Open();
                    foreach (var tableName in tableNamesToQuery)
                    {
                        using (var adapter = new SQLiteDataAdapter($"select * from \"{tableName.Replace("\"", "\"\"")}\"", sqlConnection))
                        {
                            DataTable dataTable = new ("[" + tableName + "]");
                            adapter.Fill(dataTable);
                            returnVal.Tables.Add(dataTable);
                        }
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                Utils.LogError(TraceLogger, "Exception reaised while reading data from db!", $"tableNames[{tableNames?.Length ?? 0}]", ex);
                return null;
            }
        }

        /// <summary>
        /// Maps each table name to its CREATE statement from sqlite_master; on error it logs and
        /// returns null.
        /// </summary>
        private IDictionary<string, string> TableSchema
        {
            get
            {
                try
                {
                    using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
                    {
                        sqlConnection.Open();
                        using (var command = sqlConnection.CreateCommand())
                        {
                            command.CommandText = @"select name, sql from sqlite_master where type = 'table'";
                            using (var reader = command.ExecuteReader(CommandBehavior.Default))
                            {
                                Dictionary<string, string> results = new();
                                while (reader.Read())
                                {
                                    string name = reader.GetString(0);
                                    string sql = reader.GetString(1);
                                    results.Add(name, sql);
                                }
                                return results;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Utils.LogError(TraceLogger, "Exception raised reading table schema from database!", GetSqliteConnectionString(), ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Makes sure the file exists and has the current schema. The shared connection is closed
        /// first, so the checks and a possible deletion work on the file alone and later calls
        /// reopen it. When the file exists, a query on eimVersion tests it, and any failure of that
        /// query deletes the file whatever the message; opening a connection on a missing file
        /// creates an empty one for the upgrade script to fill. Errors in that part are logged and
        /// not rethrown; only errors outside it, such as creating the directory, are rethrown.
        /// </summary>
        private void VerifyDatabase()
        {
            try
            {
                TraceLogger.Debug($"Verifying database [{DatabaseFile}].");

                //must close the exsiting connection before creating a new connection; under dbLock, so that a call
                //running on it in another thread (MakeDbCall) is not left with a closed connection mid-transaction
                lock (dbLock)
                lock (s_connectionLock)
                {
                    if (s_sqlConnection != null)
                    {
                        s_sqlConnection.Close();
                        s_sqlConnection.Dispose();
                        s_sqlConnection = null;
                    }
                }

                // The data directory may not exist yet, and SQLite needs it in place to create the
                // file.
                var directory = Path.GetDirectoryName(DatabaseFile);
                TraceLogger.Debug($"Checking for directory [{directory}].");
                if (!Directory.Exists(directory))
                {
                    TraceLogger.Debug($"Creating directory [{directory}].");
                    Directory.CreateDirectory(directory);
                }

                using (var sqlConnection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    try
                    {
                        TraceLogger.Debug($"SQLite (v{sqlConnection.ServerVersion})");
                        if (File.Exists(DatabaseFile))
                        {
                            try
                            {
                                sqlConnection.Open();
                                DbCommand checkIntegrity = sqlConnection.CreateCommand();
                                checkIntegrity.CommandText = "Select * from eimVersion";
                                checkIntegrity.ExecuteScalar();
                                sqlConnection.Close();
                            }
                            catch (Exception corruptionTestEx)
                            {
                                sqlConnection.Close();
                                if (corruptionTestEx.Message.Contains("database disk image is malformed"))
                                {
                                    TraceLogger.Error("Database was corrupted. Deleting and re-creating");
                                    File.Delete(DatabaseFile);
                                }
                                else
                                {
                                    TraceLogger.Error($"Unknown corruption check exception: {corruptionTestEx.Message}");
                                    File.Delete(DatabaseFile);
                                }
                            }
                        }
                        if(!File.Exists(DatabaseFile))
                        {
                            sqlConnection.Open();
                        }                        
                        VerifyDatabaseIsCurrent();
                    }
                    catch (Exception ex)
                    {
                        Utils.LogError(TraceLogger, "Exception raised verifying database!", DatabaseFile, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.LogError(TraceLogger, "Unexpected Exception raised!", DatabaseFile, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the embedded script from this assembly through DatabaseUpgrade, which brings the
        /// schema to the script's level on the file VerifyDatabase has just checked or created.
        /// </summary>
        private void VerifyDatabaseIsCurrent()
        {
            TraceLogger.Debug($"Verifying db using script [{DbScriptFilename}]");
            SetupParameters param = new SetupParameters(DbScriptFilename, null, "LICENSINGSCHEMA", true) { ResourceAssembly = Assembly.GetExecutingAssembly() };
            var upgrade = new DatabaseUpgrade<SQLiteConnection>(GetSqliteConnectionString()); // verifies against the EIMVERSION table.
            upgrade.RunScript(param);
        }
        #endregion
    }
}
