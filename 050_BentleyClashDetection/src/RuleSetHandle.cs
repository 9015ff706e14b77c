using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Bentley.Rules;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;

using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities.Rules;

namespace Bentley.ClashDetection
{
    //=======================================================================================
    //! Wrapping class for an ECRuleSet
    /// <summary>
    /// Provides the wrapping for an <see cref="Bentley.Rules.ECRuleSet"/>that can be used at runtime
    /// to run the rules associated with the ECRuleSet.
    /// </summary>
    /// <remarks>
    /// This object encapsulates the ECRuleSet and also maintains the necessary runtime information
    /// to actually run the rules. The actual rules are wrapped up in a <see cref="System.Workflow.Activities.Rules.RuleSet"/> object
    /// that is stored within this object. Also, the <see cref="System.Workflow.Activities.Rules.RuleValidation"/> and
    /// <see cref="System.Workflow.Activities.Rules.RuleEngine"/> is stored within this object.
    /// </remarks>
    /// 
    public partial class RuleSetHandle : System.IComparable<RuleSetHandle>, System.IEquatable<RuleSetHandle>, System.ICloneable
    {
        private System.Type m_ruleSubjectType;
        private ECRuleSet m_ecRuleSet;
        private RuleSet m_wfRuleSet;
        private RuleValidation m_ruleValidation;
        private RuleEngine m_ruleEngine;
        private RuleSetPurpose m_purpose;
        private int m_priority;
        private IList<string> m_applicableSchemaFullNames = null;
    
        /// <summary>
        /// Static initializer that will initialize dependencies before any RuleSetHandle instances get created.
        /// </summary>
        static RuleSetHandle ()
        {
            // Runs once, before the first handle is built, so RuleFactory and the rule types are
            // ready for Create.
            RuleHelper.Initialize ();
        }
    
        internal RuleSetHandle ( RuleSetHandle other )
        {
            // Create builds a fresh RuleValidation and Update clears the engine, so the engine and
            // validation of the source must be copied only after Create returns. Otherwise the
            // copy would lose a validated engine.
            Create ( other.ConstructInstance (), other.m_ruleSubjectType );
            // The engine and validation are shared with the source, not rebuilt. A later Validate
            // on either handle replaces only that handle's reference.
            m_ruleEngine = other.m_ruleEngine;
            m_ruleValidation = other.m_ruleValidation;
        }
    
        internal RuleSetHandle ( ECRuleSet ecRuleSet, System.Type ruleSubjectType )
        {
            Create ( ecRuleSet, ruleSubjectType );
        }
    
        /// <summary>
        /// The main <see cref="RuleSetHandle"/> constructor, which takes a <see cref="IECInstance"/>. Usually
        /// because this instance is rule set instance that was read from a ruleset file.  The content of this instance is then used to initialize this <see cref="RuleSetHandle"/>.
        /// </summary>
        public RuleSetHandle ( IECInstance instance, System.Type ruleSubjectType )
        {
            Create ( instance, ruleSubjectType );
        }
    
        /// <summary>
        /// Creates a new instance of the <see cref="RuleSetHandle"/> based on the name of the rule set handle file.
        /// </summary>
        /// <param name="ruleSetFileInfo">The path name to the the rule set handle file that should be loaded.</param>
        /// <param name="appendRulesFoundToRuleSet"><c>true</c> to append all of the individual ECRules that were read from the files. <c>false</c> to only read the rule set handle found at the {app}/RuleTemplates directory.</param>
        /// <returns>
        /// A new instance of the <see cref="RuleSetHandle"/> or <c>null</c> if the ruleSetFileInfo does not exist, 
        /// or is not of the proper definition.
        /// </returns>
        internal static RuleSetHandle CreateFromFile ( FileInfo ruleSetFileInfo, System.Type ruleSubjectType, bool appendRulesFoundToRuleSet )
        {
            ECRuleSet ecRuleSet = RuleSetHandle.DeserializeECRuleSet ( ruleSetFileInfo, appendRulesFoundToRuleSet );
            if ( null == ecRuleSet)
                return null;
        
            RuleSetHandle ruleSetHandle = null;
            try
            {
                // Exceptions from Create, including null arguments, are turned into a shown error
                // and a null result.
                ruleSetHandle = new RuleSetHandle ( ecRuleSet, ruleSubjectType );
            }
            catch ( Exception e )
            {
                Utility.ShowLocalizedErrorMessage ( Utility.GetLocalizedString ( "Message_RulesValidationError" ),
                                                           Utility.BuildFullExceptionMessage ( e ), false );
                return null;
            }
            return ruleSetHandle;
        }
    
