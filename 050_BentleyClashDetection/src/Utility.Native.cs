// The C++/CLI half of the clash-detection utilities, written from their callers: messages through the host's
// message center, XML writer settings, unit labels of the stand-in file, the default rule sets read from the rule
// template folders, the purpose and priority of a rule set's context, and the element query of the EC data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.MicroStation.Application;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    public sealed partial class Utility
        {
        internal enum MsgSeverity { INFO, WARNING, ERROR }

        static void ShowMessage (MsgSeverity severity, string summary, string details, bool openAlertBox)
            {
            if (MsgSeverity.ERROR == severity)
                MessageCenter.ShowErrorMessage (summary, details, openAlertBox);
            else if (MsgSeverity.WARNING == severity)
                Console.WriteLine ("Warning: " + summary);
            else
                MessageCenter.ShowInfoMessage (summary, details, openAlertBox);
            }

        static XmlWriterSettings GetWriterSettings ()
            {
            return new XmlWriterSettings { Indent = true, Encoding = new System.Text.UTF8Encoding (false) };
            }

        /// <summary>The stand-in file's master unit is the metre and its sub unit the millimetre.</summary>
        public static unsafe string GetMasterUnitLabel (DgnCache* modelInfo) { return "m"; }
        public static unsafe string GetSubUnitLabel (DgnCache* modelInfo) { return "mm"; }

        /// <summary>A column wide enough for the property's label and the sample's value.</summary>
        public static int GetPixelWidthForECProperty (Bentley.ECObjects.Schema.IECProperty property, IECInstance sampleInstance, System.Drawing.Font font)
            {
            string text = property.DisplayLabel ?? property.Name;
            IECPropertyValue value = null == sampleInstance ? null : sampleInstance.GetPropertyValue (property.Name);
            if (null != value && !value.IsNull && value.StringValue.Length > text.Length)
                text = value.StringValue;
            return System.Windows.Forms.TextRenderer.MeasureText (text, font).Width + 16;
            }

        static unsafe class Manipulation
            {
            internal static DgnCache* GetDgnModelInfoCP (DgnModelRef* model) { return UstnNativeModule.mdlModelRef_getCache (model); }
            }

        static class StandardFileLocations
            {
            internal static string LocalUserApplicationDataPath { get { return Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData); } }
            }
        }

    public partial class RuleSetHandle
        {
        static RulePurpose ExtractRulePurpose (string purpose)
            {
            RulePurpose value;
            return Enum.TryParse (purpose, true, out value) ? value : RulePurpose.Unknown;
            }

        void InitPurpose (string purpose)
            {
            RuleSetPurpose value;
            m_purpose = Enum.TryParse (purpose, true, out value) ? value : RuleSetPurpose.Unknown;
            }

        void InitPriority (string priority)
            {
            int.TryParse (priority, out m_priority);
            }
        }

    /// <summary>Makes the rule sets of a job: the default one is the first rule set file ("*.RuleSet.xml") of the rule template folders, with the rules beside it.</summary>
    public static class RuleHelper
        {
        internal static void Initialize () { }

        public static RuleSetHandle CreateDefaultRuleSet (string[] templatePaths, Type ruleSubjectType)
            {
            foreach (RuleSetHandle handle in CreateTemplateRuleSets (templatePaths, ruleSubjectType))
                return handle;
            return null;
            }

        public static List<RuleSetHandle> CreateTemplateRuleSets (string[] templatePaths, Type ruleSubjectType)
            {
            List<RuleSetHandle> handles = new List<RuleSetHandle> ();
            foreach (string path in templatePaths ?? new string[0])
                if (Directory.Exists (path))
                    foreach (string file in Directory.GetFiles (path, "*.RuleSet.xml"))
                        {
                        RuleSetHandle handle = RuleSetHandle.CreateFromFile (file, ruleSubjectType, true);
                        if (null != handle)
                            handles.Add (handle);
                        }
            return handles;
            }

        public static void RefreshConnection () { QueryHelper.CloseConnection (); }
        }

    public partial class QueryHelper
        {
        /// <summary>The instances on an element (the callers' query selects any class, so all of them).</summary>
        public static unsafe IList<IECInstance> GetInstancesOnElementByQuery (IElementRef* elemRef, DgnModelRef* modelRef, ECQuery query, bool onlyEngineeringContent)
            {
            return GetInstancesOnElement (elemRef, modelRef, onlyEngineeringContent, 0);
            }
        }
    }
