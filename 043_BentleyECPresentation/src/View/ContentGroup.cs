using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.EC.Presentation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Presentation.View
    {
    /// <summary>
    /// This object describes a group of Fields that are to be displayed together or within a
    /// specific control.  The queries that provide the data for those fields are listed in
    /// the group, along with some other data to help specify the default display. Note 
    /// that Fields are not necessarily properties, and may not even exist in EC, but the
    /// FieldData object that is provided to the groups works with the queries to generate
    /// the actual data for the fields.
    /// </summary>
    [DataContract]
    public class ContentGroup
        {
        /// <summary>
        /// The separator token we use to construct names.
        /// </summary>
        private const string NAME_SEPARATOR_TOKEN = ".";

        /// <summary>
        /// Only DataMember fields survive serialization. An instance that has been deserialized
        /// skips field initializers, so m_customAttributes may be null after it is read.
        /// </summary>
        [DataMember]
        private List<ECQuery> m_queries;
        [DataMember]
        private List<ContentGroup> m_contentGroups;
        [DataMember]
        private string m_name;
        [DataMember]
        private string m_label;
        [DataMember]
        private string m_displayType;
        [DataMember]
        private List<FieldDisplayInfo> m_fieldDispInfos;
        [DataMember]
        private Hashtable m_customAttributes = new Hashtable();

        /// <summary>
        /// A ContentGroup is the definition of one panel/tab worth of data. A PresentationDefinition
        /// has one or more contentGroups.  A content group can have multiple queries and information about
        /// how to put those queries into fields.
        /// </summary>
        public ContentGroup()
            {
            }

        public List<ECQuery> Queries { get { return m_queries; } set { m_queries = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string Label { get { return m_label; } set { m_label = value; } }
        public List<ContentGroup> ContentGroups { get { return m_contentGroups; } set { m_contentGroups = value; } }
        public string DisplayType { get { return m_displayType; } set { m_displayType = value; } }
        public List<FieldDisplayInfo> FieldDisplayInfos { get { return m_fieldDispInfos; } set { m_fieldDispInfos = value; } }
        public Hashtable CustomAttributes { get { return m_customAttributes; } }

        /// <summary>
        /// This method will add fields to the Content Group, based on the query classes and the select-specifications
        /// in the ECQuery. This method requires that exactly one query is in the ContentGroup.Queries property.
        /// </summary>
        public void GenerateFieldsFromQuery()
            {
            // A single query goes down the first-query path, which uses only the properties common
            // to its classes and keeps duplicate names.
            if(null != m_queries && m_queries.Count == 1)
                {
                GenerateFieldDisplayInfos(true);
                }
            else
                {
                if ((null == m_queries) || (m_queries.Count == 0))
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new NotSupportedException ("The GenerateFieldsFromQuery method requires a query in the Queries property to generate Fields " +
                        " for the ECQuery. No ECQuery was found in ContentGroup.Queries"));
                if (m_queries.Count > 1)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new NotSupportedException ("The GenerateFieldsFromQuery method requires only one query in the Queries property to generate Fields " +
                        "for the ECQuery. Multiple ECQueries were found in ContentGroup.Queries"));
                }
            }

        /// <summary>
        /// This method adds a field to the Content group for each ECQuery in the Content Group.  The
        /// ECQuery properties are where the fields may be generated from.
        /// </summary>
        public void GenerateFieldsFromAllQueriesAndClasses()
            {
            if (null == m_queries || m_queries.Count == 0)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new NotSupportedException ("The GenerateFieldsFromAllQueriesAndClasses method requires a query in the Queries property to generate Fields. " +
                    "No ECQuery was found in ContentGroup.Queries"));
            GenerateFieldDisplayInfos(false);
            }

        /// <summary>
        /// Rebuilds the field list from scratch, discarding any fields set earlier, including label
        /// and image fields.
        /// </summary>
        private void GenerateFieldDisplayInfos(bool firstQueryOnly)
            {
            m_fieldDispInfos = new List<FieldDisplayInfo>();
            List<ECQuery> Queries = new List<ECQuery>();
            if (firstQueryOnly)
                Queries.Add(m_queries[0]);
            else
                Queries = m_queries;
            foreach (ECQuery queryPtr in Queries)
                {
                List<IECProperty> props = new List<IECProperty>();
                if (queryPtr.SelectClause.SelectAllProperties)
                    {
                    //look at the class that gets queried and grab all the properties from it
                    if (firstQueryOnly)
                        props = ECClassHelper.GetCommonProperties(queryPtr.Classes);
                    else
                        props = ECClassHelper.GetProperties(queryPtr.Classes);
                    }
                else
                    {
                    //look at the select clause and get the properties specified there. But sort them alphabetically first.
                    // Alphabetical ordering makes the field ordering deterministic, and I guess makes it easier to sort them
                    // by those the user wants first.
                    props.AddRange(queryPtr.SelectClause.SelectedProperties);
                    // Properties picked explicitly are sorted so that field order does not depend
                    // on the order of the select clause.
                    props.Sort(new ECPropertyComparer());
                    }
                GenerateFieldDisplayInfosFromProperties(queryPtr.Classes, props.GetEnumerator(), null, null, !firstQueryOnly);

                foreach (Bentley.EC.Persistence.Query.RelatedInstanceSelectCriteria relatedCriteria in queryPtr.SelectClause.SelectedRelatedInstances)
                    {
                    // Related fields are added after the query's own properties. Their names are
                    // prefixed by the class specifier text and their labels by the relationship
                    // name.
                    string prefix = relatedCriteria.RelatedClassSpecifier.ToString();
                    string label = relatedCriteria.RelatedClassSpecifier.RelationshipClass.Name;
                    AddFieldsFromRelatedInstanceSelectCriteria(relatedCriteria, prefix, label, !firstQueryOnly);
                    }
                }
            }

        private void AddFieldsFromRelatedInstanceSelectCriteria(RelatedInstanceSelectCriteria relatedSelect, string prefix, string label, bool oneFieldPerPropertyName)
            {
            // A non-empty prefix gains a trailing "." so that property names join cleanly onto it.
            // For example, "Rel:Cls" becomes "Rel:Cls." and the field name becomes
            // "Rel:Cls.Width".
            StandardizePrefix(ref prefix);
            // output the fields selected from the related class
            IEnumerator propEnum = null;
            if (relatedSelect.SelectAllProperties)
                propEnum = (relatedSelect.RelatedClassSpecifier.RelatedClass as IEnumerable<IECProperty>).GetEnumerator();
            else
                propEnum = relatedSelect.SelectedProperties.GetEnumerator();
            if (null != propEnum)
                GenerateFieldDisplayInfosFromProperties(null, propEnum, prefix, label, oneFieldPerPropertyName);

            // output the fields selected from related instances of the related class
            foreach (Bentley.EC.Persistence.Query.RelatedInstanceSelectCriteria relatedCriteria in relatedSelect.SelectedRelatedInstances)
                {
                // Nested related selections append to the prefix that already ends in "." but not
                // to the label, so nested labels join without a separator.
                string newPrefix = prefix + relatedCriteria.RelatedClassSpecifier.ToString();
                string newLabel = label + relatedCriteria.RelatedClassSpecifier.RelationshipClass.Name;
                AddFieldsFromRelatedInstanceSelectCriteria(relatedCriteria, newPrefix, newLabel, oneFieldPerPropertyName);
                }
            }

        private void GenerateFieldDisplayInfosFromProperties(IEnumerable<IECClass> classes, IEnumerator propEnum, string prefix, string label, bool oneFieldPerPropertyName)
            {
            if (null == propEnum)
                return;
            while (propEnum.MoveNext())
                {
                // Items that are not IECProperty become null and are skipped by
                // AddPropertyToFields.
                IECProperty propDefinitionPtr = propEnum.Current as IECProperty;
                AddPropertyToFields(classes, propDefinitionPtr, prefix, label, oneFieldPerPropertyName, FieldDisplayInfos);
                }
            }

        /// <summary>
        /// Adds a field to the list of FieldDisplayInfo objects given a property definition. 
        /// </summary>
        /// <param name="property">The ECProperty to add to the content group</param>
        /// <param name="oneFieldPerPropertyName">A boolean that tells us to throw away 
        /// properties that have already been added to the the content group and have the same name.</param>
        public static FieldDisplayInfo AddPropertyToFields(IEnumerable<IECClass> classes, IECProperty property, bool oneFieldPerPropertyName, IList<FieldDisplayInfo> fields)
            {
            return AddPropertyToFields(classes, property, null, null, oneFieldPerPropertyName, fields);
            }

        private static FieldDisplayInfo AddPropertyToFields(IEnumerable<IECClass> classes, IECProperty property, string prefix, string label, bool oneFieldPerPropertyName, IList<FieldDisplayInfo> fields)
            {
            if (null == property)
                return null;

            FieldDisplayInfo fieldDispInfo = null;
            string name = prefix + property.Name;
            string fieldLabel = string.Empty;
            // Labels from related selections are joined to the property label with "."; for
            // example "Owns" and "Name" give "Owns.Name".
            if (string.IsNullOrEmpty(label))
                fieldLabel = property.DisplayLabel;
            else
                fieldLabel = label + NAME_SEPARATOR_TOKEN + property.DisplayLabel;
            string validName = name;
            // The duplicate check uses the encoded name, but the field keeps the raw prefixed name
            // as well.
            ECNameValidation.EncodeToValidName(ref validName);

            // Add property to the Fields unless one exists with the same name and we've specified to
            // not display properties with the same validName.
            if (!oneFieldPerPropertyName || (null == FindFieldByPropertyName(validName, fields)))
                {
                // Fields are merged by label. A second property with the same label adds per-class
                // accessors to the existing field instead of creating a new field.
                fieldDispInfo = FindFieldByLabel(fieldLabel, fields);
                // if we found the content group, we want to just add a new instance
                if ((null != fieldDispInfo) && (!fieldDispInfo.FieldDisplayInfoTable.ContainsKey(property.ClassDefinition.Name)))
                    {
                    List<string> processedClasses = new List<string>();
                    processedClasses.Add(property.ClassDefinition.Name);
                    if (null != classes)
                        {
                        //Put all classes in list into dictionary. We need to be able to specify a FieldDisplayInfo for every class in the query. Queries name
                        // a class. If we have a derived class, we have to hand the query the base class. Rather than reflecting directly into the actual instances
                        // of the given class, we rely on the class hierarchy -- i.e. we give instances of the derived class to the base class.
                        foreach (IECClass classPtr in classes)
                            {
                            IECProperty propertyPtr = classPtr[property.Name];
                            // Every query class that carries an equal property with the same name
                            // shares the accessor, so derived and base classes map to the same
                            // field.
                            if ((null != propertyPtr) && ECClassHelper.AreEqual(propertyPtr, property) && !processedClasses.Contains(classPtr.Name))
                                {
                                processedClasses.Add(classPtr.Name);
                                }
                            }
                        }
                    foreach (string index in processedClasses)
                        {
                        //don't add content group if class name is already there
                        if (!fieldDispInfo.FieldDisplayInfoTable.ContainsKey(index))
                            {
                            FieldDisplayInfo newContentGroup = new FieldDisplayInfo();
                            newContentGroup.PropertyAccessor = property.Name;
                            // Each per-class entry accesses the property by its plain name as an
                            // EC expression, without the prefix.
                            newContentGroup.PropertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
                            fieldDispInfo.FieldDisplayInfoTable.Add(index, newContentGroup);
                            }
                        }
                    }
                else
                    {
                    fieldDispInfo = new FieldDisplayInfo(property, validName, fieldLabel, name);
                    fields.Add(fieldDispInfo);
                    }
                }
            return fieldDispInfo;
            }

        /// <summary>
        /// This will take care of moving the instance label to the front of the ECQueryPropertyFields vector, if it's available
        /// and if a user hasn't already added a label field and won't be adding a label field through the query or query class parameters.
        /// If instance metadata is to be used, the instance label will always be added to the front if not already present.  This overrides any
        /// pre-existing instance labels added by the user. Label fields added on a per-class basis do override instance metadata.
        /// </summary>
        public void ApplyDefaultInstanceLabelHandling()
            {
            // This method needs exactly one query with at least one search class. Both empty and
            // multi-query groups raise NotSupportedException.
            if ((null == Queries) || (Queries.Count == 0) || (Queries[0].SearchClasses.Count == 0))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new NotSupportedException ("The ApplyDefaultInstanceLabelHandling method requires a query in the Queries property to generate Fields " +
                    " for the ECQuery. No ECQuery was found in ContentGroup.Queries"));
            if (m_queries.Count > 1)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new NotSupportedException ("The ApplyDefaultInstanceLabelHandling method requires only one query in the Queries property to generate Fields " +
                    "for the ECQuery. Multiple ECQueries were found in ContentGroup.Queries"));
            // A query that is polymorphic or mixes classes cannot rely on one class's label
            // property, so it gets a generic label field instead.
            if (IsHomogeneous() && !Queries[0].SearchClasses[0].IsPolymorphic)
                {
                // All classes in a FieldDisplayInfo have the same property.
                string instanceLabelProp = Bentley.ECObjects.Standards.InstanceLabel.GetPropertyName(Queries[0].SearchClasses[0].Class);

                if (null != instanceLabelProp)
                    {
                    FieldDisplayInfo instanceLabelField = (null == FieldDisplayInfos) ? null : FindFieldByPropertyName(instanceLabelProp, FieldDisplayInfos);

                    if (null != instanceLabelField)
                        {
                        // A visible label property is moved to the front. A hidden one gets a
                        // separate label field that borrows its label, so the hidden field keeps
                        // its attributes.
                        if (instanceLabelField.Visible)
                            {
                            FieldDisplayInfos.Remove(instanceLabelField);
                            FieldDisplayInfos.Insert(0, instanceLabelField);
                            }
                        else
                            //Instance label is already handled, and with another label. We don't want to display two labels or stomp on the attributes
                            //from the existing field.
                            AddInstanceLabelField(instanceLabelField.Label);
                        }
                    else
                        //User has not overridden default label with a field specification in query or limited field gathering to fields in query. 
                        //Use default instance label from instance metadata.
                        AddInstanceLabelField(Queries[0].SearchClasses[0].Class[instanceLabelProp].DisplayLabel);
                    }
                }
            else
                //Query is not homogeneous, so we need to insert a fake field.
                AddInstanceLabelField();
            }


        /// <summary>
        /// Will add a field to the front of the current list of ECQueryPropertyFields that are already in 
        /// the ECQuery, marked as an instance label.  Will use label from instance metadata, if available.
        /// </summary>
        /// <returns>The instance label FieldDisplayInfo</returns>
        public FieldDisplayInfo AddInstanceLabelField()
            {
            return AddInstanceLabelField(null);
            }

        /// <summary>
        /// Same as AddInstanceLabelField without arguments, but allows a specific label to be specified.
        /// </summary>
        public FieldDisplayInfo AddInstanceLabelField(string label)
            {
            // Any earlier label fields are removed first so that the group never holds more than
            // one.
            RemoveInstanceLabelFields();
            FieldDisplayInfo instanceLabelField = FieldDisplayInfo.CreateInstanceLabelField();
            //insert a field to the front of the list, so that it's used as the default title for things
            //that show only one instance at a time.
            if (null == FieldDisplayInfos)
                {
                FieldDisplayInfos = new List<FieldDisplayInfo>();
                FieldDisplayInfos.Add(instanceLabelField);
                }
            else
                {
                FieldDisplayInfos.Insert(0, instanceLabelField);
                }
            // The label is set after insertion. A null label keeps the default from
            // CreateInstanceLabelField.
            if (null != label)
                instanceLabelField.Label = label;
            return instanceLabelField;
            }

        public FieldDisplayInfo AddImageField(string fieldName)
            {
            // FieldDisplayInfos must not be null here, because unlike the label path neither this
            // call nor the insert below creates the list.
            RemoveImageFields();
            FieldDisplayInfo imageField = FieldDisplayInfo.CreateImageField(fieldName);
            FieldDisplayInfos.Insert(0, imageField);
            return imageField;
            }

        /// <summary>
        /// Removes instance label fields from the group.
        /// </summary>
        public void RemoveInstanceLabelFields()
            {
            if (null == FieldDisplayInfos)
                {
                return;
                }
            for (int i = 0; i < FieldDisplayInfos.Count; i++)
                {
                if (FieldDisplayInfos[i].IsInstanceLabelField)
                    {
                    FieldDisplayInfos.RemoveAt(i);
                    // The index steps back after each removal so that the element shifted into
                    // slot i is also checked.
                    i--;
                    }
                }
            }

        public void RemoveImageFields()
            {
            for (int i = 0; i < FieldDisplayInfos.Count; i++)
                {
                if (FieldDisplayInfos[i].IsImageField)
                    {
                    FieldDisplayInfos.RemoveAt(i);
                    i--;
                    }
                }
            }

        private bool IsHomogeneous()
            {
            // A query with zero or one class counts as homogeneous.
            IEnumerator<IECClass> enumerator = Queries[0].Classes.GetEnumerator();
            if (enumerator.MoveNext())
                {
                IECClass firstClass = enumerator.Current;
                while (enumerator.MoveNext())
                    {
                    IECClass thisClass = enumerator.Current;
                    if (!ECClassHelper.AreEqual(firstClass, thisClass))
                        return false;
                    }
                }
            //no difference found between classes, so return true
            return true;
            }

        public static FieldDisplayInfo FindFieldByPropertyName(string name, IList<FieldDisplayInfo> fields)
            {
            foreach (FieldDisplayInfo field in fields)
                {
                // Matching is exact and case-sensitive, and the first match wins. The list must
                // not be null.
                if (field.PropertyAccessor == name)
                    return field;
                }
            return null;
            }

        public static FieldDisplayInfo FindFieldByLabel(string label, IList<FieldDisplayInfo> fields)
            {
            foreach (FieldDisplayInfo field in fields)
                {
                if (field.Label == label)
                    return field;
                }
            return null;
            }

        /// <summary>
        /// This method will add a "." if necessary to the name in order to prepare it to be added to a vector
        /// of ECInstanceInfo objects.
        /// </summary>
        /// <param name="prefix">A reference to a string containing the prefix</param>
        private static void StandardizePrefix(ref string prefix)
            {
            if (null == prefix)
                {
                prefix = "";
                }
            else if (prefix.Length > 0)
                {
                prefix = prefix + ".";
                }
            }
        }
    }