        /// <summary>
        /// Creates a new instance of the <see cref="RuleSetHandle"/> based on the name of the rule set handle file.
        /// </summary>
        /// <param name="ruleSetPathName">The path name to the the rule set handle file that should be loaded.</param>
        /// <param name="appendRulesFoundToRuleSet"><c>true</c> to append all of the individual ECRules that were read from the files. <c>false</c> to only read the rule set handle found at the {app}/RuleTemplates directory.</param>
        /// <returns>
        /// A new instance of the <see cref="RuleSetHandle"/> or <c>null</c> if the ruleSetFileName does not exist, 
        /// or is not of the proper definition.
        /// </returns>
        internal static RuleSetHandle CreateFromFile ( string ruleSetPathName, System.Type ruleSubjectType, bool appendRulesFoundToRuleSet )
        {
            FileInfo inFileInfo = new FileInfo ( ruleSetPathName);
            if ( !inFileInfo.Exists )
            {
                Utility.ShowLocalizedErrorMessage (
                        string.Format ( Utility.GetLocalizedString ( "Message_CouldNotCreateRuleSetFromFile" ), inFileInfo.FullName ),
                        null, false );
                return null;
            }
        
            return RuleSetHandle.CreateFromFile ( inFileInfo, ruleSubjectType, appendRulesFoundToRuleSet );
        }
    
        /// <summary>
        /// The rule subject type used to create instances of this rule set.
        /// </summary>
        internal System.Type RuleSubjectType
        {
            get { return m_ruleSubjectType; }
        }

        /// <summary>
        /// Creates this wrapped object from the passed in ECRuleSet instance.
        /// </summary>
        private void Create( ECRuleSet ecRuleSet, System.Type ruleSubjectType )
        {
            if (null == ecRuleSet)
                throw new ArgumentNullException("ecRuleSet");
        
            if (null == ruleSubjectType)
                throw new ArgumentNullException("ruleSubjectType");
        
            m_ecRuleSet = ecRuleSet;
        
            // A fresh validation is tied to the subject type, so rules are checked against the
            // members of that type.
            m_ruleValidation = new System.Workflow.Activities.Rules.RuleValidation ( ruleSubjectType, null );
        
            m_ruleSubjectType = ruleSubjectType;
        
            // Update parses purpose, priority and schema names from the context and builds the
            // workflow rule set. Errors are shown rather than thrown, except those from the
            // constructor's own checks.
            Update();
        }
    
        //! Create from an IECInstance
        private void Create(IECInstance instance, System.Type ruleSubjectType)
        {
            if (null == instance)
                throw new ArgumentNullException("instance");
        
            ECRuleSet ecRuleSet = new ECRuleSet( (IECNamedValueContainer) instance );
            Create(ecRuleSet, ruleSubjectType);
        }
    
        #region Serialization related functions
    
        /// <summary>
        /// Create an instance of the ECRuleSet class.
        /// </summary>
        private static ECRuleSet DeserializeECRuleSet( FileInfo ruleSetFileInfo, bool appendRulesFoundToRuleSet )
        {
            ECRuleSet ruleSet = null;
            try
            {
                 ruleSet = new ECRuleSet ( (IECNamedValueContainer) DeserializeECInstance ( ruleSetFileInfo ) );
            }
            catch (System.Exception e)
            {
                Utility.ShowLocalizedErrorMessage (
                string.Format( Utility.GetLocalizedString ( "Message_CouldNotCreateRuleSetFromFile" ), ruleSetFileInfo.FullName ),
                    Utility.BuildFullExceptionMessage(e), false );
                return null;
            }
        
            // Should we append all rules found along with the ruleset?
            if ( !appendRulesFoundToRuleSet )
                return ruleSet;
        
            // Read all ECRules found in the directory and add them to the ruleset.
            FileInfo[] ruleFileInfos = ruleSetFileInfo.Directory.GetFiles ( "*.Rule.xml", SearchOption.TopDirectoryOnly );
            if ( ruleFileInfos.Length > 0 )
            {
                for ( int i = 0; i < ruleFileInfos.Length; i++ )
                {
                    ECRule ecRule = DeserializeECRule ( ruleFileInfos [ i ] );
                    // Unreadable rule files are reported and skipped, so one bad file does not
                    // stop the rule set from loading.
                    if ( null != ecRule )
                        ruleSet.Rules.Add ( ecRule );
                }
            }
        
            return ruleSet;
        }
    
