/*
 * Static helpers for the schedule linker: localized messages, reading a type-checked EC instance
 * from an XML file, loading template rules and default settings from paths resolved through
 * configuration, opening a read-only EC repository connection on the active model, recursively
 * copying EC property values, and checking the license. GetTemplateRules reads through
 * ReadECInstance, while GetDefaultSettings reads through ScheduleLinker.ReadFromStream.
 * ScheduleLinker uses CopyPropertyValue when it builds its settings instance.
 */
using System;
using System.Text;
using Bentley.ECObjects.Instance;
using System.IO;
using Bentley.ECObjects.XML;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.DGNECPlugin;
using Bentley.Rules;

namespace Bentley.ScheduleLinker
{
    internal sealed partial class Utility
    {
        public static void LocalizeAndShowMessage(string summaryKey, bool showDialog, OutputMessagePriority priority, params object[] args)
        {
            // The localized text is passed as the summary, with no detail text.
            ShowMessage(Localization.GetString(summaryKey, args), null, showDialog, priority);
        }

        public static void LocalizeAndShowMessage(string summaryKey, OutputMessagePriority priority, params object[] args)
        {
            // This overload never shows a dialog.
            LocalizeAndShowMessage(summaryKey, false, priority, args);
        }

        /// <summary>
        /// Any exception while opening or parsing the file is logged and gives false, and the
        /// stream is disposed on every path. When the schema or class does not match, false is
        /// returned but instance still holds what was read.
        /// </summary>
        public static bool ReadECInstance(ref IECInstance instance, string fileName, string schemaName, string className)
        {
            FileStream fileStream = null;
            instance = null;
            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                Bentley.ECObjects.XML.ECInstanceXmlStreamReader ecReader = new ECInstanceXmlStreamReader(fileStream);
                instance = ecReader.Deserialize();
            }
            catch (Exception e)
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.info(e.Message);
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.debug(e.StackTrace);
                return false;
            }
            finally
            {
                if (null != fileStream)
                    fileStream.Dispose();
            }

            if (null == instance)
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.debug("got null schema");
                return false;
            }
            string iSchemaName = instance.ClassDefinition.Schema.Name;
            string iClassName = instance.ClassDefinition.Name;
            // String.Equals here is exact and case-sensitive. For example, expecting
            // ECRules.RuleSet, an instance of class Rule in schema ECRules fails and is logged.
            if (String.Equals(iClassName, className) && String.Equals(iSchemaName, schemaName))
                return true;

            Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.debug("expecting {0}.{1}, got {2}.{3}",
                schemaName, className, iSchemaName, iClassName);
            return false;
        }

        public static ECRuleSet GetTemplateRules()
        {
            // The path comes from the configuration variable, with the given file name as the
            // default.
            string fpr = NativeMethods.getRulesFileFromConfig("SCHEDULELINKER_TEMPLATE_RULE_FILE", "ScheduleLinker.Templates.RuleSet.xml");
            IECInstance ecinstance = null;

            if (!ReadECInstance(ref ecinstance, fpr, "ECRules", "RuleSet"))
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.warning(Localization.GetString("Log_CannotLoadTemplateRules", fpr));
                // Returns null when the file cannot be read or is not ECRules.RuleSet, so callers
                // must handle null.
                return null;
            }

            ECRuleSet templateRuleSet = new ECRuleSet(ecinstance);
            Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.info("Loaded {0} template rules from {1}", templateRuleSet.Rules.Count, fpr);

            return templateRuleSet;
        }

        /// <summary>
        /// Always returns an object. If the file is missing or unreadable, it keeps the constructor
        /// defaults or whatever ReadFromStream applied before an exception, and only a warning is
        /// logged.
        /// </summary>
        public static ScheduleLinker GetDefaultSettings()
        {
            string fpr = NativeMethods.getRulesFileFromConfig("SCHEDULELINKER_DEFAULT_SETTINGS", "Default." + ScheduleLinkerFileType.Extension);
            ScheduleLinker s = new ScheduleLinker();
            bool loaded = false;

            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(fpr, FileMode.Open, FileAccess.Read);
                loaded = s.ReadFromStream(fileStream);
            }
            catch (Exception e)
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.info(e.Message);
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.debug(e.StackTrace);
            }
            finally
            {
                if (null != fileStream)
                    fileStream.Dispose();
            }

            if (loaded)
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.info("Loaded default settings from {0}", fpr);
            }
            else
            {
                Bentley.ScheduleLinker.ScheduleLinkerAddIn.Log.warning(Localization.GetString("Log_CannotLoadDefaultSettings"), fpr);
            }

            return s;
        }

        /// <summary>
        /// Obtains an active connection to the EC repository.
        /// </summary>
        /// <returns>
        /// A <see cref="RepositoryConnection"/> to the EC repository.
        /// </returns>
        public static RepositoryConnection OpenECRepositoryConnection()
        {
            // The connection covers only the active model, with no reference models and no
            // component discovery. It has editing and change notifications turned off. A new
            // session is created for each call, and the caller gets the open connection.
            DgnECConnectionOptions cOption = new DgnECConnectionOptions();
            cOption.ReferenceModelScope = ReferenceModelScopeOptions.None;
            cOption.DiscoverComponentTypes = DiscoverComponentTypesOptions.None;
            cOption.AllowEditing = false;
            cOption.ChangeNotifications = false;
            cOption.PropertyEnablerSearchSupport = PropertyEnablerSearchSupportOptions.Overwrite;

            ConnectionInfo connectionInfo = cOption.ConnectionInfoObject;


            ECSession session = SessionManager.CreateSession();
            RepositoryConnection rc = RepositoryConnectionServiceFactory.GetService().Open(session, DgnECPersistence.PluginID, ECRepositoryConnectionHelper.ActiveModelLocation, connectionInfo, null);

            return rc;
        }

        /// <summary>
        /// Silently does nothing if any argument is null. Primitive values copy their native value
        /// or set the target to null. Arrays copy element by element, and structs recurse over
        /// their members using each member's own access string.
        /// </summary>
        public static void CopyPropertyValue(string accessor, IECPropertyValue propertyValue, IECNamedValueContainer toInstance, IECNamedValueContainer fromInstance)
        {
            if (null == accessor || null == propertyValue || null == toInstance || null == fromInstance)
                return;

            if (propertyValue.IsPrimitive)
            {
                if (!propertyValue.IsNull)
                    toInstance[accessor].NativeValue = propertyValue.NativeValue;
                else
                    toInstance[accessor].SetToNull();
            }
            else if (propertyValue.IsArray)
            {
                for (int i = 0; i < ((IECArrayValue)propertyValue).Count; i++)
                {
                    // For example, accessor "Rules" with two elements gives "Rules[0]" and
                    // "Rules[1]"; elements missing from fromInstance are skipped.
                    string iAccess = String.Format("{0}[{1}]", accessor, i);
                    IECPropertyValue indexedValue = fromInstance.GetPropertyValue(iAccess);
                    if (null != indexedValue)
                        CopyPropertyValue(iAccess, indexedValue, toInstance, fromInstance);
                }
            }
            else if (propertyValue.IsStruct)
            {
                foreach (IECPropertyValue pv in (IECStructValue)propertyValue)
                {
                    CopyPropertyValue(pv.AccessString, pv, toInstance, fromInstance);
                }
            }
        }

        public static bool IsValidLicense()
        {
            // Only a native return of exactly 1 counts as a valid license; any other value gives
            // false.
            return 1 == NativeMethods.schedule_isValidLicense(true);
        }
    }
}
