using System;
using System.Collections.Generic;
using System.IO;
using Bentley.ECObjects.Instance;

namespace Bentley.ClashDetection
{
    //=======================================================================================
    //! A List of RuleSetHandle objects.
    /// <summary>
    /// An list of RuleSetHandle objects that, by extending List provide many methods to enable
    /// you to create your rule set dialog. By calling some of the methods, you dynamically create a new
    /// list of RuleSetHandle objects. For example, calling FilterByPurpose (RuleSetPurpose) will return
    /// a new RuleSetHandleList consisting of RuleSetHandle objects that match the passed in purpose.
    /// 
    /// Generally, you will see that each time this object's methods are called, a new
    /// RuleSetHandleList is returned, and the current RuleSetHandleList is not changed / modified.
    /// 
    /// Each RuleSetHandle object in this list is in sorted order, with the priority property being
    /// the determining factor in the sorted order. So for example, if you perform a linear search
    /// through the list, you will be searching from highest priority to lowest priority RuleSetHandle
    /// objects.
    /// </summary>
    public class RuleSetHandleList : System.Collections.Generic.List <RuleSetHandle>, System.IEquatable<RuleSetHandleList>, System.ICloneable
    {
        #region Creation Methods
        
        /// <summary>
        /// Creates a list of RuleSetHandles from the rule set files found in the passed in search paths
        /// and in all of their sub directories.
        /// </summary>
        /// <param name="searchPaths">The pathnames of the to search for rules.</param>
        /// <returns>A sorted list of the RuleSetHandles that could be created from the rule set files found.</returns>
        internal static RuleSetHandleList CreateBySearchingPaths ( string[] searchPaths, System.Type ruleSubjectType )
        {
            RuleSetHandleList ruleSetHandleList = new RuleSetHandleList ();

            List<FileInfo> ruleSetFiles = new List<FileInfo> ();
        
            // Find in all the search directories
            for ( int i = 0; i < searchPaths.Length; i++ )
            {
                DirectoryInfo searchDir = new DirectoryInfo ( searchPaths [ i ] );
                // A missing folder is reported and skipped, so the remaining paths are still
                // searched.
                if ( !searchDir.Exists )
                {
                    Utility.ShowLocalizedErrorMessage ( string.Format ( Utility.GetLocalizedString ( "Message_CouldNotFindRuleTemplatesDir" ),
                                                                        searchDir.FullName ),
                                                      null, false );
                    continue;
                }
            
                // Includes subdirectories. The same file reached from two overlapping search paths
                // is loaded once, compared by full path.
                FileInfo[] ruleFiles = searchDir.GetFiles ( "*.RuleSet.xml", SearchOption.AllDirectories );
                for ( int j = 0; j < ruleFiles.Length; j++ )
                {
                    FileInfo fileInfo = ruleFiles [ j ];
                    bool unique = true;
                
                    // Search for to see if this rule template already exists in our list
                    foreach (FileInfo fiExisting in ruleSetFiles)
                    {
                        if ( fiExisting.FullName != fileInfo.FullName )
                            continue;
                    
                        unique = false;
                        break;
                    }
                
                    if ( unique )
                        ruleSetFiles.Add ( fileInfo );
                }
            }//for
        
            if ( ruleSetFiles.Count == 0 )
            {
                // The message is formatted with no arguments, so its text must contain no
                // placeholders.
                object[] arguments = new object [ 0 ];
                Utility.ShowLocalizedWarningMessage ( string.Format ( Utility.GetLocalizedString ( "Message_CouldNotFindRuleTemplates" ),
                                                                      arguments ),
                                                      null, true );
                return ruleSetHandleList;
            }
        
            // Convert all FileInfo objects into RuleSetHandle objects.
            foreach (FileInfo fileInfo in ruleSetFiles)
            {
                // Passing true also merges every *.Rule.xml found beside each rule set file. Files
                // that fail to load are reported and left out.
                RuleSetHandle ruleSetHandle = RuleSetHandle.CreateFromFile ( fileInfo, ruleSubjectType, true );
                if ( null != ruleSetHandle )
                    ruleSetHandleList.Add ( ruleSetHandle );
            }
        
            // Sorts by descending priority through RuleSetHandle.CompareTo.
            ruleSetHandleList.Sort ();
            return ruleSetHandleList;
        }
        #endregion
    
        #region Constructors

        /// <summary>
        /// Constructs this RuleSetHandleList given the list of IECInstances representing
        /// rulesets.
        /// </summary>
        public RuleSetHandleList(ECInstanceList ruleSetInstanceList, System.Type ruleSubjectType) : base ()
        {
            foreach (IECInstance instance in ruleSetInstanceList)
            {
                RuleSetHandle ruleSetHandle = new RuleSetHandle(instance, ruleSubjectType);
                this.Add(ruleSetHandle);
            }
        }
    
