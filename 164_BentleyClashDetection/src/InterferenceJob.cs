/*
 * Holds the settings for one interference detection run: two element sets, each with a clearance
 * and a self-check flag, plus touching and clustering tolerances, discovery limits, an element
 * clearance property, grouping options and a rule set that is created on first use. Distances are
 * stored in the units of the default model of the job's file. Each distance getter and setter
 * converts between those units and a model the caller passes in. ToString writes a readable Job
 * document. Job settings, element sets and rule sets each have their own serialize and deserialize
 * pair, which exchanges XML strings and returns StatusSuccess or StatusError. ComputeDifferences
 * compares two jobs field by field and returns a set of flags, and each job is bound to an EC
 * instance whose ReferenceObject points back to it.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Bentley.Ustn;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Rules;


namespace Bentley.ClashDetection
{
    // Encapsulates a collection of configurable settings which define a specific interference detection job.
    public partial class InterferenceJob
    {
        #region Class Members
        private string m_name;
        /// <summary>
        /// A GUID string in the default constructor; the copy constructor copies it, so a copy has
        /// the same id as its source.
        /// </summary>
        private string m_instanceId;
        /// <summary>
        /// File whose default model's cache supplies the base units for every stored distance;
        /// copies share this pointer.
        /// </summary>
        private unsafe MSDgnFile* m_file;
        /// <summary>
        /// Clearances are stored in base-cache units, never in the units of the model passed to the
        /// getters and setters.
        /// </summary>
        private double m_clearanceA;
        private double m_clearanceB;
        private bool m_selfCheckA;
        private bool m_selfCheckB;
        private ElementSet m_setA;
        private ElementSet m_setB;
        private bool m_suppressTouching;
        /// <summary>
        /// Both tolerances are in base-cache units, like the clearances.
        /// </summary>
        private double m_touchingTolerance;
        private double m_clusteringTolerance;
        /// <summary>
        /// Both limits start from ConfigHelper in the default constructor and are written and
        /// compared as unsigned integers.
        /// </summary>
        private uint m_discoveryLimit;
        private uint m_pointDiscoveryLimit;
        private bool m_useElementClearance;
        private string m_elementClearanceProperty;
        private InterferenceGroupingOptions m_groupingOptions;
        /// <summary>
        /// Stays null until GetRuleSet builds a default, SetRuleSet assigns one, or
        /// DeserializeRuleSets reads one.
        /// </summary>
        private RuleSetHandle m_ruleSet;

        // Status codes
        private const int StatusSuccess = 0;
        private const int StatusError = 0x8000;

        // XML Element Names
        private const string JobSettingsXmlNode = "JobSettings";
        private const string RuleSetsXmlNode = "RuleSets";
        private const string ElementSetsXmlNode = "ElementSets";
        private const string PropertyXmlNode = "Property";
        private const string TypeXmlAttribute = "type";

        // XML element names
        private const string s_xmlVersionAttribute = "version";
        private const string s_xmlJobElement = "Job";
        private const string s_xmlNameElement = "Name";
        private const string s_xmlSetAElement = "SetA";
        private const string s_xmlSetBElement = "SetB";
        private const string s_xmlSelfCheckElement = "SelfCheck";
        private const string s_xmlClearanceElement = "Clearance";
        private const string s_xmlToleranceElement = "TouchingTolerance";
        private const string s_xmlClusteringToleranceElement = "ClusteringTolerance";
        private const string s_xmlSuppressTouchingElement = "SuppressTouching";
        private const string s_xmlPointDiscoveryLimitElement = "PointDiscoveryLimit";   
        private const string s_xmlDiscoveryLimitElement = "DiscoveryLimit";
        private const string s_xmlElementClearanceElement = "ElementClearance";
        private const string s_xmlClearancePropertyAttribute = "ecPropertyName";
        private const string s_xmlRuleElement = "Rule";
        private const string s_xmlRulesElement = "Rules";
        private const string s_xmlGroupingOptionsElement = "GroupingOptions";

        /// <summary>
        /// The EC instance that represents this job; SetECInstance points its ReferenceObject back
        /// here.
        /// </summary>
        private IECInstance m_ecInstance;
        #endregion

        #region Unit Helpers
        /// <summary>
        /// Resolves the cache of the file's default model; the distance conversions use this as the
        /// "base" side.
        /// </summary>
        private unsafe DgnCache* GetBaseCache (MSDgnFile* file)
        {
            return DgnPlatformHelper.GetDgnCache((DgnFile*)file, DgnPlatformHelper.GetDefaultModelId((DgnFile*)file), true);
        }

        private unsafe DgnCache* GetBaseCache ()
        {
            return GetBaseCache(m_file);
        }

        /// <summary>
        /// Converts a stored base-cache distance into the units of the model's cache for a caller.
        /// </summary>
        private unsafe double ExportUors(double value, DgnModelRef* model)
        {
            return DgnPlatformHelper.ConvertDistance(value, GetBaseCache(), DgnPlatformHelper.GetModelCache(model));
        }

        /// <summary>
        /// Converts a value given in the model's units into base-cache units and assigns it through
        /// the ref only when it changed.
        /// </summary>
        private unsafe void ImportUors(ref double originalValue, double newValue, DgnModelRef* model)
        {
            newValue = DgnPlatformHelper.ConvertDistance(newValue, DgnPlatformHelper.GetModelCache(model), GetBaseCache());

            // Values within 5e-323 of the stored one are ignored, so resetting an equal value
            // leaves the field untouched.
            if (System.Math.Abs(newValue - originalValue) > 5e-323)
                originalValue = newValue;
        }

        #endregion
        #region Job Comparison
        /// <summary>
        /// Sets count as equal when they are the same reference, or when their criteria match after
        /// sorting, so two sets holding the same criteria in a different order do not differ.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        private bool ElementSetsDiffer (ElementSet a, ElementSet b)
        {
            // Two null sets also take this path and count as equal.
            if (a == b)
                return false;

            if (null != a && null != b)
            {
                // A different count is enough to say they differ, and it also keeps the index loop
                // below within both lists.
                if (a.Criteria.Count != b.Criteria.Count)
                    return true;

                // Sorting copies leaves each set's own criteria order untouched.
                CriteriaList aSorted = new CriteriaList (a.Criteria);
                CriteriaList bSorted = new CriteriaList (b.Criteria);

                aSorted.Sort();
                bSorted.Sort();

                for (int i = 0; i < aSorted.Count; ++i)
                {
                    if (!aSorted[i].Equals(bSorted[i]))
                        return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// The handles are compared with Equals only when both are non-null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool RuleSetsDiffer (RuleSetHandle a, RuleSetHandle b)
        {
            if (null != a && null != b)
                return (!a.Equals(b));

            return true;
        }
        #endregion
        #region Xml Serialization
        /// <summary>
        /// Writes one set's element: the optional Clearance, the SelfCheck flag and then the set's
        /// own XML.
        /// </summary>
        private void WriteSetXml (System.Xml.XmlWriter writer, string setName, ElementSet set, double clearance, [MarshalAs(UnmanagedType.U1)] bool selfCheck)
        {
            writer.WriteStartElement(setName);

            // A zero clearance writes no Clearance element, so a missing element means zero.
            if (0 != clearance)
            {
                WriteDistanceElement(writer, s_xmlClearanceElement, clearance);
            }

            // SelfCheck carries its meaning by being present; its text is empty.
            if (selfCheck)
                writer.WriteElementString(s_xmlSelfCheckElement, String.Empty);

            set.WriteXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the active rules of the rule set as Rule elements inside a Rules element.
        /// </summary>
        private void WriteRuleXml (System.Xml.XmlWriter writer)
        {
            // GetRuleSet builds and stores a default rule set if none exists, so even ToString can
            // populate m_ruleSet.
            RuleSetHandle ruleSet = GetRuleSet();
            if (null != ruleSet)
            {
                ECRuleSet rules = ruleSet.EcfRuleSet;

                writer.WriteStartElement(s_xmlRulesElement);

                foreach (ECRule rule in rules.Rules)
                {
                    // Inactive rules are left out, so the document lists only the rules that
                    // apply.
                    if (!rule.Active)
                        continue;

                    writer.WriteElementString(s_xmlRuleElement, rule.ToString());
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Builds the readable Job document that ToString returns; other methods never read it
        /// back.
        /// </summary>
        private void WriteXml (System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(s_xmlJobElement);

            // Job document version - update when any meaningful changes are made to the format
            Version xmlVersion = new Version (1, 1);
            writer.WriteAttributeString(s_xmlVersionAttribute, xmlVersion.ToString());

            writer.WriteElementString(s_xmlNameElement, m_name);

            // SetA and SetB are written in this order, each with its own clearance and self-check
            // flag.
            WriteSetXml(writer, s_xmlSetAElement, m_setA, m_clearanceA, m_selfCheckA);
            WriteSetXml(writer, s_xmlSetBElement, m_setB, m_clearanceB, m_selfCheckB);

            WriteDistanceElement(writer, s_xmlToleranceElement, m_touchingTolerance);
            WriteDistanceElement(writer, s_xmlClusteringToleranceElement, m_clusteringTolerance);

            if (m_suppressTouching)
                writer.WriteElementString(s_xmlSuppressTouchingElement, String.Empty);

            // XmlConvert writes the limits in culture-invariant form.
            writer.WriteElementString(s_xmlDiscoveryLimitElement, XmlConvert.ToString(m_discoveryLimit));
            writer.WriteElementString(s_xmlPointDiscoveryLimitElement, XmlConvert.ToString(m_pointDiscoveryLimit));
            // The clearance property name is written only when element clearance is on.
            if (m_useElementClearance)
            {
                writer.WriteStartElement(s_xmlElementClearanceElement);
                writer.WriteAttributeString(s_xmlClearancePropertyAttribute, m_elementClearanceProperty);
                writer.WriteEndElement();
            }

            WriteRuleXml(writer);

            // Grouping options are written as their integer value, not their name.
            writer.WriteElementString(s_xmlGroupingOptionsElement, XmlConvert.ToString((int) m_groupingOptions));
        }
        #endregion
        #region Public API

        #region Construction

        // Copy constructor
        public unsafe InterferenceJob (InterferenceJob other)
        {
            m_name = other.m_name;
            // The instance id is copied as well, so ComputeDifferences between a copy and its
            // source does not report InstanceId.
            m_instanceId = other.m_instanceId;
            // Only the file pointer is copied; both jobs refer to the same file.
            m_file = other.m_file;
            m_clearanceA = other.m_clearanceA;
            m_clearanceB = other.m_clearanceB;
            m_selfCheckA = other.m_selfCheckA;
            m_selfCheckB = other.m_selfCheckB;
            // Each element set goes through ElementSet's copy constructor, so the copy holds its
            // own set objects.
            m_setA = new ElementSet(other.m_setA);
            m_setB = new ElementSet(other.m_setB);
            m_suppressTouching = other.m_suppressTouching;
            m_touchingTolerance = other.m_touchingTolerance;
            m_clusteringTolerance = other.m_clusteringTolerance;
            m_discoveryLimit = other.m_discoveryLimit;
            m_pointDiscoveryLimit = other.m_pointDiscoveryLimit;
            m_useElementClearance = other.m_useElementClearance;
            m_elementClearanceProperty = other.m_elementClearanceProperty;
            m_groupingOptions = other.m_groupingOptions;
            // The rule set is cloned only when the source has one; otherwise it stays null and
            // GetRuleSet later builds a default.
            if (null != other.m_ruleSet)
                m_ruleSet = other.m_ruleSet.Clone();
            // The cloned EC instance goes through SetECInstance so its ReferenceObject points to
            // the new job and not to the source.
            if (null != other.m_ecInstance)
                SetECInstance(other.m_ecInstance.Clone() as IECInstance);
        }

        // Default constructor
        public unsafe InterferenceJob (string name, MSDgnFile* file)
        {
            m_name = name;
            m_file = file;
            m_clearanceA = 0;
            m_clearanceB = 0;
            m_selfCheckA = false;
            m_selfCheckB = false;
            m_setA = new ElementSet();
            m_setB = new ElementSet();
            // Touching contacts are suppressed by default.
            m_suppressTouching = true;
            
            // get default settings from configfile sets
            m_discoveryLimit = ConfigHelper.InterferenceDiscoveryLimit;
            // The limits and the element-clearance setting come from configuration, so new jobs
            // follow the current settings.
            m_pointDiscoveryLimit = ConfigHelper.InterferencePointDiscoveryLimit;
            m_useElementClearance = ConfigHelper.UseElementClearance;
            m_elementClearanceProperty = ConfigHelper.ElementClearanceProperty;
            m_groupingOptions = InterferenceGroupingOptions.None;
            m_ruleSet = null;
            // Each new job gets a fresh GUID as its instance id.
            m_instanceId = Convert.ToString(System.Guid.NewGuid());

            // The tolerances default to 0.001 and 0.1 meters in base units; with 10000 UORs per
            // meter that gives a touching tolerance of 10 and a clustering tolerance of 1000.
            m_touchingTolerance = UnitsHelper.GetUorPerMeter(GetBaseCache()) * 0.001;
            m_clusteringTolerance = UnitsHelper.GetUorPerMeter(GetBaseCache()) * 0.1;

            // GetECClass has to find the job class in the interference schema here, so
            // CreateECClass must have added it first.
            SetECInstance(CreateECInstance());
        }

        #endregion
        #region Job Comparison
        // Returns a bit field representing all members that differ in this verses other. 
        public unsafe InterferenceJobProperty ComputeDifferences (InterferenceJob other)
        {
            // Comparing a job with itself reports no differences.
            if (other == this)
                return InterferenceJobProperty.None;

            InterferenceJobProperty properties = InterferenceJobProperty.None;

            // Names are compared only when both are non-null.
            if (null != m_name && null != other.m_name && !m_name.Equals(other.m_name))
                properties = InterferenceJobProperty.Name;

            // The id is checked only when this job has one; a null id on the other job then counts
            // as a difference.
            if (null != m_instanceId  &&  !m_instanceId.Equals (other.m_instanceId))
                properties |= InterferenceJobProperty.InstanceId;

            if (m_selfCheckA != other.m_selfCheckA)
                properties |= InterferenceJobProperty.SelfCheckA;
            if (m_selfCheckB != other.m_selfCheckB)
                properties |= InterferenceJobProperty.SelfCheckB;

            // Each of the other job's distances is converted from its own base cache into this
            // job's base cache before the two are compared, so jobs in files with different units
            // compare correctly.
            if (System.Math.Abs (DgnPlatformHelper.ConvertDistance (other.m_clearanceA, other.GetBaseCache(), GetBaseCache()) - m_clearanceA) > 5e-323)
                properties |= InterferenceJobProperty.ClearanceA;
            if (System.Math.Abs (DgnPlatformHelper.ConvertDistance (other.m_clearanceB, other.GetBaseCache(), GetBaseCache()) - m_clearanceB) > 5e-323)
                properties |= InterferenceJobProperty.ClearanceB;

            if (System.Math.Abs(DgnPlatformHelper.ConvertDistance(other.m_touchingTolerance, other.GetBaseCache(), GetBaseCache()) - m_touchingTolerance) > 5e-323)
                properties |= InterferenceJobProperty.TouchingTolerance;
            if (System.Math.Abs(DgnPlatformHelper.ConvertDistance(other.m_clusteringTolerance, other.GetBaseCache(), GetBaseCache()) - m_clusteringTolerance) > 5e-323)
                properties |= InterferenceJobProperty.ClusteringTolerance;

            if (other.m_suppressTouching != m_suppressTouching)
                properties |= InterferenceJobProperty.SuppressTouching;

            if (other.m_useElementClearance != m_useElementClearance)
                properties |= InterferenceJobProperty.UseElementClearance;
            
            // String.Equals treats two null property names as equal.
            if (!String.Equals (other.m_elementClearanceProperty, m_elementClearanceProperty))
                properties |= InterferenceJobProperty.ElementClearanceProperty;

            if (other.m_discoveryLimit != m_discoveryLimit)
                properties |= InterferenceJobProperty.DiscoveryLimit;
            if (other.m_pointDiscoveryLimit != m_pointDiscoveryLimit)
                properties |= InterferenceJobProperty.PointDiscoveryLimit;

            // Element sets and rule sets are compared through the private helpers above.
            if (ElementSetsDiffer(m_setA, other.m_setA))
                properties |= InterferenceJobProperty.ElementSetA;
            if (ElementSetsDiffer(m_setB, other.m_setB))
                properties |= InterferenceJobProperty.ElementSetB;

            if (RuleSetsDiffer(m_ruleSet, other.m_ruleSet))
                properties |= InterferenceJobProperty.RuleSets;

            if (m_groupingOptions != other.m_groupingOptions)
                properties |= InterferenceJobProperty.GroupingOptions;

            return properties;
        }

        #endregion
        #region Public Accessors
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Null is rejected so the Name element and the name comparison always have a
                // value.
                if (null == value)
                    throw new System.ArgumentNullException("Name cannot be set to null");

                m_name = value;
            }
        }
        public string InstanceId
        {
            get
            {
                return m_instanceId;
            }
            set
            {
                // Any value, including null, is accepted here.
                m_instanceId = value;
            }
        }
        public unsafe MSDgnFile* File
        {
            get
            {
                return m_file;
            }
        }
        /// <summary>
        /// The caller's model only decides the output units; the stored value stays in base units.
        /// </summary>
        public unsafe double GetClearanceA (DgnModelRef* model)
        {
            return ExportUors(m_clearanceA, model);
        }
        /// <summary>
        /// The value is read in the model's units and stored in base units.
        /// </summary>
        public unsafe void SetClearanceA (double clearance, DgnModelRef* model)
        {
            ImportUors(ref m_clearanceA, clearance, model);
        }
        public unsafe double GetClearanceB (DgnModelRef* model)
        {
            return ExportUors(m_clearanceB, model);
        }
        public unsafe void SetClearanceB (double clearance, DgnModelRef* model)
        {
            ImportUors(ref m_clearanceB, clearance, model);
        }
        public bool SelfCheckA
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_selfCheckA;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_selfCheckA = value;
            }
        }
        public bool SelfCheckB
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_selfCheckB;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_selfCheckB = value;
            }
        }
        public InterferenceGroupingOptions GroupingOptions
        {
            get
            {
                return m_groupingOptions;
            }
            set
            {
                m_groupingOptions = value;
            }
        }
        /// <summary>
        /// Returns the job's own set, so changes made through it change this job.
        /// </summary>
        public ElementSet ElementSetA
        {
            get
            {
                return m_setA;
            }
        }
        public ElementSet ElementSetB
        {
            get
            {
                return m_setB;
            }
        }
        /// <summary>
        /// Builds the default rule set from the configured templates on first use and keeps a clone
        /// of it.
        /// </summary>
        public RuleSetHandle GetRuleSet()
        {
            if (null == m_ruleSet)
            {
                RuleSetHandle ruleSetHandle = RuleHelper.CreateDefaultRuleSet(ConfigHelper.RuleTemplatePaths, typeof(InterferenceRuleSubject));
                // If building fails, m_ruleSet stays null, the method returns null, and the next
                // call tries again.
                if (null != ruleSetHandle)
                    m_ruleSet = ruleSetHandle.Clone();
            }

            return m_ruleSet;
        }
        /// <summary>
        /// Stores the handle as given; null makes the next GetRuleSet build the default again.
        /// </summary>
        public void SetRuleSet(RuleSetHandle ruleSet)
        {
            m_ruleSet = ruleSet;
        }
        /// <summary>
        /// The value comes back in the units of the given model.
        /// </summary>
        public unsafe double GetTouchingTolerance(DgnModelRef* model)
        {
            return ExportUors(m_touchingTolerance, model);
        }
        /// <summary>
        /// The parameter is taken in the given model's units and converted to base units.
        /// </summary>
        public unsafe void SetTouchingTolerance(double uors, DgnModelRef* model)
        {
            ImportUors(ref m_touchingTolerance, uors, model);
        }

        public unsafe double GetClusteringTolerance(DgnModelRef* model)
        {
            return ExportUors(m_clusteringTolerance, model);
        }
        public unsafe void SetClusteringTolerance(double uors, DgnModelRef* model)
        {
            ImportUors(ref m_clusteringTolerance, uors, model);
        }

        public uint PointDiscoveryLimit
        {
            get { return m_pointDiscoveryLimit; }
            set { m_pointDiscoveryLimit = value; }
        }
        public bool SuppressTouching
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_suppressTouching;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                m_suppressTouching = value;
            }
        }
        public uint DiscoveryLimit
        {
            get
            {
                return m_discoveryLimit;
            }
            set
            {
                m_discoveryLimit = value;
            }
        }
        public bool UseElementClearance
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_useElementClearance;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_useElementClearance = value;
            }
        }
        public string ElementClearanceProperty
        {
            get { return m_elementClearanceProperty; }
            set { m_elementClearanceProperty = value; }
        }

        /// <summary>
        /// Sets the Active flag of every rule at once; this goes through GetRuleSet, so it may
        /// first create the default rule set.
        /// </summary>
        public void ActivateAllRules([MarshalAs(UnmanagedType.U1)] bool activate)
        {
            RuleSetHandle ruleSetHandle = GetRuleSet();
            if (null != ruleSetHandle)
            {
                foreach (ECRule rule in ruleSetHandle.EcfRuleSet.Rules)
                    rule.Active = activate;
            }
        }

        #endregion
        #region Overrides
        /// <summary>
        /// Returns the indented Job document without an XML declaration.
        /// </summary>
        public override string ToString()
        {
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.IndentChars = "  ";
            xmlSettings.OmitXmlDeclaration = true;

            StringBuilder strBuilder = new StringBuilder();
            System.Xml.XmlWriter writer = XmlWriter.Create(strBuilder, xmlSettings);

            WriteXml(writer);

            // Close flushes the writer into the StringBuilder before its text is read.
            writer.Close();

            return strBuilder.ToString();
        }

        #endregion

        #endregion
        #region Internal API

        #region Xml Serialization
        // This function is used to serialize the rulesets to be sent to the UpdateRuleSet function in the scheme class.
        public string SerializeRuleSets()
        {
            // Unlike GetRuleSet, this never creates a default, so a job without a rule set returns
            // null.
            if (null == m_ruleSet)
                return null;

            StringBuilder strBuilder = new StringBuilder();
            XmlWriter writer = Utility.CreateXmlWriter(strBuilder);

            writer.WriteStartElement(RuleSetsXmlNode);

            ECInstanceXmlWriter ecWriter = new ECInstanceXmlWriter();
            // The rule set is written as one EC instance inside the RuleSets element.
            IECInstance rsInstance = m_ruleSet.ConstructInstance();
            ecWriter.Serialize(writer, rsInstance);

            writer.WriteEndElement();
            writer.Close();

            return strBuilder.ToString();
        }

        // This function is used to deserialize the rulesets that are sent from the scheme Ruleset dialogs.
        public int DeserializeRuleSets(string serialXml)
        {
            // An empty or whitespace string returns StatusError; a null string would throw on
            // Trim.
            if (serialXml.Trim().Length == 0)
                return StatusError;

            StringReader strReader = new StringReader(serialXml);
            XmlReader reader = XmlReader.Create(strReader);
            reader.Read();

            // An optional XML declaration is skipped so the first node checked is the root
            // element.
            if (reader.NodeType.Equals(XmlNodeType.XmlDeclaration))
                reader.Read();

            // The root element must be RuleSets, which matches what SerializeRuleSets writes.
            if (!reader.Name.Equals(RuleSetsXmlNode))
                return StatusError;

            reader.Read();

            // The rule schema locater is registered before the EC reader runs so the reader can
            // resolve the RuleSet class.
            IECSchemaLocater locater = new Bentley.Rules.RuleSchemaLocater();
            Bentley.ECObjects.ECObjects.AddSchemaLocater(locater);

            ECInstanceXmlReader ecReader = new ECInstanceXmlReader();
            // Nodes are skipped until the first element named RuleSet, or until the end of input.
            while (!reader.EOF && !reader.Name.Equals("RuleSet"))
                reader.Read();

            IECInstance rsInstance = null;
            // ReadOuterXml hands the whole RuleSet element, including its start and end tags, to
            // the EC reader.
            if (!reader.EOF)
            {
                rsInstance = ecReader.Deserialize(reader.ReadOuterXml());
            }

            // When no RuleSet is found the current rule set is kept and the method still returns
            // StatusSuccess.
            if (null != rsInstance)
                m_ruleSet = new RuleSetHandle(rsInstance, typeof(InterferenceRuleSubject));

            return StatusSuccess;
        }

        /// <summary>
        /// Matches the version attribute WriteXml writes on the Job element.
        /// </summary>
        internal static Version CurrentVersion
        {
            get
            {
                return new Version(1, 1);
            }
        }

        // Called from scheme/job settings dialog
        internal int SetJobProperty(InterferenceJobProperty jobProperty, string serialXml)
        {
            object deserializedProperty;

            // Each case reads the fragment with XmlSerializer into the field's type and assigns it
            // directly, with no unit conversion, so distances must already be in base units.
            switch (jobProperty)
            {
                case InterferenceJobProperty.UseElementClearance:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(bool));
                    m_useElementClearance = (bool)deserializedProperty;
                    break;
                case InterferenceJobProperty.SelfCheckA:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(bool));
                    m_selfCheckA = (bool)deserializedProperty;
                    break;
                case InterferenceJobProperty.SelfCheckB:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(bool));
                    m_selfCheckB = (bool)deserializedProperty;
                    break;
                case InterferenceJobProperty.ClearanceA:
                    // A malformed fragment makes XmlSerializer throw rather than return
                    // StatusError.
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(double));
                    m_clearanceA = (double)deserializedProperty;
                    break;
                case InterferenceJobProperty.ClearanceB:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(double));
                    m_clearanceB = (double)deserializedProperty;
                    break;
                case InterferenceJobProperty.TouchingTolerance:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(double));
                    m_touchingTolerance = (double)deserializedProperty;
                    break;

                case InterferenceJobProperty.ClusteringTolerance:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(double));
                    m_clusteringTolerance = (double)deserializedProperty;
                    break;
                case InterferenceJobProperty.SuppressTouching:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(bool));
                    m_suppressTouching = (bool)deserializedProperty;
                    break;
                case InterferenceJobProperty.ElementClearanceProperty:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(string));
                    string elementClearanceProperty = (string)deserializedProperty;
                    m_elementClearanceProperty = elementClearanceProperty;
                    break;
                case InterferenceJobProperty.DiscoveryLimit:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(uint));
                    uint dl = (uint)deserializedProperty;
                    m_discoveryLimit = dl;
                    break;
                case InterferenceJobProperty.PointDiscoveryLimit:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(uint));
                    uint pdl = (uint)deserializedProperty;
                    m_pointDiscoveryLimit = pdl;
                    break;
                  case InterferenceJobProperty.GroupingOptions:
                    deserializedProperty = XmlStringToProperty(serialXml, typeof(InterferenceGroupingOptions));
                      m_groupingOptions = (InterferenceGroupingOptions)deserializedProperty;
                    break;
                // Name, InstanceId, element sets and rule sets cannot be set this way and return
                // StatusError.
                default:
                    return StatusError;
            }

            return StatusSuccess;
        }

        // Persist Job Settings Only - used by Scheme controller to update scheme settings
        internal unsafe string SerializeJobSettings(MSDgnFile* file)
        {
            // The distances are converted into the units of this file's default model before they
            // are written.
            DgnCache* fileCache = GetBaseCache(file);
            DgnCache* baseCache = GetBaseCache();
            // If either cache cannot be resolved, the result is an empty string and not a
            // JobSettings element.
            if (null == fileCache || null == baseCache)
                return string.Empty;

            StringBuilder strBuilder = new StringBuilder();
            XmlWriter writer = Utility.CreateXmlWriter(strBuilder);

            writer.WriteStartElement(JobSettingsXmlNode);

            // WriteRaw inserts each fragment as markup, so each Property element nests directly
            // inside JobSettings.
            writer.WriteRaw(PropertyToXmlString(m_selfCheckA, InterferenceJobProperty.SelfCheckA));
            writer.WriteRaw(PropertyToXmlString(m_selfCheckB, InterferenceJobProperty.SelfCheckB));
            // Example: with base and file caches of 10000 and 1000 UORs per meter, a stored
            // clearance of 500 is written as 50.
            writer.WriteRaw(
            PropertyToXmlString(DgnPlatformHelper.ConvertDistance(m_clearanceA, baseCache, fileCache), InterferenceJobProperty.ClearanceA));
            writer.WriteRaw(
                PropertyToXmlString(DgnPlatformHelper.ConvertDistance(m_clearanceB, baseCache, fileCache), InterferenceJobProperty.ClearanceB));
            writer.WriteRaw(
                PropertyToXmlString(DgnPlatformHelper.ConvertDistance(m_touchingTolerance, baseCache, fileCache), InterferenceJobProperty.TouchingTolerance));
            writer.WriteRaw(
                PropertyToXmlString(DgnPlatformHelper.ConvertDistance(m_clusteringTolerance, baseCache, fileCache), InterferenceJobProperty.ClusteringTolerance));
            writer.WriteRaw(PropertyToXmlString(m_suppressTouching, InterferenceJobProperty.SuppressTouching));
            writer.WriteRaw(PropertyToXmlString(m_useElementClearance, InterferenceJobProperty.UseElementClearance));
            writer.WriteRaw(PropertyToXmlString(m_elementClearanceProperty, InterferenceJobProperty.ElementClearanceProperty));
            writer.WriteRaw(PropertyToXmlString(m_discoveryLimit, InterferenceJobProperty.DiscoveryLimit));
            writer.WriteRaw(PropertyToXmlString(m_pointDiscoveryLimit, InterferenceJobProperty.PointDiscoveryLimit));
            // Grouping options and the two limits use the same Property form as the other
            // settings, tagged with the numeric property value.
            writer.WriteRaw(PropertyToXmlString(m_groupingOptions, InterferenceJobProperty.GroupingOptions));

            writer.WriteEndElement();
            writer.Close();

            return strBuilder.ToString();
        }

        // Restore Job Settings Only - used by SchemeController to persist settings back to the ECF
        internal int DeserializeJobSettings(string serialXml)
        {
            // Reads a JobSettings fragment as written by SerializeJobSettings and applies each
            // Property element through SetJobProperty.
            StringReader strReader = new StringReader(serialXml);
            XmlReader reader = XmlReader.Create(strReader);
            reader.Read();

            if (reader.NodeType.Equals(XmlNodeType.XmlDeclaration))
                reader.Read();

            // The root must be JobSettings; anything else returns StatusError before any field
            // changes.
            if (!reader.Name.Equals(JobSettingsXmlNode))
                return StatusError;

            reader.Read();

            while (!reader.EOF)
            {
                // Only Property elements that have a type attribute are applied; any other node is
                // stepped over.
                if (reader.Name.Equals(PropertyXmlNode) && reader.MoveToAttribute(TypeXmlAttribute))
                {
                    // Enum.Parse accepts the numeric string that the "d" format wrote; an unknown
                    // name throws.
                    InterferenceJobProperty interferenceJobProperty = (InterferenceJobProperty)Enum.Parse(typeof(InterferenceJobProperty), reader.Value);
                    reader.MoveToElement();
                    // ReadInnerXml returns the serialized value and moves the reader past the
                    // Property element, so the loop moves on; SetJobProperty's status is not
                    // checked.
                    SetJobProperty(interferenceJobProperty, reader.ReadInnerXml());
                }
                else
                {
                    reader.Read();
                }
            }

            // Returns StatusSuccess once the reader reaches the end, even if some properties were
            // not recognized.
            return StatusSuccess;
        }

        /// <summary>
        /// Writes set A and then set B inside one ElementSets element; DeserializeElementSets
        /// relies on this order.
        /// </summary>
        internal string SerializeElementSets()
        {
            StringBuilder strBuilder = new StringBuilder();
            XmlWriter writer = Utility.CreateXmlWriter(strBuilder);

            // The writer is closed even if a set fails to write.
            try
            {
                writer.WriteStartElement(ElementSetsXmlNode);
                m_setA.WriteXml(writer);
                m_setB.WriteXml(writer);
                writer.WriteEndElement();
            }
            finally
            {
                writer.Close();
            }

            return strBuilder.ToString();
        }
        /// <summary>
        /// Loads both sets back by position: the first child goes to set A and the second to set B.
        /// </summary>
        internal int DeserializeElementSets(string serialXml)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching any external resources while
            // loading.
            doc.XmlResolver = null;
            doc.LoadXml(serialXml);
            XmlNode rootElement = doc.DocumentElement;

            if (!rootElement.Name.Equals(ElementSetsXmlNode))
                return StatusError;

            // Exactly two child nodes are required; ChildNodes also counts comments and text, so
            // an extra node of any kind returns StatusError.
            if (2 != rootElement.ChildNodes.Count)
                return StatusError;

            // Each set reads from a reader over its own child node, so one set cannot read into
            // the other.
            XmlNodeReader reader = new XmlNodeReader(rootElement.ChildNodes[0]);
            m_setA.ReadXml(reader);
            reader.Close();
            reader = new XmlNodeReader(rootElement.ChildNodes[1]);
            m_setB.ReadXml(reader);
            reader.Close();

            return StatusSuccess;
        }
        /// <summary>
        /// Wraps any value in a Property element whose type attribute holds the numeric value of
        /// jobProperty; a null prop throws on GetType.
        /// </summary>
        internal string PropertyToXmlString(object prop, InterferenceJobProperty jobProperty)
        {
            StringBuilder strBuilder = new StringBuilder();
            XmlWriter writer = Utility.CreateXmlWriter(strBuilder);

            // The serializer is built from the value's runtime type, for example bool for
            // SelfCheckA or uint for DiscoveryLimit.
            XmlSerializer serializer = new XmlSerializer(prop.GetType());

            writer.WriteStartElement(PropertyXmlNode);
            // The "d" format writes the enum's number rather than its name.
            writer.WriteAttributeString(TypeXmlAttribute, Enum.Format(typeof(InterferenceJobProperty), jobProperty, "d"));
            serializer.Serialize(writer, prop);
            writer.WriteEndElement();

            writer.Close();

            return strBuilder.ToString();
        }

        /// <summary>
        /// Turns one serialized value back into an object of propType; SetJobProperty then casts
        /// the result to that type.
        /// </summary>
        internal object XmlStringToProperty(string xmlString, Type propType)
        {
            StringReader strReader = new StringReader(xmlString);
            XmlReader reader = XmlReader.Create(strReader);

            XmlSerializer serializer = new XmlSerializer(propType);

            // Throws if the XML does not match propType.
            object propObj = serializer.Deserialize(reader);

            reader.Close();

            return propObj;
        }

        #endregion

        #region Sighting Support
        /// <summary>
        /// Name of the EC class that represents jobs in the interference schema.
        /// </summary>
        public const string ECClassName = "InterferenceJob";
        /// <summary>
        /// Binds the instance to this job; a null instance would throw when ReferenceObject is set.
        /// </summary>
        private void SetECInstance (IECInstance ecInstance)
        {
            m_ecInstance = ecInstance;
            // ReferenceObject lets code holding only the EC instance reach this job.
            ecInstance.ReferenceObject = this;
        }
        /// <summary>
        /// Creates a new instance of the job class found through GetECClass.
        /// </summary>
        private static IECInstance CreateECInstance()
        {
            return GetECClass().CreateInstance();
        }
        /// <summary>
        /// Adds an empty class named ECClassName to the given schema; this has to happen before
        /// GetECClass can find it.
        /// </summary>
        internal static void CreateECClass (IECSchema ecSchema)
        {
            IECClass ecClass = new ECClass(ECClassName);
            ecSchema.AddClass(ecClass);
        }
        /// <summary>
        /// Looks up the job class by name in the schema from InterferenceSchemaHelper.
        /// </summary>
        public static IECClass GetECClass ()
        {
            return InterferenceSchemaHelper.GetECSchema()[ECClassName];
        }
        public IECInstance GetECInstance ()
        {
            return m_ecInstance;
        }
        #endregion

        #endregion
    }
}