        /// <summary>
        /// Create an instance of the ECRule class.
        /// </summary>
        private static ECRule DeserializeECRule ( FileInfo ruleFileInfo )
        {
            try
            {
                return new ECRule ( (IECNamedValueContainer) DeserializeECInstance ( ruleFileInfo ) );
            }
            catch (System.Exception e)
            {
                Utility.ShowLocalizedErrorMessage (
                                string.Format( Utility.GetLocalizedString ( "Message_CouldNotCreateRuleFromFile" ), ruleFileInfo.FullName ),
                                Utility.BuildFullExceptionMessage(e), false );
                return null;
            }
        }
    
        /// <summary>
        /// Create an instance of an IECInstance.
        /// </summary>
        private static IECInstance DeserializeECInstance(FileInfo ruleFileInfo)
        {
            FileStream fileStream = null;
            IECInstance instance = null;
        
            try
            {
                // The stream is always disposed, even when deserialization throws. The exception
                // still reaches the caller.
                fileStream = new FileStream ( ruleFileInfo.FullName, FileMode.Open, FileAccess.Read );
                instance = new ECInstanceXmlStreamReader ( fileStream ).Deserialize ();
            }
            finally
            {
                if ( null != fileStream )
                    fileStream.Dispose ();
            }
            return instance;
        }
    
        #endregion


