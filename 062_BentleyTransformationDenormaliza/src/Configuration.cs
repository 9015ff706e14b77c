using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// The configuration/model class thats store what the UI will show and represents the data for the UI.
    /// This class is serializable and is simple to compress it to a much smaller datastructure to make it easier for the UI to work with.
    /// </summary>
    public class Configuration
        {
        #region "Serialization"
        /// <summary>
        /// important Managed serializer for serializing to xml from file
        /// </summary>
        [XmlIgnore]
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Configuration));

        /// <summary>
        /// Load a configuration from file.
        /// </summary>
        /// <param name="filename">The file to read.</param>
        /// <returns>The configuration from the file stored in the member XML or null if there is none.</returns>
        public static Configuration Load(string filename)
            {
            // Null so the finally block can tell whether the FileStream was ever opened; if the
            // constructor throws, there is nothing to close.
            System.IO.Stream stream = null;
            try
                {
                // FileShare.Read lets other readers open the same file while it is loaded, but
                // blocks writers until the stream is closed.
                stream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // Use the serializer to read it in
                Configuration result = Serializer.Deserialize(stream) as Configuration;
                // The "as" cast yields null rather than throwing when the root element
                // deserializes to something other than a Configuration, so a null result is passed
                // through to the caller.
                if (result != null)
                    {
                    // The XmlSerializer does not call RebuildParents, so parent links in the tree
                    // are restored here before anyone walks the tree.
                    result.InitializeConfigurationFromFile(); // make sure we have been initialized properly by calling some some of our dynamic constructors
                    }
                return result;
                }
            finally
                {
                // Closing in finally releases the file handle even when Deserialize throws on
                // malformed XML; that exception still reaches the caller.
                if (null != stream)
                    {
                    stream.Close();
                    }
                }
            }

        /// <summary>
        /// Verify the configuration by initializing the inner objects, should be called after being serialized in.
        /// </summary>
        internal void InitializeConfigurationFromFile()
            {
            // A file saved without a DenormalizationTree element leaves the field null, so an
            // empty tree is created to keep every later GetAllNodes call valid.
            if (null == DenormalizationTree)
                {
                DenormalizationTree = new DenormalizationTree();
                }
            else
                {
                // Parent links are not serialized, so they are rebuilt from the loaded children.
                DenormalizationTree.RebuildParents();
                }
            }

        /// <summary>
        /// clean up the configuration before saving it. removes empty objects like disabled pivots or unpivots. Also compresses subclasses to save memory and hard drive space.
        /// </summary>
        internal void Compress()
            {
            // Must run before Save; Save itself does no cleanup. After this the object holds nulls
            // where the getters would otherwise create defaults.
            DenormalizationTree.Compress();
            // The header is only meaningful while time stamps are shown, so it is dropped to keep
            // it out of the XML.
            if (!ShowTimeStamps)
                {
                TimeStampHeader = null;
                }
            // PivotProperty creates a default Pivot when the field is null, so reading Enabled
            // here never dereferences null.
            if (!PivotProperty.Enabled)
                {
                PivotProperty = null;
                }
            else
                {
                PivotProperty.Compress();
                }

            // Unlike PivotProperty, UnPivotProperty has no guarding getter, so a null field (for
            // example on a second Compress call) is treated as disabled.
            if (null == UnPivotProperty || !UnPivotProperty.Enabled)
                {
                UnPivotProperty = null;
                }
            else
                {
                UnPivotProperty.Compress();
                }
            }
        #endregion

        #region "Configuration Name"
        /// <summary>
        /// the configurations name this shows up in the ConfigurationList on the left side.
        /// </summary>
        [XmlElement("Name")]
        public string Name;
        #endregion
        #region "Time and Custom Headers"
        /// <summary>
        /// whether or not we display a basic time field.
        /// only valid if this Configuration requires a PivotProperties
        /// </summary>
        [XmlElement("ShowTimeStamps")]
        public bool ShowTimeStamps;

        /// <summary>
        /// The default name of the time stamp header, which can be renamed to fit a personal preference
        /// </summary>
        [XmlIgnore]
        static string DefaultTimeStampHeader = "Denormalization_Time";

        /// <summary>
        /// The name displayed for the time stamp
        /// </summary>
        [XmlElement("TimeStampHeader")]
        public string TimeStampHeader;

        /// <summary>
        /// a customized, user generated column.
        /// They must be one row high, but can be of any size greater than 1.
        /// They can operate on any property in the list, but will be appended to the front of the table
        /// any added columns are represented as taking up a row by themselves, so that they can span any number of columns
        /// </summary>
        List<CustomExpression> m_CustomHeaders;

        /// <summary>
        /// Public accessor for adding custom columns to the display.
        /// </summary>
        [XmlElement("CustomHeaders")]
        public List<CustomExpression> CustomHeaders
            {
            // The property is get-only; XmlSerializer fills a get-only List by calling Add on the
            // existing instance, which the constructor always creates.
            get
                {
                return m_CustomHeaders;
                }
            }
        #endregion
        #region "Hierarchy"

        /// <summary>
        /// The tree structure that informs the UI how to display the list of properties and the resulting tree.
        /// </summary>
        [XmlElement("DenormalizationTree")]
        public DenormalizationTree DenormalizationTree;
        #endregion
        #region "Pivot and Unpivot"
        /// <summary>
        /// A Sql Pivot object that informs the UI which property will be pivoted, the tag property
        /// and which columns to pivot.
        /// </summary>
        [XmlElement("PivotProperties")]
        public Pivot PivotProperties;

        /// <summary>
        /// non-serializable accessor
        /// will guarantee that it returns a Pivot object
        /// </summary>
        [XmlIgnore]
        public Pivot PivotProperty
            {
            // Lazily creates an empty Pivot so callers never get null, even after Compress or a
            // file without PivotProperties has left the field null.
            get
                {
                if (null == PivotProperties)
                    {
                    PivotProperties = new Pivot();
                    }
                return PivotProperties;
                }
            set
                {
                PivotProperties = value;
                }
            }

        /// <summary>
        /// A Sql Unpivot object that informs the UI which columns will be unpivoted and what the resulting columns will be named.
        /// </summary>
        [XmlElement("UnpivotProperties")]
        public UnPivot UnPivotProperty;
        #endregion
        #region "Graphics Root"
        /// <summary>
        /// Some configurations will want the Graphics tables generated with them.
        /// Other will not.
        /// This property tells the budget if they want to generate Graphics tables. and for what root graphic they are exporting.
        /// It should be based on a node or connection name.
        /// </summary>
        [XmlElement("GraphicsRoot")]
        public string GraphicsRoot;
        #endregion
        #region "Initializers"
        /// <summary>
        /// no argument version of the Constructor officially called new New. it loads a dummy class called "New Configuration"
        /// </summary>
        public Configuration()
            : this("New Configuration")
            {
            }

        /// <summary>
        /// Constructor that gives the Configuration a name and sets up all the defaults.
        /// 
        /// Name = schemaname
        /// DenormalizationTree = creates from empty constructor
        /// PivotProperties = creates from empty constructor
        /// UnpivotProperties = creates from empty constructor
        /// ShowTimeStamps = false
        /// TimeStampHeader = "Denormalizaton_Time"
        /// m_CustomHeaders = new List[CustomExpression]
        /// </summary>
        /// <param name="schemaName"></param>
        public Configuration(string schemaName)
            {
            // Every member is given a value so a freshly built object, or one the XmlSerializer
            // starts from before overwriting fields, has no null tree, pivot, unpivot or header
            // list.
            Name = schemaName;
            DenormalizationTree = new DenormalizationTree();
            PivotProperties = new Pivot();
            UnPivotProperty = new UnPivot();
            ShowTimeStamps = false;
            // Default header "Denormalization_Time"; GetInitialHeaderDisplayNamesAsStringList
            // restores it if it is later cleared while ShowTimeStamps is true.
            TimeStampHeader = DefaultTimeStampHeader;
            m_CustomHeaders = new List<CustomExpression>();
            }

        /// <summary>
        /// Special constructor that allows a configuration to be created and have the same values.
        /// This does a DEEP COPY, so any changes to one object, will not affect the other. Very important for
        /// the user interface since we don't want to change anything related to the configuration until
        /// the user is certain they are done. Which is why this function was created.
        /// </summary>
        /// <param name="copy">The object to deep copy values from.</param>
        public Configuration(Configuration copy)
            {
            Name = copy.Name;
            ShowTimeStamps = copy.ShowTimeStamps;
            TimeStampHeader = copy.TimeStampHeader;
            GraphicsRoot = copy.GraphicsRoot;
            // Pivot and UnPivot are copied through their own copy constructors so that editing the
            // copy does not touch the source; a null stays null.
            PivotProperties = (copy.PivotProperties == null) ? null : new Pivot(copy.PivotProperties); //need to account for null objects properly.
            UnPivotProperty = (copy.UnPivotProperty == null) ? null : new UnPivot(copy.UnPivotProperty);

            //copy the denormalization Tree
            DenormalizationTree = new DenormalizationTree();
            // The tree and header list are always allocated even when the source is null, so the
            // copy never has null collections.
            m_CustomHeaders = new List<CustomExpression>();
            if (null != copy.DenormalizationTree)
                {
                // Each top-level node is copied through DenormalizationTreeNode's copy constructor
                // and added to a new tree, so the two trees share no nodes.
                foreach (DenormalizationTreeNode d in copy.DenormalizationTree)
                    {
                    DenormalizationTree.Add(new DenormalizationTreeNode(d));
                    }
                }
            // A configuration that was compressed or loaded may have a null header list, so it is
            // checked before copying.
            if (null != copy.m_CustomHeaders)
                {
                //copy the custom Headers
                foreach (CustomExpression d in copy.m_CustomHeaders)
                    {
                    m_CustomHeaders.Add(new CustomExpression(d));
                    }
                }
            }
        #endregion
        #region "Serializers"
        /// <summary>
        /// Function that makes it easier to save the current Configuration Class to a file.
        /// This function does not do any Cleanup, the caller is responsible for cleaning up
        /// the class before saving.
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
            {
            // Null so the finally block closes only a stream that was actually opened.
            System.IO.Stream stream = null;
            try
                {
                //Open the file for writing (will overwrite the original)
                stream = new System.IO.FileStream(filename, System.IO.FileMode.Create);
                // Save the current configuration to a file as data
                Serializer.Serialize(stream, this);
                }
            finally
                {
                if (null != stream)
                    {
                    stream.Close();
                    }
                }
            }
        #endregion
        #region "Searching And Retrieving"

        /// <summary>
        /// Convenience debug/library method to quickly return a List of all classNames in the Configuration.
        /// </summary>
        /// <returns>A List of all class names in the Configuration, including duplicate class names. These classnames may or may not be in the original order when printed out.</returns>
        public List<string> GetClassNamesAsStringList()
            {
            List<string> allClassNames = new List<string>();
            // One entry per class in the tree, so a class used in several places appears several
            // times.
            foreach (DenormalizationClass classData in DenormalizationTree.GetAllClasses())
                {
                allClassNames.Add(classData.ClassName);
                }
            return allClassNames;
            }

        /// <summary>
        /// returns a list of classes that have a property which matches the one given, in all parts of the hierarchy.
        /// this is used by the most recent version of the UI to handle flattening
        /// </summary>
        /// <param name="displayname"></param>
        /// <param name="indexes"></param>
        /// <returns></returns>
        public List<DenormalizationClass> GetClassFromPropertyLabel(string displayname, List<int> indexes)
            {
            // The indexes list belongs to the caller and is appended to in step with results:
            // indexes[k] is the position inside results[k].Properties. A class that matches twice
            // appears twice.
            List<DenormalizationClass> results = new List<DenormalizationClass>();
            foreach (DenormalizationTreeNode node in DenormalizationTree.GetAllNodes())
                {
                // The index counts every property, selected or not, so it is a position in
                // Properties and not in the selected subset.
                int currentIndex = 0;
                foreach (DenomalizationProperty property in node.ClassData.Properties)
                    {
                    if (property.Selected && property.TargetName == displayname)
                        {
                        indexes.Add(currentIndex);
                        results.Add(node.ClassData);
                        }
                    currentIndex++;
                    }
                }
            return results;
            }

        /// <summary>
        /// Will return a dictionary of all DenormalizationClasses that have a SELECTED target name that is equal to the given string.
        /// the list of list is not useful in this configuration, but will be highlighted the unpivot and pivot functions.
        /// </summary>
        /// <param name="displayname">the DenormalizationPropertyLabel which we should search for. Can have duplicates in the tree, and will not care about selected.</param>
        /// <returns>A dictionary that is structured in the following way: key = denormalizationClass, Value = List[string] The list represents the ClassProperty</returns>
        public Dictionary<DenormalizationClass, List<string>> GetAllClassesFromPropertyLabel(string displayname)
            {
            Dictionary<DenormalizationClass, List<string>> results = new Dictionary<DenormalizationClass, List<string>>();
            // Classes are keyed by "Schema:ClassName", so the same class appearing at several tree
            // nodes collapses into one entry. The first node seen supplies the
            // DenormalizationClass object that is returned.
            Dictionary<string, DenormalizationClass> classNameToResultsMap = new Dictionary<string, DenormalizationClass>();
            Dictionary<string, List<string>> classNameToClassPropertiesMap = new Dictionary<string, List<string>>();
            foreach (DenormalizationTreeNode node in DenormalizationTree.GetAllNodes())
                {
                var fullClassName = node.ClassData.Schema + ":" + node.ClassData.ClassName;
                if (!classNameToResultsMap.ContainsKey(fullClassName))
                    {
                    classNameToResultsMap.Add(fullClassName, node.ClassData);
                    }
                // Only selected properties and roll-up columns are in this dictionary, despite
                // what the summary says about ignoring selection.
                var dictionary = node.ClassData.GetAllPropertiesDictionary();
                if (dictionary.ContainsKey(displayname))
                    {
                    if (!classNameToClassPropertiesMap.ContainsKey(fullClassName))
                        {
                        classNameToClassPropertiesMap.Add(fullClassName, new List<string>());
                        }
                    // Property names from every node of the same class are merged into one list.
                    // Duplicates across nodes are kept; for example, two nodes each mapping the
                    // label to "Length" give ["Length", "Length"].
                    classNameToClassPropertiesMap[fullClassName].AddRange(dictionary[displayname]);
                    }
                }
            // Only classes that had at least one match get an entry, so the dictionary is empty
            // when the label is not found.
            foreach (string fullClassName in classNameToClassPropertiesMap.Keys)
                {
                DenormalizationClass denormClass = classNameToResultsMap[fullClassName];
                results.Add(denormClass, classNameToClassPropertiesMap[fullClassName]);
                }
            return results;
            }

        /// <summary>
        /// searches the tree for a class that has the given class name label.
        /// </summary>
        /// <param name="displayname">the class name Label to search for</param>
        /// <returns>Returns the first denormalization class that has this label, otherwise will return null</returns>
        public DenormalizationClass GetClassFromClassNameLabel(string displayname)
            {
            foreach(DenormalizationTreeNode node in DenormalizationTree.GetAllNodes())
                {
                // A label only counts while ShowClassName is true, because Compress clears
                // ClassNameHeader for hidden classes.
                if(node.ClassData.ShowClassName && node.ClassData.ClassNameHeader == displayname)
                    {
                    return node.ClassData;
                    }
                }
            return null;
            }

        /// <summary>
        /// similar to the other class, but will return a List of all
        /// denormalizationClasses that have a Label that matches the input <paramref name="displayname"/>
        /// </summary>
        /// <param name="displayname">A denormalizationClass name string to search for.</param>
        /// <returns>A list containing all denormalizationClasses with a ClassName equal to displayName. While this method will not return null,
        /// the list may be empty.</returns>
        public List<DenormalizationClass> GetAllClassFromClassNameLabel(string displayname)
            {
            List<DenormalizationClass> results = new List<DenormalizationClass>();
            foreach (DenormalizationTreeNode node in DenormalizationTree.GetAllNodes())
                {
                if (node.ClassData.ShowClassName && node.ClassData.ClassNameHeader == displayname)
                    {
                    results.Add(node.ClassData);
                    }
                }
            return results;
            }

        /// <summary>
        /// Returns a CustomExpression by its nema.
        /// </summary>
        /// <param name="displayname">the user determined name of the custom expression</param>
        /// <param name="requiresPivot">should we filter out expressions that do not require a pivot.</param>
        /// <returns>The first Custom expression with the given name, or null if there is no matching expressions</returns>
        public CustomExpression GetCustomExpressionFromLabel(string displayname, bool requiresPivot)
            {
            // The filter is an exact match on RequiresPivot, so passing false skips every
            // after-pivot expression.
            List<CustomExpression> customExpressions = this.GetCustomExpressions(requiresPivot);
            foreach (CustomExpression customExpression in customExpressions)
                {
                if (customExpression.Name == displayname)
                    {
                    return customExpression;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns a List of CustomExpressions with a matching name.
        /// </summary>
        /// <param name="displayname">The label too look for</param>
        /// <returns>A list of CustomExpressions with a matching name, or empty set if none are found.</returns>
        public List<CustomExpression> GetAllCustomExpressionFromLabel(string displayname)
            {
            List<CustomExpression> results = new List<CustomExpression>();
            // Unlike GetCustomExpressions, this loop does not check m_CustomHeaders for null and
            // throws if it is null.
            foreach (CustomExpression customExpression in m_CustomHeaders)
                {
                if (customExpression.Name == displayname)
                    {
                    results.Add(customExpression);
                    }
                }
            return results;
            }

        /// <summary>
        /// Returns a filtered list of all our custom expressions
        /// </summary>
        /// <param name="requiresPivot">Filter for expressions that require a pivot</param>
        /// <returns>A List of all custom expressions with requires pivot matching requirespivot</returns>
        public List<CustomExpression> GetCustomExpressions(bool requiresPivot)
            {
            List<CustomExpression> results = new List<CustomExpression>();
            // The list can be null here, for example after XML input that sets no headers, so a
            // null list is treated as empty.
            if (null != m_CustomHeaders)
                {
                foreach (CustomExpression customExpression in m_CustomHeaders)
                    {
                    if (customExpression.RequiresPivot == requiresPivot)
                        {
                        results.Add(customExpression);
                        }
                    }
                }
            return results;
            }

        /// <summary>
        /// returns all the denormalization property labels
        /// </summary>
        /// <returns>A list of all selected DenormalizationProperty labels without duplicates.</returns>
        public List<string> GetPropertyDisplayNamesAsStringList()
            {
            // Duplicates removed and unselected properties excluded.
            return GetPropertyDisplayNamesAsStringList(true,false);
            }

        /// <summary>
        /// returns all the denormalization property labels
        /// </summary>
        /// <returns>A list of all DenormalizationProperty labels without duplicates</returns>
        public List<string> GetPropertyDisplayNamesAsStringList(bool includeUnselected)
            {
            // Duplicates are always removed in this overload; only the selection filter is left to
            // the caller.
            return GetPropertyDisplayNamesAsStringList(true, includeUnselected);
            }

        /// <summary>
        /// convenience method
        /// </summary>
        /// <param name="removeDuplicates">whether or not we return a list with duplicates or not</param>
        /// <param name="includeUnselected">Whether or not to include non-selected Denormalization Properties.</param>
        /// <returns>a list of all display names</returns>
        public List<string> GetPropertyDisplayNamesAsStringList(bool removeDuplicates, bool includeUnselected)
            {

            List<string> allDisplayNames = new List<string>();
            foreach (DenormalizationClass classData in DenormalizationTree.GetAllClasses())
                {
                //store the results in the lists.
                allDisplayNames.AddRange(classData.GetPropertyDisplayNamesAsStringList(includeUnselected));
                }

            // Distinct keeps the first occurrence of each label, so the relative order of
            // properties is kept.
            if (removeDuplicates)
                return allDisplayNames.Distinct().ToList();
            return allDisplayNames ;
            }

        /// <summary>
        /// returns all the headers that are displayed.
        /// will return the collection without duplicates
        /// </summary>
        /// <returns>A list of class properties and class label names</returns>
        public List<string> GetInitialHeaderDisplayNamesAsStringList()
            {
            // The order here decides the column order: property labels first, then class-name
            // labels, then the time stamp, then custom expressions that run before the pivot.
            List<string> results = GetPropertyDisplayNamesAsStringList(true, false);

            
            //store the classNames after properties
            List<DenormalizationClass> classesList = this.DenormalizationTree.GetAllClasses();
            foreach (DenormalizationClass classData in classesList)
                {
                if (classData.ShowClassName)
                    {
                    results.Add(classData.ClassNameHeader);
                    }
                }

            if (ShowTimeStamps)
                {
                // Repairing an empty header writes to the field, so this query method can change
                // the configuration.
                if (null == TimeStampHeader || TimeStampHeader == "")
                    {
                    TimeStampHeader = DefaultTimeStampHeader;
                    }
                results.Add(TimeStampHeader);
                }

            if (null != m_CustomHeaders)
                {
                foreach (CustomExpression customExpression in m_CustomHeaders)
                    {
                    if (!customExpression.RequiresPivot)
                        {
                        results.Add(customExpression.Name);
                        }
                    }
                }
            
            // Names shared between a property label, a class label or an expression collapse to a
            // single column, keeping the first position.
            return results.Distinct().ToList();
            }

        /// <summary>
        /// Searches for the class name's classPath. the ClassPath is a list that starts with the className and ends with the root class.
        /// </summary>
        /// <param name="classname">the className to search for</param>
        /// <returns>A classPath (list of classes that represent the DenormalizationTree or null if the class is not found.</returns>
        public List<DenormalizationClass> GetClassPath(string classname)
            {
            // Nodes under roll-ups are skipped, and the first node that can build a path wins.
            foreach (DenormalizationTreeNode node in DenormalizationTree.GetAllNodesExcludeRollup())
                {
                List<DenormalizationClass> classPath = node.GetClassPath(classname);
                if (null != classPath)
                    {
                    return classPath;
                    }
                }
            return null;
            }

        /// <summary>
        /// Does the Given class name exist anywhere in the Denormalization Tree?
        /// </summary>
        /// <param name="classname">the class name we are searching for</param>
        /// <returns>True if it exists, false if it does not</returns>
        public bool ContainsClass(string classname)
            {
            // Matches the raw ClassName and not the display label; roll-up nodes are included.
            foreach (DenormalizationClass classData in DenormalizationTree.GetAllClasses())
                {
                if (classData.ClassName == classname)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// does the current configuration contain a class with a name equal to the input.
        /// </summary>
        /// <param name="classname"></param>
        /// <param name="checkRollUps"></param>
        /// <returns></returns>
        public bool ContainsClass(string classname, bool checkRollUps)
            {
            // When checkRollUps is false, the search delegates to the overload that searches all
            // classes. When it is true, it searches nodes excluding roll-ups, which inverts what
            // the parameter name suggests.
            if (!checkRollUps)
                {
                return ContainsClass(classname);
                }

            foreach(DenormalizationTreeNode node in DenormalizationTree.GetAllNodesExcludeRollup())
                {
                if(node.ClassData.ClassName == classname)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// given the current configuration after initial select, returns the final headers the user will see
        /// </summary>
        /// <returns>A list of the names of all the fields after the initial select.</returns>
        public List<string> GetFinalHeaders()
            {
            // The steps run in the same order as the pipeline: initial select, then pivot, then
            // unpivot, then the after-pivot custom columns. Changing the order changes the
            // predicted headers.
            List<string> DNRezHeaders = GetInitialHeaderDisplayNamesAsStringList();
            
            // Reading PivotProperty never returns null, because the getter creates a Pivot; the
            // null test cannot fail.
            if (null != PivotProperty && PivotProperty.Enabled)
                {
                DNRezHeaders = PivotProperty.GetExpectedHeaderResults(DNRezHeaders);
                }
            if (null != UnPivotProperty && UnPivotProperty.Enabled)
                {
                DNRezHeaders = UnPivotProperty.GetExpectedHeaderResults(DNRezHeaders);
                }
            // Expressions that need a pivot are appended even when no pivot is enabled, and no
            // duplicate check is made against existing headers.
            List<CustomExpression> expressions = GetCustomExpressions(true);
            foreach (CustomExpression expression in expressions)
                {
                DNRezHeaders.Add(expression.Name);
                }
                return DNRezHeaders;
            }
        #endregion

        /// <summary>
        /// for displaying in dialogs and the configuraiton list
        /// </summary>
        /// <returns>The name of the configuration, to be displayed by default in a UI</returns>
        public override string ToString()
            {
            return Name;
            }
        }
    }
