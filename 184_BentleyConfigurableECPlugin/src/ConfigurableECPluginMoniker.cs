/*
 * Builds and parses a one-line text identifier of the form
 * Schema=<schema>;Class=<class>;InstanceId=<id>; for an EC instance. Both constructors go through
 * Initialize, which stores the three parts and fills a template derived from the same regular
 * expression that Parse uses. That shared source is why the text from ToString can be read back by
 * GetInstance. Parse returns null rather than throwing when the text does not fit the pattern.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Bentley.Exceptions;
using Bentley.Logging;

using Bentley.EC.Presentation.Navigation;

using Bentley.ECSystem;
using Bentley.ECSystem.Session;

using Bentley.Collections;

namespace Bentley.ConfigurableECPlugin
{
    public class ConfigurableECPluginMoniker
    {
        #region ConstantStrings
        private static string   schemaDescriptor        = "Schema";
        private static string   classDescriptor         = "Class";
        private static string   instaceIdDescriptor     = "InstanceId";
        private static string   schemaNameKey           = "schemaName";
        private static string   classNameKey            = "className";
        private static string   instanceIdKey           = "instanceId";
        private static string   descriptorSeparator     = "=";
        private static string   instanceInfoSeperator   = ";";

        /// <summary>
        /// Pattern with three named groups; stripping the group syntax also yields the output
        /// template, so the key and separator strings above serve both writing and reading.
        /// </summary>
        private static string   permanentMonikerFormatExpression =  schemaDescriptor + descriptorSeparator + "(?<" + schemaNameKey + ">.*)" + instanceInfoSeperator +
                                                                    classDescriptor + descriptorSeparator + "(?<" + classNameKey + ">.*)" + instanceInfoSeperator +
                                                                    instaceIdDescriptor + descriptorSeparator + "(?<" + instanceIdKey + ">.*)" + instanceInfoSeperator;
        #endregion

        string m_monikerID;

        private string m_schema;    
        public  string Schema { get { return this.m_schema; } }
        
        private string m_class;        
        public  string Class { get { return this.m_class; } }
        
        private string m_instanceID;
        public  string InstanceID { get { return this.m_instanceID; } }

        public ConfigurableECPluginMoniker (string schemaName, string className, string instanceId)
        {
            Initialize (schemaName, className, instanceId);
        }

        public ConfigurableECPluginMoniker (ECTypedKey key)
        {
            Initialize (key.SchemaName, key.ClassName, key.InstanceId);
        }

        public static ConfigurableECPluginMoniker GetInstance (string monikerId)
        {
            return Parse (monikerId);
        }

        public override string ToString ()
        {
            return this.m_monikerID;
        }

        private void Initialize (string schemaName, string className, string instanceId)
        {
            this.m_schema       = schemaName;
            this.m_class        = className;
            this.m_instanceID   = instanceId;
            
            // Removing "(?<" and ">.*)" turns the pattern into
            // Schema=schemaName;Class=className;InstanceId=instanceId; with the group names left
            // as placeholders.
            this.m_monikerID = permanentMonikerFormatExpression.Replace("(?<","").Replace(">.*)","");
                        
            // Placeholders are matched case-sensitively, so the descriptors Schema, Class and
            // InstanceId are left alone; for example ("S", "C", "1") gives
            // Schema=S;Class=C;InstanceId=1;.
            this.m_monikerID = this.m_monikerID.Replace(schemaNameKey,schemaName).Replace(classNameKey,className).Replace(instanceIdKey,instanceId);
        }

        private static ConfigurableECPluginMoniker Parse (string monikerID)
        {            
            // The regex is rebuilt on every call and stored in the static field declared at the
            // end of the class.
            permanentMonikerFormat = new Regex (permanentMonikerFormatExpression);
            Match match = permanentMonikerFormat.Match (monikerID);
            
            if (!match.Success)
            {
                return null;
            }

            string schemaName = match.Groups[schemaNameKey].Value;

            // An empty schema group is treated like a failed match, while empty class or instance
            // values are still accepted.
            if (string.IsNullOrEmpty(schemaName))
            {
                return null;
            }

            string className = match.Groups[classNameKey].Value;
            string instanceId = match.Groups[instanceIdKey].Value;

            ConfigurableECPluginMoniker retval = new ConfigurableECPluginMoniker (schemaName, className, instanceId);
            return retval;
        }

        private static Regex        permanentMonikerFormat;
    }
}