        /// <summary>
        /// Checks if this ECRule Set contains a rule with the passed in name.
        /// </summary>
        /// <param name="ruleName">The name of rule that should be found within this rule set.</param>
        /// <returns>
        /// <c>true</c> if this ruleset contains a rule with the passed in name.
        /// </returns>
        private bool ContainsRuleWithName ( string ruleName )
        {
            foreach ( ECRule ecRule in m_ecRuleSet.Rules )
            {
                // The comparison is ordinal and case-sensitive, unlike the context name checks, so
                // "Check" and "check" are different rules.
                if ( 0 == String.Compare ( ecRule.Name, ruleName ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Updates this handle so that it is in sync with the wrapped ECRuleSet.
        /// </summary>
        /// <returns>
        /// true if the handle was successfully updated
        /// </returns>
        internal bool Update ()
        {
            InitContext ();
            return InitWfRuleSet ();

        }
    
        /// <summary>
        /// Merges the passed in RuleSetHandle with this RuleSetHandle, only if they are of the same purpose,
        /// and will also only merge the rules that are in the passed in RuleSetHandle that have
        /// the same rule purpose as the passed in.
        /// </summary>
        /// <param name="mergeRuleSetHandle">The RuleSetHandle that will merge in.</param>
        /// <param name="rulePurposes">The purposes of rules that should be merged in.</param>
        internal void MergeByPurpose ( RuleSetHandle mergeRuleSetHandle, RulePurpose[] rulePurposes )
        {
            // Merge any rules of the correct purpose into this rule set.
            IList<ECRule> rules = m_ecRuleSet.Rules;
        
            foreach ( ECRule ecRule in mergeRuleSetHandle.m_ecRuleSet.Rules )
            {
                // Skips a rule already held by this rule set. Contains uses the ECRule's equality,
                // not its name.
                if ( rules.Contains ( ecRule ) )
                    continue;
            
                // Want to add all rules, but if the name already exists in our ruleset, rename it but adding a
                // number to it
                int count = 2;
                string oldName = ecRule.Name;
                // The rename changes the ECRule object itself, which still belongs to the
                // merged-from rule set. It is applied before the purpose test.
                while ( ContainsRuleWithName ( ecRule.Name ) )
                {
                    ecRule.Name = oldName + " (" + count + ")";
                    count++;
                }
            
                RulePurpose rulePurpose = GetRulePurpose ( ecRule );
            
                // The rule is added once for each entry in rulePurposes equal to its purpose. A
                // rule with no Purpose context has purpose Unknown, so it is only merged when
                // Unknown is listed.
                foreach ( RulePurpose rp in rulePurposes )
                {
                    if ( rulePurpose == rp )
                        rules.Add ( ecRule );
                }
            }
        
            // Update the context of the merged ruleset
            MergeContext ( mergeRuleSetHandle );
        
            // Validate calls Update again itself. The explicit Update here also refreshes purpose
            // and priority before validation runs.
            Update ();
            Validate ();
        }
    
        /// <summary>
        /// Creates a new RuleSetHandle by filtering this RuleSetHandle with the purpose, that is,
        /// RuleSetHandle will include only those Rules that match the specified purpose.
        /// </summary>
        /// <param name="purpose">The purpose to filter by</param>
        /// <returns></returns>
        public RuleSetHandle FilterByPurpose ( RulePurpose purpose )
        {
            // The copy starts with the rules of this handle, so they are cleared and then merged
            // back from this, keeping only rules whose purpose matches.
            RuleSetHandle ruleSetHandle = new RuleSetHandle ( this );
            ruleSetHandle.m_ecRuleSet.Rules.Clear ();
        
            RulePurpose[] purposes = new RulePurpose[1];
            purposes[0] = purpose;
            ruleSetHandle.MergeByPurpose ( this, purposes );
        
            return ruleSetHandle;
        }
    
        /// <summary>
        /// Merges the context from the mergeRuleSetHandle into the context oh this RuleSetHandle.
        /// </summary>
        /// <param name="mergeRuleSetHandle"></param>
        private void MergeContext ( RuleSetHandle mergeRuleSetHandle )
        {
            List<string> totalEntries = new List<string>();
            // Null lists are treated as empty. The combined list keeps duplicates and is written
            // back to the context, not to the field.
            IList<string> thisSchemas = this.m_applicableSchemaFullNames;
            if (thisSchemas != null)
                totalEntries.AddRange ( thisSchemas );
        
            IList<string> mergeSchemas = mergeRuleSetHandle.m_applicableSchemaFullNames;
            if (mergeSchemas != null)
                totalEntries.AddRange ( mergeSchemas );
        
            SetApplicableSchemaFullNames(totalEntries);
        }
    
        #region Properties

        /// <summary>
        /// The ECRuleSet that is wrapped up in this object.
        /// </summary>
        public ECRuleSet EcfRuleSet
        {
            get { return m_ecRuleSet; }
        }

        /// <summary>
        /// Constructs an <see cref="IECInstance"/> from the ECRuleSet.
        /// </summary>
        public IECInstance ConstructInstance ()
        {
            ECRuleSet ecRuleSet = m_ecRuleSet;
            if (null == ecRuleSet)
                return null;
        
            return ecRuleSet.ConstructRuleSetInstance();
        }
    
        /// <summary>
        /// Attempts to initialize the WorkflowRuleSet.  This includes checking for all defined
        /// parameters in a rule.  Can generate error messages to if there exists any problems
        /// with this rule set.
        /// </summary>
        /// <returns><c>true</c> if the WorkflowRuleSet was successfully initialized</returns>
        private bool InitWfRuleSet ()
        {
            // Both are cleared first, so a failed rebuild never leaves a stale rule set or engine
            // usable by Execute.
            m_wfRuleSet = null;
            m_ruleEngine = null;
        
            // An empty rule set counts as a success, but it leaves the workflow rule set and
            // engine null. Execute then does nothing and returns true.
            if (m_ecRuleSet.Rules.Count == 0)
                return true;
        
            bool ok = true;
            string message = null;
        
            // Rules with unset parameters are never handed to RuleFactory. The message lists each
            // offending rule name in quotes.
            if ( !m_ecRuleSet.RulesHaveAllParametersSet () )
            {
                message = string.Format ( Utility.GetLocalizedString("RuleSetMissingReplacementsError"), m_ecRuleSet.Name ) ;
                foreach (ECRule rule in m_ecRuleSet.Rules)
                {
                    if (!rule.HasAllParametersSet())
                        message += "'" + rule.Name + "'" + "   ";
                }
                ok = false;
            }
            else
            {
                try
                {
                    m_wfRuleSet = RuleFactory.CreateRuleSet ( m_ecRuleSet );
                }
                catch (System.Exception e)
                {
                    message = string.Format ( Utility.GetLocalizedString("RuleSetCreationFailedError"), m_ecRuleSet.Name, Utility.BuildFullExceptionMessage(e) );
                    ok = false;
                }
            }
        
            if ( !ok )
            {
                // Template rule sets fail silently. The false return value still reports the
                // failure.
                if ( m_purpose != RuleSetPurpose.Template )
                    Utility.ShowLocalizedErrorMessage ( Utility.GetLocalizedString ( "Message_RulesValidationError" ), message, false );
            }
            return ok;
        }
    
        /// <summary>
        /// The <see cref="RuleValidation"/> wrapped up inside this object.
        /// </summary>
        internal RuleValidation Validation
        {
            get { return m_ruleValidation; }
        }

        //! See "RuleSetHandle.GetRulePurpose (RulePurpose)" for more comments on Rule Purpose
        internal static RulePurpose GetRulePurpose ( ECRule ecRule )
        {
            RulePurpose rulePurpose = RulePurpose.Unknown;
        
            char[] seps = {':'};
            IList<string> contexts = ecRule.Context;
            for ( int i = 0; i < contexts.Count; i++ )
            {
                string ctx = contexts [ i ];
                // Context entries have the form "Name:Value". RemoveEmptyEntries drops empty
                // pieces, so "Purpose:" is skipped. Only the second piece is used, so
                // "Purpose:A:B" reads as "A".
                string[] values = ctx.Split ( seps, StringSplitOptions.RemoveEmptyEntries );
                if ( values.Length < 2 )
                    continue;
            
                string name = values [ 0 ].Trim();
                string purposeString = values [ 1 ].Trim();
            
                // The name match ignores case. Only the first Purpose entry counts, because of the
                // break that follows.
                if ( 0 != String.Compare ( "Purpose", name, true ) )
                    continue;
            
                rulePurpose = ExtractRulePurpose ( purposeString );
            
                break;
            }
            // Shows a warning and returns Unknown when no readable Purpose entry exists.
            if ( RulePurpose.Unknown == rulePurpose )
            {
                Utility.ShowWarningMessage ( "Message_RuleDoesNotHaveAPurpose", null, ecRule.Name );
            }
        
            return rulePurpose;
        }
    
        //! See "RuleSetHandle.SetRulePurpose (RulePurpose)" for more comments on Rule Purpose
        internal static void SetRulePurpose ( ECRule ecRule, RulePurpose purpose )
        {
            IList<string> contexts = ecRule.Context;
            // Writes the enum name, for example "Purpose:" followed by the name of the member,
            // which ExtractRulePurpose reads back.
            string purposeLine = string.Format ( "{0}:{1}", "Purpose", Enum.GetName ( typeof (RulePurpose), purpose ) );
            SetPurposeInContext ( contexts, purposeLine );
        }
    
        //! See "RuleSetHandle.GetRuleSetPurpose (RuleSetPurpose)" for more comments on Rule Purpose
        internal RuleSetPurpose GetPurpose()
        {
            return m_purpose;
        }
    
        //! See "RuleSetHandle, SetRuleSetPurpose (RuleSetPurpose)" for more comments on Rule Purpose
        internal void SetPurpose ( RuleSetPurpose purpose )
        {
            IList<string> contexts = m_ecRuleSet.Context;
            string purposeLine = string.Format ( "{0}:{1}", "Purpose", Enum.GetName ( typeof (RuleSetPurpose), purpose ) );
            SetPurposeInContext ( contexts, purposeLine );
            // The field is set directly here, because Update re-reads it from the context only
            // when InitContext runs.
            m_purpose = purpose;
        }
    
        /// <summary>
        /// The Priority of this RuleSetHandle.
        /// </summary>
        internal int Priority
        {
            get { return m_priority; }
        }
    
        /// <summary>
        /// The ApplicableSchemaFullNames of this RuleSetHandle.
        /// </summary>
        internal IList<string> ApplicableSchemaFullNames
        {
            get { return m_applicableSchemaFullNames; }
        }

        /// <summary>
        /// Sets the purpose in the context using the list of contexts passed in.
        /// </summary>
        /// <param name="contexts"></param>
        /// <param name="purposeLine"></param>
        private static void SetPurposeInContext ( IList<string> contexts, string purposeLine )
        {
            char[] seps = { ':' };
            bool found = false;
        
            if ( contexts.Count > 0 )
            {
                for ( int i = 0; i < contexts.Count; i++ )
                {
                    string ctx = contexts [ i ];
                    string[] values = ctx.Split ( seps, StringSplitOptions.RemoveEmptyEntries );
                    if ( values.Length < 2 )
                        continue;
                
                    string name = values [ 0 ].Trim();
                    // Every Purpose entry is overwritten, not only the first, so duplicates end up
                    // identical. An entry is appended only when none exists.
                    if ( 0 == String.Compare ( "Purpose", name, true ) )
                    {
                        contexts [ i ] = purposeLine;
                        found = true;
                    }
                }
            }
        
            if ( !found )
                contexts.Add ( purposeLine );
        }

        /// <summary>
        /// Initializes all the various context properties of this ECRuleSet that has the
        /// format "CONTEXT_NAME : CONTEXT_VALUE".
        /// </summary>
        private void InitContext ()
        {
            char[] seps = { ':' };
        
            // For each context
            foreach ( string ctx in m_ecRuleSet.Context )
            {
                string[] values = ctx.Split ( seps, StringSplitOptions.RemoveEmptyEntries );
                if ( values.Length < 2 )
                    continue;
            
                string name = values [ 0 ].Trim();
                // Only the text between the first and second colon is kept, so a value containing
                // ':' is truncated.
                string contextValue = values [ 1 ].Trim();

                if ( 0 == String.Compare ( "Purpose", name, true ) )
                {
                    InitPurpose ( contextValue );
                }
                else if ( 0 == String.Compare ( "Priority", name, true ) )
                {
                    InitPriority ( contextValue );
                }
                else if ( 0 == String.Compare ( "ApplicableSchemaFullNames", name, true ) )
                {
                    // Parse out all of the Schema Full Names
                    InitApplicableSchemaFullNames ( contextValue );
                }
            }
        }
    
        /// <summary>
        /// Initializes the internal member variables that make up the applicable schema full names property.
        /// </summary>
        private void InitApplicableSchemaFullNames ( string contextValue )
        {
            // Cleared first, so a value holding only ';' separators leaves the list null, which
            // FilterBySchemaNames treats as applying to every schema.
            m_applicableSchemaFullNames = null;
            char[] removers = {';'};
            string[] values = contextValue.Split ( removers, StringSplitOptions.RemoveEmptyEntries );
            if ( null == values || values.Length == 0 )
                return;
        
            List<string> valueList = new List<string> ();
            valueList.AddRange ( values );
            // Sorted, so "B;A;" is stored as A, B, regardless of the order in the context.
            valueList.Sort ();
            m_applicableSchemaFullNames = valueList;
        }

        /// <summary>
        /// Sets the schema full names.
        /// </summary>
        private void SetApplicableSchemaFullNames ( IList<string> schemaFullNames )
        {
            IList<string> ruleSetContexts = m_ecRuleSet.Context;
            int index = FindContext ( ruleSetContexts, "ApplicableSchemaFullNames" );
        
            StringBuilder stringBuilder = new StringBuilder ();
            stringBuilder.Append ( "ApplicableSchemaFullNames" );
            stringBuilder.Append ( ":" );
        
            // Every entry gets a trailing ';', for example "ApplicableSchemaFullNames:A;B;". The
            // split with RemoveEmptyEntries reads it back without an empty name. Duplicates are
            // written as given.
            foreach (string entry in schemaFullNames)
            {
                stringBuilder.Append ( entry );
                stringBuilder.Append ( ";" );
            }
        
            // Only the first matching entry is replaced. The value is not re-parsed here; Update
            // does that.
            if ( index < 0 )    // Didnt find the context, so add a new one
                m_ecRuleSet.AddContext ( stringBuilder.ToString() );
            else    // Found the context so update it.
                ruleSetContexts [ index ] = stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the index of the first context found with the passed in name.  Returns -1 if no context found.
        /// </summary>
        private int FindContext ( IList<string> ruleSetContexts, string contextName )
        {
            if ( null == ruleSetContexts )
                return -1;
        
            char[] seps = { ':' };
            for ( int i = 0; i < ruleSetContexts.Count; i++ )
            {
                string context = ruleSetContexts [ i ];
                string[] values = context.Split ( seps, StringSplitOptions.RemoveEmptyEntries );
                if ( values.Length < 2 )
                    continue;
            
                // The name match ignores case and surrounding spaces. Entries without a value
                // after the colon are never found.
                if ( 0 != String.Compare ( contextName, values [ 0 ].Trim (), true ) )
                    continue;
            
                return i;
            }
        
            return -1;
        }

        #endregion
    
    
        #region Validation and Executio Methods

        /// <summary>
        /// Validates this RuleSetHandle, generating any error messages for failed rules, and updates this
        /// handle by its constructing a new RulesEngine, so this handle is ready for
        /// execution when Execute(ruleSubject) is called.
        /// </summary>
        /// <returns>
        /// true if the handle was successfully validated against the RuleSubject.
        /// </returns>
        public bool Validate ()
        {
            // Update rebuilds the workflow rule set from the current ECRuleSet, so rules added
            // since the last validation are included.
            if ( !Update () )
                return false;
        
            // A null rule set after a successful Update means there are no rules, which is valid.
            if ( null == m_wfRuleSet )
                return true;
        
            // Check that validation variable types are expected ones
            if ( m_wfRuleSet.Validate ( m_ruleValidation ) )
            {
            
                // Construct a "rule engine" to prepare for execution
                m_ruleEngine = new RuleEngine ( m_wfRuleSet, m_ruleValidation );
            
                return true;
            }
        
            // Failed Validation, generate an error message so user knows about the failure.
            m_ruleEngine = null;
            StringBuilder sb = new StringBuilder ();
            foreach ( ValidationError err in m_ruleValidation.Errors )
            {
                sb.AppendLine ( err.ErrorText );
            }
        
            Utility.ShowLocalizedErrorMessage ( Utility.GetLocalizedString ( "Message_RulesValidationError" ), sb.ToString(), false );
        
            return false;
        }
    
        /// <summary>
        /// Executes all the ECRules contained within this ECRuleSet that has been
        /// validated against the ruleSubject.
        /// </summary>
        public bool Execute ( object ruleSubject )
        {
            // An unvalidated handle, or one without rules, has no engine. It is treated as a
            // successful run that did nothing.
            if ( null != m_wfRuleSet && null != m_ruleEngine )
            {
                try
                {
                    // Exceptions from the rules are shown to the user and reported as false, not
                    // rethrown.
                    m_ruleEngine.Execute ( ruleSubject );
                }
                catch (System.Exception e)
                {
                    string prefix = Utility.GetLocalizedString ( "Message_RuleExecutionError" );
                    string fullMessage = Utility.BuildFullExceptionMessage(e);
                    Utility.ShowLocalizedErrorMessage ( prefix, fullMessage, false );
                    return false;
                }
                return true;
            }
        
            return true;
        }
    
        #endregion
    
        #region System.IComparable<RuleSetHandle> Members
        /// <summary>
        /// Performs a comparison to another RuleSetHandle, so that we can sort this object
        /// by some of its member variables.
        /// </summary>
        public virtual int CompareTo ( RuleSetHandle other )
        {
            // Sorts higher priority first: this returns -1 when this priority is greater, so
            // priorities 5, 2 and 9 sort as 9, 5, 2. Equal priorities compare as 0, and List.Sort
            // is not stable, so their relative order is not kept.
            int thisPriority = this.m_priority;
            int thatPriority = other.m_priority;
            if ( thisPriority == thatPriority )
                return 0;
        
            int isLess = -1;
            if ( thisPriority < thatPriority )
                isLess = -isLess;
        
            return isLess;
        }
        #endregion
    
    
        #region System.IEquatable<RuleSetHandle> Members
        /// <summary>
        /// Determines if this object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The RuleSetHandle to compare this RuleSetHandle against.</param>
        /// <returns>
        /// <c>true</c> if other the same as this.
        /// </returns>
        /// <remarks>
        /// Currently the test for equality compares the underlying ECRuleSets to see
        /// if they are equal to each other.
        /// </remarks>
        public virtual bool Equals ( RuleSetHandle other )
        {
            if ( (object) this == (object) other )
                return true;
        
            if ( other == null )
                return false;
        
            // Equality depends only on the wrapped ECRuleSet. Subject type, engine and cached
            // context fields are not compared.
            return m_ecRuleSet.IsEqualTo ( other.m_ecRuleSet );
        }
        #endregion
    
        #region System.ICloneable Members
        /// <summary>
        /// Clone this RuleSetHandle
        /// </summary>
        public RuleSetHandle Clone ()
        {
            return new RuleSetHandle ( this );
        }
    
        /// <summary>Clone this RuleSetHandle, Overriden by derived classes</summary>
        public virtual object InterfaceClone ()
        {
            return Clone ();
        }
        //! <summary>Clone this RuleSetHandle
        object System.ICloneable.Clone ()
        {
            return this.InterfaceClone ();
        }
        #endregion
    }
    
}
