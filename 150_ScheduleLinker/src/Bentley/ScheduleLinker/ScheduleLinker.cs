/*
 * Keeps a named rule set for linking schedule tasks, stores it as an EC settings instance written
 * to and read from XML, and runs it against a schedule. Validate first checks that a schedule
 * exists, that at least one rule is active and that every rule has all its parameters set. Only
 * then does it build and validate a workflow rule set from the EC rules. Link calls Validate
 * itself and feeds the workflow rule set and validation that this call stores into a new
 * RuleEngine before it walks the tasks. WriteToStream and ReadFromStream round-trip the name and
 * rule set through CreateLinkerSettingsECInstance and UpdateLinkerSettingsFromECInstance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.DGNECPlugin;
using Bentley.Rules;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Workflow.Activities.Rules;
using System.Workflow.ComponentModel.Compiler;
using System.IO;
using Bentley.Ustn;
using RuleChainingBehavior = Bentley.Rules.RuleChainingBehavior;

namespace Bentley.ScheduleLinker
{
    internal partial class ScheduleLinker
    {
        #region Member Variables
        private string                              m_name;
        private ECRuleSet                           m_ruleSet;
        /// <summary>
        /// Only Validate sets this field and m_ruleValidation, and it overwrites both even when
        /// workflow validation fails; Link uses them right after its own Validate call.
        /// </summary>
        private RuleSet                             m_wfRuleSet;
        private RuleValidation                      m_ruleValidation;
        /// <summary>
        /// Link creates a new engine on every call, from the workflow rule set and validation of
        /// that call's Validate.
        /// </summary>
        private RuleEngine                          m_ruleEngine;
        #endregion

        #region Utility
        /// <summary>
        /// The name goes into its own property, and the rule set is turned into an instance whose
        /// top-level values are copied one by one into the settings class's rule-set struct.
        /// </summary>
        private IECInstance CreateLinkerSettingsECInstance()
        {
            IECSchema schema = ScheduleLinkerSchemaLocater.Schema;
            IECClass settingsClass = schema[ScheduleLinkerSchemaLocater.SETTINGS_ECCLASS_NAME];
            IECInstance result = settingsClass.CreateInstance();

            result[ScheduleLinkerSchemaLocater.SETTINGS_NAME_PROPERTY].StringValue = m_name;

            IECInstance ruleSetInstance = m_ruleSet.ConstructRuleSetInstance();
            IECStructValue ruleSetStructValue = (IECStructValue)result[ScheduleLinkerSchemaLocater.SETTINGS_RULESET_PROPERTY];
            foreach (IECPropertyValue pv in ruleSetInstance)
            {
                // ruleSetInstance is passed as the source, so array elements are looked up there
                // by their indexed access strings and written into the struct under the same
                // strings.
                Utility.CopyPropertyValue(pv.AccessString, pv, ruleSetStructValue, ruleSetInstance);
            }

            return result;

        }
        /// <summary>
        /// Returns false only for a null instance. A missing name property keeps the current name,
        /// and a missing rule-set struct keeps the current rule set but still returns true.
        /// </summary>
        private bool UpdateLinkerSettingsFromECInstance(IECInstance settingsInstance)
        {
            if (null == settingsInstance)
                return false;

            IECPropertyValue pv = settingsInstance[ScheduleLinkerSchemaLocater.SETTINGS_NAME_PROPERTY];
            if (null != pv)
            {
                // This assigns the field directly rather than going through the Name setter, so an
                // empty stored name is kept as it is.
                m_name = pv.StringValue;
            }


            // A null property value casts to null and is handled below, but a value that is not a
            // struct makes this cast throw.
            IECStructValue ecRuleSet = (IECStructValue)settingsInstance[ScheduleLinkerSchemaLocater.SETTINGS_RULESET_PROPERTY];
            if (null == ecRuleSet)
            {
                return true;
            }

            // Replaces the whole rule set, so a reference taken earlier from RuleSet still points
            // to the old one.
            m_ruleSet = new ECRuleSet(ecRuleSet);

            return true;
        }
        #endregion

        #region Construction
        public ScheduleLinker()
        {
            m_name = Localization.GetString("Text_Unnamed");

            String unlocalizedRuleSetName = Localization.GetString("Text_ScheduleLinkingRulesName");
            String unlocalizedRuleSetDescription = Localization.GetString("Text_ScheduleLinkingRulesDescription");

            // The default rule set has no rules, so a new object fails Validate with the
            // no-active-rule message until rules are added.
            m_ruleSet = new ECRuleSet(unlocalizedRuleSetName, unlocalizedRuleSetDescription, RuleChainingBehavior.None, new List<ECRule>());
            return;
        }

        /// <summary>
        /// The name of a ScheduleLinker object.
        /// </summary>
        /// <value>
        /// An unvalidated <see cref="Name"/> will be changed to a non-null or empty
        /// string if it is null or empty.
        /// </value>
        public string Name
        {
            get { return m_name; }
            set
            {
                // Assigning null or "" stores the localized unnamed text instead, so values set
                // through this setter are never empty.
                if (string.IsNullOrEmpty(value))
                    value = Localization.GetString("Text_Unnamed");

                m_name = value; 
            }
        }

        /// <summary>
        /// The rule set that will be executed when this schedule linker object
        /// is used to update task data.
        /// </summary>
        /// <returns>
        /// A reference to the ECRuleSet that this object owns.
        /// </returns>
        public ECRuleSet RuleSet { get { return m_ruleSet; } }

        #endregion

        /// <summary>
        /// A caller's collection is cleared and reused, and null gets a private collection whose
        /// messages are lost. Pre-validation keeps checking after a failure, so one call can report
        /// a missing schedule, every rule lacking replacements and no active rule together.
        /// </summary>
        public bool Validate(ValidationErrorCollection messages)
        {
            if (null == messages)
                messages = new ValidationErrorCollection();
            else
                messages.Clear();

            // The provider is disposed on every return from this block.
            using (ActiveScheduleProvider asp = new ActiveScheduleProvider())
            {
                #region Pre-validation
                bool isValid = true;

                // Ensure that schedule data is present
                if (!asp.HasSchedule)
                {
                    messages.Add(new ValidationError(Localization.GetString("Message_NoSchedule"), 0));
                    isValid = false;
                }

                // At least one rule should be active
                bool hasActiveRule = false;

                // All rules must have their replacements set
                foreach (ECRule rule in m_ruleSet.Rules)
                {
                    // Inactive rules still have to pass the parameter check below.
                    if (rule.Active)
                        hasActiveRule = true;

                    if (!rule.HasAllParametersSet())
                    {
                        isValid = false;
                        messages.Add(new ValidationError(Localization.GetString("Message_RuleMissingReplacements", rule.Name), 0));
                    }
                }

                // At least one rule must be active in the rule set
                if (!hasActiveRule)
                {
                    messages.Add(new ValidationError(Localization.GetString("Message_NoActiveRules"), 0));
                    isValid = false;
                }

                if (!isValid)
                    return false;
                #endregion Pre-validation

                #region Validate Using Workflow
                // Building the workflow rules can throw; the inner message is logged before the
                // outer one, and the caller gets one generic message.
                try
                {
                    m_wfRuleSet = RuleFactory.CreateRuleSet(m_ruleSet);
                }
                catch (Exception e)
                {
                    if (null != e.InnerException)
                        ScheduleLinkerAddIn.Log.error(e.InnerException.Message);

                    ScheduleLinkerAddIn.Log.error(e.Message);
                    messages.Add(new ValidationError(Localization.GetString("Message_UnableToCreateWorkflowRules"), 0));

                    return false;
                }

                // Rules are validated against TaskRuleSubject, and the workflow errors are
                // appended after any earlier messages.
                m_ruleValidation = new RuleValidation(typeof(TaskRuleSubject), null);
                isValid = m_wfRuleSet.Validate(m_ruleValidation);
                messages.AddRange(m_ruleValidation.Errors);

                return isValid;
                #endregion
            }
        }

        /// <summary>
        /// Returns true once the XML is written; the stream is left open for the caller to close.
        /// </summary>
        public bool WriteToStream(Stream stream)
        {
            IECInstance linkerSettings = CreateLinkerSettingsECInstance();
            if (null == linkerSettings)
                return false;

            System.Xml.XmlWriterSettings s = new System.Xml.XmlWriterSettings();
            // With CloseOutput false, closing the writer below leaves the caller's stream open.
            s.CloseOutput = false;
            s.Indent = true;
            s.IndentChars = "  ";

            System.Xml.XmlWriter f = System.Xml.XmlWriter.Create(stream, s);        // the filestream owns the file, so the writer can't/shouldn't take ownership of it
            Bentley.ECObjects.XML.ECInstanceXmlWriter w = new Bentley.ECObjects.XML.ECInstanceXmlWriter();
            w.Serialize(f, linkerSettings);

            // Closing flushes the buffered XML into the stream; without it the output could be cut
            // short.
            f.Close();

            return true;
        }

        /// <summary>
        /// Deserializes with the settings schema and applies the instance only when its class
        /// passes Is against the settings class. Otherwise it returns false and leaves the name and
        /// rule set unchanged.
        /// </summary>
        public bool ReadFromStream(Stream stream)
        {
            Bentley.ECObjects.XML.ECInstanceXmlReader r = new Bentley.ECObjects.XML.ECInstanceXmlReader(ScheduleLinkerSchemaLocater.Schema);
            IECInstance result = r.Deserialize(stream);

            if (null != result && null != result.ClassDefinition
            && result.ClassDefinition.Is(ScheduleLinkerSchemaLocater.Schema[ScheduleLinkerSchemaLocater.SETTINGS_ECCLASS_NAME]))
            {
                return UpdateLinkerSettingsFromECInstance(result);
            }

            return false;
        }

        /// <summary>
        /// Validation messages are dropped here and only a debug line is logged, so callers that
        /// need reasons should call Validate themselves first.
        /// </summary>
        public unsafe bool Link(IAnimationScheduleData* schedule, DgnModelRef *rootModel, UpdateDelegate updateFunc)
        {
            if (!Validate(null))
            {
                ScheduleLinkerAddIn.Log.debug("ScheduleLinker::Link called with invalid rules");
                return false;
            }

            try
            {
                m_ruleEngine = new RuleEngine(m_wfRuleSet, m_ruleValidation);
            }
            catch (System.Exception e)
            {
                // A failure to build the engine is logged at info level and turns into a plain
                // false.
                ScheduleLinkerAddIn.Log.info("Failed to create RuleEngine: {0}", e.Message);
                return false;
            }

            return TraverseTasksForRuleEvaluation(schedule, rootModel, updateFunc);
        }
    }
}