        /// <summary>
        /// Copy constructor, which does a deep copy of other into this.
        /// </summary>
        /// <param name="other"></param>
        public RuleSetHandleList ( RuleSetHandleList other ) : base ()
        {
            foreach (RuleSetHandle handle in other)
            {
                // Each handle is copied through RuleSetHandle's copy constructor. The copies still
                // share each source's engine and validation.
                RuleSetHandle ruleSetHandle = new RuleSetHandle(handle);
                this.Add(ruleSetHandle);
            }
        }
    
        internal RuleSetHandleList ()
        {
        }

        #endregion
    
    
        #region Methods shared publicly, and locally within Utilities.
    
        /// <summary>
        /// Create a new RuleSetHandleList with RuleSetHandle objects that match the passed in
        /// list of schema full names.
        /// </summary>
        /// <param name="schemaFullNames">The schema FullName + potentially approximate version information that is appended afterwards.</param>
        internal RuleSetHandleList FilterBySchemaNames(IList<string> schemaFullNames)
        {
            // A null list returns this same instance, not a copy, so changes to the result affect
            // this list.
            if (null == schemaFullNames)
                return this;
        
            List<SchemaNameAndVersion> schemaFullNamesList = new List<SchemaNameAndVersion> ( schemaFullNames.Count );
            foreach (string schemaFullName in schemaFullNames)
            {
                schemaFullNamesList.Add ( new SchemaNameAndVersion ( schemaFullName ) );
            }
        
            RuleSetHandleList filteredRuleSetHandleList = new RuleSetHandleList();
        
            foreach (RuleSetHandle ruleSetHandle in this)
            {
                IList<string> applicableSchemaFullNames = ruleSetHandle.ApplicableSchemaFullNames;
                // A handle without schema names applies to every schema and is always kept.
                if ( null == applicableSchemaFullNames || applicableSchemaFullNames.Count == 0 )
                {
                    filteredRuleSetHandleList.Add(ruleSetHandle);
                    continue;
                }
            
                bool added = false;
                foreach (string schemaNameToMatchTo in applicableSchemaFullNames)
                {
                    foreach (SchemaNameAndVersion mySchema in schemaFullNamesList)
                    {
                        // A handle is kept when any of its names matches any requested schema. The
                        // break stops it being added twice.
                        if ( mySchema.Matches ( schemaNameToMatchTo ) )
                        {
                            filteredRuleSetHandleList.Add(ruleSetHandle);
                            added = true;
                            break;
                        }
                    }
                    if ( added )
                        break;
                }
            }
        
            return filteredRuleSetHandleList;
        }
        #endregion
    
    
        #region Methods publicly available

        /// <summary>
        /// Creates a new RuleSetHandleList by filtering this RuleSetHandleList by each RuleSetHandle's
        /// purpose.
        /// </summary>
        /// <param name="purpose">The purpose of the RuleSetHandle that will be used in the filtering process</param>
        public RuleSetHandleList FilterByPurpose ( RuleSetPurpose purpose )
        {
            RuleSetHandleList subList = new RuleSetHandleList ();
        
            foreach (RuleSetHandle ruleSetHandle in this)
            {
                RuleSetPurpose rulesetPurpose = ruleSetHandle.GetPurpose ();
            
                // Handles marked All pass any filter. The same handle objects are shared, not
                // copied.
                if (rulesetPurpose == purpose || rulesetPurpose == RuleSetPurpose.All)
                    subList.Add ( ruleSetHandle );
            }
        
            return subList;
        }
    
        /// <summary>
        /// Allows you to merge all the rules in all RulesetHandles in this list into a single RulesetHandle,
        /// provided the RuleSetHandle and its rules matches the purpose RuleSetHandle and
        /// the rule purposes. That is, all the rules are merged into a single RulesetHandle only if the passed in parameters match.
        /// </summary>
        /// <param name="ruleSetPurpose">The purpose of the resulting merged RuleSetHandle</param>
        /// <param name="rulePurposes">The purposes of the Rules to merge into the one RuleSetHandle.</param>
        public RuleSetHandle MergeByPurpose ( RuleSetPurpose ruleSetPurpose, RulePurpose[] rulePurposes )
        {
            RuleSetHandleList subList = FilterByPurpose ( ruleSetPurpose );
            if ( null != subList && subList.Count > 0 )
            {
                // The copy of the first handle supplies name, priority and context for the result.
                // Since the list is sorted, that is the highest-priority handle.
                RuleSetHandle mergedRuleSetHandle = new RuleSetHandle ( subList [ 0 ] );
                mergedRuleSetHandle.EcfRuleSet.Rules.Clear ();
                // Set after the copy, so the merged handle reports the requested purpose even when
                // the first one was All.
                mergedRuleSetHandle.SetPurpose ( ruleSetPurpose );
            
                foreach (RuleSetHandle remoteRuleSetHandle in subList)
                {
                    // The first handle is merged too. Its rules return because the copy's rules
                    // were just cleared.
                    mergedRuleSetHandle.MergeByPurpose ( remoteRuleSetHandle, rulePurposes );
                }
                mergedRuleSetHandle.Update ();
                return mergedRuleSetHandle;
            }
            return null;
        }
    
