/*
 * Holds a clash-detection report. Its run metadata (status, start and end times, and an optional
 * time stamp) lives in an EC instance, alongside a read-only list of interference results and a
 * tree of result groups called the view. A report is built in one of three ways: fresh from a job
 * with status NotStarted, as a deep copy of another report, or from a stream. The view is stored
 * as a "Views" element wrapping a "View" element that carries a version attribute. A reader
 * rejects any View whose major version is above 1. A static helper compares the highest job and
 * report versions stored in the active file against the versions this code writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using System.Xml;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.ECObjects;
using System.Collections;
using System.Security;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Read-only list of result groups that also hands out one EC instance per group.
    /// </summary>
    public class ReadOnlyInterferenceResultGroupCollection : System.Collections.ObjectModel.ReadOnlyCollection<InterferenceResultGroup>
    {
        /// <summary>
        /// Built on the first GetECInstances call and returned unchanged by every later call.
        /// </summary>
        IList<IECInstance>   m_ecInstances;

        public ReadOnlyInterferenceResultGroupCollection (IList<InterferenceResultGroup> list) : base (list)
            {
            }

        /// <summary>
        /// The first call asks each group for its EC instance, in collection order, and caches the
        /// list; later calls return that same cached list.
        /// </summary>
        public IList<IECInstance> GetECInstances ()
            {
            if (null != m_ecInstances)
                return m_ecInstances;

            // Sized to the current group count, since exactly one instance is added per group.
            m_ecInstances = new List<IECInstance> (this.Count);
            
            foreach (InterferenceResultGroup group in this)
                {
                m_ecInstances.Add (group.GetECInstance ());
                }

            return m_ecInstances;
            }
        }
    
    /// <summary>
    /// Owns the root of a tree of result groups for one report and writes or reads that tree as a
    /// versioned "View" XML element.
    /// </summary>
    public class InterferenceResultView
        {
        /// <summary>
        /// Internal so that InterferenceReport.ReadXmlViews can recognise and loop over View
        /// elements.
        /// </summary>
        internal const string s_viewXmlNode = "View";
        InterferenceResultGroup m_root ;
        InterferenceReport m_report;

        const string s_versionAttribute = "version";

        public InterferenceResultView (InterferenceReport report)
            {
            m_report = report;

            // A root is created up front, so a new view is empty rather than rootless until
            // CopyView or ReadXml fills it.
            m_root = InterferenceResultGroup.CreateRootGroup (this);
            }

        public InterferenceResultGroup Root { get { return m_root; } }
        public InterferenceReport Report { get { return m_report; } }

        /// <summary>
        /// Empty means the root has no child groups; the root itself does not count.
        /// </summary>
        internal bool IsEmpty()
            {
            return 0 == m_root.GetChildGroups().Count;
            }

        /// <summary>
        /// Writes &lt;View version="1.0"&gt; followed by the root group's own XML. Version(1,
        /// 0).ToString() yields "1.0", which is the value the reader parses back.
        /// </summary>
        internal void WriteXml (XmlWriter writer)
            {
            writer.WriteStartElement (s_viewXmlNode);

            Version    version = new Version (1, 0);
            writer.WriteAttributeString(s_versionAttribute, version.ToString());

            InterferenceResultGroup root = m_root;
            if (null != root)
                root.WriteXml (writer);

            writer.WriteEndElement();
            }


        /// <summary>
        /// Only XmlException is caught and turned into Error. Because ReadXmlUnprotected swaps in a
        /// new root before reading it, a failed read can leave a partly filled tree in place.
        /// </summary>
        internal ReadStatus ReadXml (XmlReader reader)
            {
            ReadStatus status = ReadStatus.Error;

            try
                {
                status = ReadXmlUnprotected (reader); 
                }
            catch (System.Xml.XmlException){ }
            
            return  status;
            }

        /// <summary>
        /// The previous view's groups are copied only when it has children; otherwise this view
        /// keeps its own empty root.
        /// </summary>
        internal void CopyView (InterferenceResultView previousView)
            {
            if (0 != previousView.m_root.GetChildGroups().Count)
                m_root.CopyGroup (previousView.m_root);
            }

        private static Version CurrentVersion
            {
            get
                {
                return new Version (1, 0);
                }
            }

        /// <summary>
        /// Expects the reader at the document start, at an XML declaration, or at the View element
        /// itself. A version such as "1.5" is accepted because only the major part is compared,
        /// while "2.0" gives IncompatibleVersion. A report must be attached, because a view without
        /// one cannot be read.
        /// </summary>
        private ReadStatus ReadXmlUnprotected (XmlReader reader)
            {
            if (null == m_report)
                return ReadStatus.Error;

            if (XmlNodeType.None.Equals(reader.NodeType))
                reader.Read();

            if (XmlNodeType.XmlDeclaration.Equals(reader.NodeType))
                reader.Read (); // skip

            if (!reader.IsStartElement (s_viewXmlNode))
                return ReadStatus.Error;

            if (!reader.MoveToAttribute (s_versionAttribute))
                return ReadStatus.Error;

            Version fileVersion = new Version (reader.Value);
            Version currentVersion = new Version (1, 0);

            if (fileVersion.Major > currentVersion.Major)
                return ReadStatus.IncompatibleVersion;

            // Leaves the version attribute and returns to the element node, so the following Read
            // steps into the View's content.
            reader.MoveToElement();

            reader.Read();

            // The old tree is discarded here, before the new root has been read successfully.
            InterferenceResultGroup root = InterferenceResultGroup.CreateRootGroup (this);
            m_root = root;

            if (!root.ReadXml (reader))
                return ReadStatus.Error;

            // After the root group has read its content, the reader must sit on the View end tag;
            // ReadEndElement then consumes it.
            if (!reader.Name.Equals (s_viewXmlNode))
                return ReadStatus.Error;

            reader.ReadEndElement();
            return ReadStatus.Success;
            }
        }

    public partial class InterferenceReport
    {
        /// <summary>
        /// Used both to name the class in CreateECClass and to look it up again in GetECClass, so
        /// the two always agree.
        /// </summary>
        public const string ECClassName = "InterferenceReport";
        InterferenceJob m_job;
        ReadOnlyInterferenceResultCollection    m_interferences ;
        IECInstance             m_ecInstance;
        InterferenceResultView  m_interferenceResultView;
        /// <summary>
        /// Exposed through NeedsIModelSync; the copy constructor resets it to false rather than
        /// copying it.
        /// </summary>
        bool                    m_needsIModelSync;

        /// <summary>
        /// Property names in the report's EC class; CreateECClass defines them and the getters and
        /// setters read them back.
        /// </summary>
        const string            StartedAtPropertyName       = "StartedAt";
        const string            EndedAtPropertyName         = "EndedAt";
        const string            StatusPropertyName          = "Status";
        const string            IModelTimeStampPropertyName = "IModelTimeStamp";

        // Xml Schema
        const string s_reportXmlNode                   = "InterferenceManagerReport";
        const string s_interferencesXmlNode            = "InterferenceManagerInterferences";
        const string s_failuresXmlNode                 = "InterferenceManagerFailures";
        const string s_startedAtXmlNode                = "StartedAt";
        const string s_endedAtXmlNode                  = "EndedAt";
        const string s_imodelTimeStampXmlNode          = "IModelTimeStamp";
        const string s_statusXmlNode                   = "Status";

        const string s_versionAttribute                = "version";
        const string s_viewsXmlNode                    = "Views";

        /// <summary>
        /// The EC instance is set before ReadFromStream so the read has an instance to fill. A view
        /// is created afterwards only if the stream did not supply one. Unlike the job constructor,
        /// no status is set here.
        /// </summary>
        public unsafe InterferenceReport(InterferenceJob job, Stream reportStream, DgnModelRef* modelRef)
        {
            m_job = job;
            m_ecInstance = null;
            m_interferences = new ReadOnlyInterferenceResultCollection(new List<InterferenceResult>());
            this.SetECInstance(CreateECInstance());

            ReadFromStream(reportStream, modelRef);
            if (null == m_interferenceResultView)
                m_interferenceResultView = new InterferenceResultView(this);
         }

        /// <summary>
        /// Deep copy. The job is copied through its own copy constructor, and the EC instance is
        /// cloned and linked back to this report. If the source had no instance, the copy is
        /// invalid too. Each result is cloned into a fresh collection.
        /// </summary>
        public InterferenceReport(InterferenceReport other)
            {
            m_job = new Bentley.ClashDetection.InterferenceJob(other.m_job);
            m_needsIModelSync = false;

            m_ecInstance = null;
            if (null != other.m_ecInstance)
                this.SetECInstance (other.m_ecInstance.Clone() as IECInstance);


            InterferenceResultCollection coll = new InterferenceResultCollection ();

            foreach (InterferenceResult result in other.m_interferences)
                {
                InterferenceResult result2 = result.Clone();
                // While the copy is built, each source result's ReferenceObject points at its
                // clone; the loop at the end clears these links again.
                result.ReferenceObject = result2;
                coll.Add (result2);
                }

            m_interferences = new ReadOnlyInterferenceResultCollection (coll);

            // The view is created against this report first, then filled from the source view
            // while the source-to-clone links are still set.
            m_interferenceResultView = new InterferenceResultView(this);
            m_interferenceResultView.CopyView (other.m_interferenceResultView);

            // Null out referenceObject pointer
            foreach (InterferenceResult result in other.m_interferences)
                result.ReferenceObject = null;
            }

        /// <summary>
        /// The job is stored before the null check, but the throw aborts construction, so no report
        /// is built with a null job.
        /// </summary>
        public InterferenceReport(InterferenceJob job) 
            {
            m_job = job;
            m_ecInstance = null;

            if (null == job)
                throw new System.ArgumentNullException ("job cannot be null");
            
            m_interferences = new ReadOnlyInterferenceResultCollection (new List<InterferenceResult>());
            m_interferenceResultView = new InterferenceResultView(this);
            // The EC instance is created here so the initial status has an instance to land in.
            this.SetECInstance(CreateECInstance());
            SetStatus(EngineStatus.NotStarted);
            
            }

        /// <summary>
        /// Always writes exactly one View inside the Views wrapper, mirroring what ReadXmlViews
        /// loops over.
        /// </summary>
        public void WriteXmlViews (XmlWriter writer)
            {
            writer.WriteStartElement(s_viewsXmlNode);
            m_interferenceResultView.WriteXml(writer);
            writer.WriteEndElement();
            }


        /// <summary>
        /// The first Read moves the reader from just before the Views element onto it. A missing
        /// Views element returns Error without consuming anything further.
        /// </summary>
        public ReadStatus ReadXmlViews (XmlReader reader)
            {
            reader.Read();

            if (!reader.IsStartElement (s_viewsXmlNode))
                return ReadStatus.Error;

            // May be an empty element
            if (!reader.Read())
                return ReadStatus.Success;

            if (!reader.ReadState.Equals (ReadState.EndOfFile))
                {
                // Each View element is read into the same view object, so when several are present
                // the last one read wins. A View that fails to read and is still current is skipped.
                while (reader.IsStartElement (InterferenceResultView.s_viewXmlNode))
                    {
                    if (ReadStatus.Success != m_interferenceResultView.ReadXml(reader) &&
                        reader.IsStartElement (InterferenceResultView.s_viewXmlNode))
                        reader.Skip();

                    // Stops at end of stream so the loop cannot spin on a reader with no more
                    // nodes.
                    if (reader.ReadState.Equals (ReadState.EndOfFile))
                        break;
                    }
                }

            // Consumes the Views end tag. XmlReader throws XmlException if the reader is on
            // anything else, and this method does not catch it.
            reader.ReadEndElement();
            return ReadStatus.Success;
            }        

        public InterferenceJob Job { get { return m_job; } }

        public bool NeedsIModelSync { get { return m_needsIModelSync; } set { m_needsIModelSync = value; } }

        public ReadOnlyInterferenceResultCollection Interferences { get { return m_interferences; } }

        /// <summary>
        /// Retrieves from the interference schema the ECClass that defines an ECInstance for this report.
        /// </summary>
        /// <returns> An IECClass. </returns>
        public static IECClass GetECClass()
            {
            IECSchema ecSchema = InterferenceSchemaHelper.GetECSchema();
            // Looks the class up by name in the interference schema that CreateECClass populated.
            return ecSchema[ECClassName];
            }
            
        public IECInstance GetECInstance()   
            {
            return m_ecInstance;
            }

        /// <summary>
        /// Becomes false once a read fails (ReadXml clears the instance), after Invalidate, or when
        /// a copied report's source had no instance.
        /// </summary>
        public bool IsValid { get { return null != m_ecInstance; } }

        /// <summary>
        /// Writes through the pointer only when it returns true; on false, the caller's value is
        /// left as it was.
        /// </summary>
        public unsafe bool TryGetStatus (EngineStatus* status)
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                return false;

            IECPropertyValue pValue = instance.GetPropertyValue (StatusPropertyName);
            if (null != pValue && !pValue.IsNull)
                {
                *status = (EngineStatus) pValue.IntValue;
                return true;
                }

            return false;
            }

        /// <summary>
        /// Does nothing when the report is invalid, so callers cannot tell whether the status was
        /// stored.
        /// </summary>
        public void SetStatus (EngineStatus status)
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                return;

            instance[StatusPropertyName].IntValue = (int)status;
            }
        
        /// <summary>
        /// Returns false with DateTime.MinValue when there is no instance or the property is null.
        /// The cast relies on StartedAt being declared with the DateTime type in CreateECClass.
        /// </summary>
        public bool TryGetStartedAt(out DateTime dateTime)
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                {
                dateTime = DateTime.MinValue;
                return false;
                }
            IECPropertyValue pValue = instance[StartedAtPropertyName];
            if (pValue != null && !pValue.IsNull)
            {
                dateTime = (DateTime) pValue.NativeValue;
                return true;
            }

            dateTime = DateTime.MinValue;
            return false;
            }


        /// <summary>
        /// Same pattern as TryGetStartedAt, applied to the EndedAt property.
        /// </summary>
        public bool TryGetEndedAt(out DateTime dateTime)
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                {
                dateTime = DateTime.MinValue;
                return false;
                }
            IECPropertyValue pValue = instance[EndedAtPropertyName];
            if (pValue != null && !pValue.IsNull)
            {
                dateTime = (DateTime) pValue.NativeValue;
                return true;
            }

            dateTime = DateTime.MinValue;
            return false;
            }

        /// <summary>
        /// The IModelTimeStamp property is added to the class only when
        /// ConfigHelper.UseSyncIdMapping was set at schema creation. On failure, the out value is
        /// String.Empty.
        /// </summary>
        public bool TryGetIModelTimeStamp (out string timeStamp)
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                {
                timeStamp =  String.Empty;
                return false;
                }

            IECPropertyValue pValue = instance[IModelTimeStampPropertyName];
            if (null != pValue && !pValue.IsNull)
                {
                timeStamp =  pValue.StringValue;
                return true;
                }
            
            timeStamp =  String.Empty;
            return false;
            }

        public InterferenceResultView View { get { return m_interferenceResultView; } }

        /// <summary>
        /// Defines the report's EC class with two DateTime properties and an integer Status
        /// carrying six named standard values. The IModelTimeStamp string property is included only
        /// when sync-id mapping is configured. The finished class is then registered in the schema.
        /// </summary>
        internal static void CreateECClass(IECSchema ecSchema)
        {
            ECClass ecClass = new ECClass(ECClassName);
            ecClass.DisplayLabel = Utility.GetLocalizedString ("Text_ReportNodeLabel");

            // Add properties to class           
            InterferenceSchemaHelper.AddProperty(ecClass, StartedAtPropertyName, "StartedAtPropertyDisplayLabel",       ECObjects.ECObjects.DateTimeType);
            InterferenceSchemaHelper.AddProperty(ecClass, EndedAtPropertyName,   "EndedAtPropertyDisplayLabel",         ECObjects.ECObjects.DateTimeType);
        
            IECProperty status   = InterferenceSchemaHelper.AddProperty(ecClass, StatusPropertyName, "ReportStatusPropertyDisplayLabel",            ECObjects.ECObjects.IntegerType);
            // enumValues and enumNames are parallel arrays: entry i of one labels entry i of the
            // other, so both must keep the same length and order.
            int [] enumValues = new int [6]{(int) EngineStatus.Success, (int) EngineStatus.Aborted, (int) EngineStatus.TooManyInterferences, (int) EngineStatus.OutOfMemory, (int) EngineStatus.NotStarted, (int) EngineStatus.Error};
            string [] enumNames = new string [6]{    Utility.GetLocalizedString("EngineStatus_Success"),
                                                     Utility.GetLocalizedString("EngineStatus_Aborted"), 
                                                     Utility.GetLocalizedString("EngineStatus_TooManyInterferences"),
                                                     Utility.GetLocalizedString("EngineStatus_OutOfMemory"),
                                                     Utility.GetLocalizedString("EngineStatus_NotStarted"),
                                                     Utility.GetLocalizedString("EngineStatus_Error")
                                                    };


            // Attaches the localized names to Status so the property pane shows a label instead of
            // the raw integer.
            ECPropertyPane.SetStandardIntValues (status, true, enumNames, enumValues);


            if (ConfigHelper.UseSyncIdMapping)
                InterferenceSchemaHelper.AddProperty(ecClass, IModelTimeStampPropertyName, "IModelTimeStampPropertyDisplayLabel", ECObjects.ECObjects.StringType);


            ecSchema.AddClass(ecClass);
        }
        

        /// <summary>
        /// The report format version is 1.1, separate from the view's 1.0; GetCompatibility
        /// compares it with the highest report version stored in the file.
        /// </summary>
        static internal Version CurrentVersion
            {
            get
                {
                return new Version (1, 1);
                }
            }

        /// <summary>
        /// Any result other than Success, including a swallowed XmlException, clears the EC
        /// instance, so IsValid turns false.
        /// </summary>
        private unsafe ReadStatus ReadXml (XmlReader reader, DgnModelRef* modelRef)
            {
            ReadStatus status = ReadStatus.Error;

            try
                {
                status = ReadXmlUnprotected (reader, modelRef); 
                }
            catch (System.Xml.XmlException)
                {
                }

            if (ReadStatus.Success != status)
                m_ecInstance = null;

            return status;
            }

        /// <summary>
        /// Also links the instance back to this report through ReferenceObject, so code holding the
        /// instance can find its report. The argument must not be null.
        /// </summary>
        void SetECInstance (IECInstance ecInstance)
            {
            m_ecInstance = ecInstance;
            ecInstance.ReferenceObject = this;
            }

        static IECInstance CreateECInstance()
            {
            return GetECClass().CreateInstance();
            }

        private void Invalidate()
            {
            m_ecInstance = null;
            }

        /// <summary>
        /// Maps the same five named statuses as CreateECClass to their localized texts; any other
        /// value, including Error, falls to the Error text.
        /// </summary>
        private static string GetStatusSummary(EngineStatus status)
        {
            switch (status)
            {
                case EngineStatus.Success:
                    return Utility.GetLocalizedString("EngineStatus_Success");

                case EngineStatus.Aborted:
                    return Utility.GetLocalizedString("EngineStatus_Aborted");

                case EngineStatus.TooManyInterferences:
                    return Utility.GetLocalizedString("EngineStatus_TooManyInterferences");

                case EngineStatus.OutOfMemory:
                    return Utility.GetLocalizedString("EngineStatus_OutOfMemory");

                case EngineStatus.NotStarted:
                    return Utility.GetLocalizedString("EngineStatus_NotStarted");

                default:
                    return Utility.GetLocalizedString("EngineStatus_Error");

            }
        }

        /// <summary>
        /// Dereferences the pointer only after confirming there is an instance, so a null pointer
        /// is harmless when the report is invalid.
        /// </summary>
        unsafe void SetStartedAt (DateTime* dateTime) 
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                return;

            instance[StartedAtPropertyName].NativeValue = *dateTime;
            }

        unsafe void SetEndedAt (DateTime* dateTime) 
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                return;

            instance[EndedAtPropertyName].NativeValue = *dateTime;
            }

        /// <summary>
        /// Requires the IModelTimeStamp property to exist in the class, which depends on the
        /// sync-id configuration.
        /// </summary>
        void SetIModelTimeStamp (string timeStamp) 
            {
            IECInstance instance = m_ecInstance;
            if (null == instance)
                return;

            instance[IModelTimeStampPropertyName].StringValue = timeStamp;
            }

        /// <summary>
        /// Returns true when any markup definition was changed.
        /// </summary>
        private bool UpgradeToCurrentVersion()
            {
            return UpgradeMarkupDefinitions();
            }

        /// <summary>
        /// Visits every result even after a change has been found, so all of them get upgraded; the
        /// flag only records whether anything changed.
        /// </summary>
        private bool UpgradeMarkupDefinitions()
            {
            bool bChanged = false;

            foreach (InterferenceResult iInst in m_interferences)
                if (MarkupCreator.UpgradeMarkupDefinitions(iInst, m_job))
                    bChanged = true;

            return bChanged;

            }
        }

        /// <summary>
        /// Static helpers for job names, version compatibility with the active file, and triggering
        /// an iModel sync.
        /// </summary>
        public class InterferenceJobManager
            {
            /// <summary>
            /// Rejects null, empty, leading or trailing whitespace, and any double quote. For
            /// example, "Job 1" passes, while " Job", "Job " and "a\"b" fail.
            /// </summary>
            public static bool IsValidName (string name)
                {
                if (null == name)
                    return false;

                if (1 > name.Length)
                    return false;

                if (char.IsWhiteSpace (name[0]) || char.IsWhiteSpace (name[name.Length-1]))
                    return false;

                if (name.Contains ("\""))
                    return false;
                
                return true;
                }

            public static string GetUntitledName()
                {
                return Utility.GetLocalizedString ("UntitledName");
                }
            
            /// <summary>
            /// With no active file, the result is Compatible. Otherwise majors are checked first,
            /// then minors. Against report 1.1, a stored report at 1.2 gives
            /// SoftwareFeaturesMissing and one at 2.0 gives Incompatible. Both the job check and
            /// the report check must pass for the result to be Compatible.
            /// </summary>
            public static unsafe VersionCompatibility GetCompatibility()
                {
                MSDgnFile* activeFile = DgneCommonFunctions.GetActiveFileHandle();
                if (null == activeFile)
                    return VersionCompatibility.Compatible;

                Version highestReportVersion = DgneCommonFunctions.getHighestVersionPresent (activeFile, InterferenceJobElementHandler.ElementSubtype.InterferenceReport);
                Version currentReportVersion = InterferenceReport.CurrentVersion;
                
                Version highestJobVersion = DgneCommonFunctions.getHighestVersionPresent (activeFile, InterferenceJobElementHandler.ElementSubtype.InterferenceJob);
                Version currentJobVersion = InterferenceJob.CurrentVersion;

                if (highestJobVersion.Major       <= currentJobVersion.Major &&
                    highestReportVersion.Major    <= currentReportVersion.Major)
                    {
                    if (highestJobVersion.Minor       <= currentJobVersion.Minor &&
                        highestReportVersion.Minor    <= currentReportVersion.Minor)
                        return VersionCompatibility.Compatible;
                    else 
                        return VersionCompatibility.SoftwareFeaturesMissing;
                    }
                    
                return VersionCompatibility.Incompatible;
                }

            /// <summary>
            /// Passes false as the second argument to the shared sync routine.
            /// </summary>
            public static void PerformIModelSync (InterferenceReport report)
                {
                DgneCommonFunctions.PerformIModelSync (report, false);
                }
        }
    }