        #endregion
    
    
    #region ICloneable Is Not In By Standards
        /// <summary>
        /// Clone this RuleSetHandleList
        /// </summary>
        public RuleSetHandleList Clone()
        {
            return new RuleSetHandleList(this);
        }
    
        /// <summary>Clone this RuleSetHandleList, Overriden by derived classes</summary>
        public virtual object InterfaceClone()
        {
            return Clone();
        }

        /// <summary>Clone this RuleSetHandleList</summary>
        object System.ICloneable.Clone()
        {
            return this.InterfaceClone();
        }
    #endregion
    
    #region Object Level Methods

        /// <summary>
        /// Checks all of the rule sets inside this list, and calls the RuleSetHandle.Validate method
        /// for each rule set handle.  See RuleSetHandle.Validate() for more details
        /// </summary>
        public bool Validate()
        {
            bool validated = true;
        
            foreach (RuleSetHandle ruleSetHandle in this)
            {
                // Keeps going after a failure, so every failing rule set shows its own message.
                if (!ruleSetHandle.Validate())
                    validated = false;
            }
            return validated;
        }
    
        /// <summary>
        /// Calls the RuleHandle.Execute(ruleSubject) method for each RuleSetHandle in this list.
        /// </summary>
        public bool Execute(object ruleSubject)
        {
            bool executed = true;
            foreach (RuleSetHandle ruleSetHandle in this)
            {
                // Every handle runs even after one fails. The result is false if any run failed.
                if (!ruleSetHandle.Execute(ruleSubject))
                    executed = false;
            }
            return executed;
        }
    
    #endregion
    
    #region IEquatable<RuleSetHandleList> Members
        /// <summary>
        /// Determines if this object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The RuleSetHandleList to compare this RuleSetHandleList against.</param>
        /// <returns>
        /// <c>true</c> if other the same as this.
        /// </returns>
        public virtual bool Equals(RuleSetHandleList other)
        {
            if ((object)this == (object)other) 
            {
                return true;
            }
            
            if( other == null ) 
            {
                return false;
            }
        
            if (Count != other.Count)
                return false;
        
            for (int i = 0; i < this.Count; i++)
            {
                // Order-sensitive: the same handles in a different order compare unequal.
                if (!this[i].Equals(other[i]))
                    return false;
            }
            return true;
        }
    }
    
    #endregion
    

    public class SchemaNameAndVersion
    {
        private string m_schemaName;
        private int m_schemaMajorVersion;
        private int m_schemaMinorVersion;
    
        /// <param name="schemaFullName">The schema FullName + potentially approximate version information that is appended afterwards.</param>
        public SchemaNameAndVersion ( string schemaFullName )
        {
            Bentley.ECObjects.ECObjects.ParseFullSchemaName ( out m_schemaName, out m_schemaMajorVersion, out m_schemaMinorVersion, schemaFullName );
        }
    
        public bool Matches ( string schemaFullNameToMatch )
        {
            int schemaMajorVersionToMatch;
            int schemaMinorVersionToMatch;
            string schemaNameToMatch = null;
        
            // A string that does not parse never matches.
            if ( !Bentley.ECObjects.ECObjects.ParseFullSchemaName ( out schemaNameToMatch, out schemaMajorVersionToMatch, out schemaMinorVersionToMatch, schemaFullNameToMatch ) )
                return false;
        
            // The name must match exactly and case-sensitively, and the major versions must be
            // equal.
            if ( schemaNameToMatch != m_schemaName )
                return false;
        
            if ( schemaMajorVersionToMatch != m_schemaMajorVersion )
                return false;
        
            // The candidate's minor version may be equal or newer, never older. With a requested
            // minor of 2, a candidate of minor 3 matches and one of minor 1 does not.
            if ( schemaMinorVersionToMatch < m_schemaMinorVersion )
                return false;
        
            return true;
        }
    }
}
