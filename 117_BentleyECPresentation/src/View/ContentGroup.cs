#region Using
using System;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Standards;
#endregion Using

namespace Bentley.EC.Presentation.View
    {
    /// <summary>
    /// Defines a Group of content to be displayed.
    /// </summary>
    /// <remarks>
    /// The content group specifies a Query expression that returns a collection of instances as 
    /// well as a set of fields displayed to the user. If no fields are defined, then the 
    /// fields to present are determined by the content service is generated according to the 
    /// query. The rule for obtaining fields from a query is:
    /// 
    /// SELECT ALL property heirarchy 
    /// 
    /// The query that is specified in the query is used to filter the 
    /// data.
    /// Each group may also have an set of ContentGroup children, objects 
    /// representing sets of instances directly related to this group, allowing the user to drill
    /// into each related set. 
    /// </remarks>
    [DataContract]
    public class ContentGroup
        {
        /// <summary>
        /// Joins prefixes to property names and labels to display labels, for example "Rel" and
        /// "Name" give "Rel.Name".
        /// </summary>
        private const string NAME_SEPARATOR_TOKEN = ".";
        [DataMember]
        List<ECQuery> m_queries;
        [DataMember]
        List<ContentGroup> m_contentGroups;
        [DataMember]
        String m_name;
        [DataMember]
        String m_label;
        [DataMember]
        String m_displayType;

        [DataMember]
        List<FieldDisplayInfo> m_fieldDispInfos;
        /// <summary>
        /// Created on construction and exposed only through a getter, so callers add to this table
        /// rather than replace it.
        /// </summary>
        [DataMember]
        Hashtable m_customAttributes = new Hashtable ();

        /// <summary>
        /// The constructor
        /// </summary>
        public ContentGroup ()
            {}
        /// <summary>
        /// List of Queries to be used for the heading. Multiple queries are supported.
        /// </summary>
        public List<ECQuery> Queries
            {
            get { return m_queries; }
            set { m_queries = value; }
            }
        /// <summary>
        /// Name of the content metadata used to create this group.
        /// </summary>
        public string Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        /// <summary>
        /// Title of the ContentGroup.
        /// </summary>
        public string Label
            {
            get { return m_label; }
            set { m_label = value; }
            }
        /// <summary>
        /// Child content groups
        /// </summary>
        public List<ContentGroup> ContentGroups
            {
            get { return m_contentGroups; }
            set { m_contentGroups = value; }
            }

        /// <summary>
        /// Display style of this Content Group
        /// </summary>
        public string DisplayType
            {
            get { return m_displayType; }
            set { m_displayType = value; }
            }

        /// <summary>
        /// An enumerable set of FieldDisplayInfo objects. These objects control the display 
        /// aspects of the fields related to this content group.
        /// </summary>
        public List<FieldDisplayInfo> FieldDisplayInfos
            {
            get { return m_fieldDispInfos; }
            set { m_fieldDispInfos = value; }
            }


        /// <summary>
        /// A way to specify custom attributes.
        /// </summary>
        public Hashtable CustomAttributes
            {
            get { return m_customAttributes; }
            }

        /// <summary>
        /// Using this content's query list, collects all of the unique
        /// properties from the classes referenced in the query and
        /// create a FieldDisplayInfo for each of these fields.  
        /// </summary>
        public void GenerateFieldsFromQuery ()
            {
            // Exactly one query is required; GenerateFieldDisplayInfos(true) reads only the first
            // query and uses common properties.
            if (null != m_queries && m_queries.Count == 1)
                {
                GenerateFieldDisplayInfos (true);
                }
            else if (null == m_queries || m_queries.Count == 0)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The GenerateFieldsFromQuery method requires a query in the Queries property to generate Fields "
                            + " for the ECQuery. No ECQuery was found in ContentGroup.Queries"));
                }
            else if (m_queries.Count > 1)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The GenerateFieldsFromQuery method requires only one query in the Queries property to generate Fields "
                            + "for the ECQuery. Multiple ECQueries were found in ContentGroup.Queries"));
                }
            }

        /// <summary>
        /// Generate fields from all the properties in all the queries and their classes. If more than one
        /// class is found with one property of the same name, the field will appear once with all classes
        /// attached to the field. If different classes have properties of the same name but different types.
        /// One field will appear, but will take the Type of the property of the last class defining the property.
        /// </summary>
        public void GenerateFieldsFromAllQueriesAndClasses ()
            {
            if (null == m_queries || m_queries.Count == 0)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The GenerateFieldsFromAllQueriesAndClasses method requires a query in the Queries property to generate Fields. " +
                        "No ECQuery was found in ContentGroup.Queries"));
                }
            GenerateFieldDisplayInfos (false);
            }

        /// <summary>
        /// Replaces the field list each time. With firstQueryOnly, only the first query's common
        /// properties are used and duplicate names are allowed if types differ; otherwise all
        /// properties of every query are used and each name gives one field.
        /// </summary>
        private void GenerateFieldDisplayInfos (bool firstQueryOnly)
            {
            this.m_fieldDispInfos = new List<FieldDisplayInfo> ();
            List<ECQuery> queries = new List<ECQuery> ();
            if (firstQueryOnly)
                {
                queries.Add (m_queries[0]);
                }
            else
                {
                // The stored list is used directly, not copied.
                queries = m_queries;
                }

            foreach (ECQuery query in queries)
                {
                List<IECProperty> properties = new List<IECProperty> ();
                if (query.SelectClause.SelectAllProperties)
                    {
                    if (firstQueryOnly)
                        properties = ECClassHelper.GetCommonProperties (query.Classes);
                    else
                        properties = ECClassHelper.GetProperties (query.Classes);
                    }
                else
                    {
                    properties.AddRange (query.SelectClause.SelectedProperties);
                    // Explicit selections are sorted so that field order does not depend on the
                    // order they were written in.
                    properties.Sort ((p1, p2) => string.Compare (p1.DisplayLabel, p2.DisplayLabel)); // as the EC objects library's internal ECPropertyComparer
                    }

                // first generate standard based property fields

                this.GenerateFieldDisplayInfosFromProperties (query.Classes, properties.GetEnumerator (), null, null, !firstQueryOnly);

                // then deal with RelatedInstanceSelectCriteria

                foreach (RelatedInstanceSelectCriteria relatedSelect in query.SelectClause.SelectedRelatedInstances)
                    {
                    // add first related class set from its related properties, prefix with relationship name
                    string prefix = relatedSelect.RelatedClassSpecifier.ToString ();
                    // The relationship class name becomes the label prefix shown before each
                    // related property's label.
                    string label = relatedSelect.RelatedClassSpecifier.RelationshipClass.Name;
                    AddFieldsFromRelatedInstanceSelectCriteria (relatedSelect, prefix, label, !firstQueryOnly);
                    }
                }
            }

        /// <summary>
        /// Adds fields for a related selection, then recurses into nested selections, building the
        /// prefix and label at each level.
        /// </summary>
        private void AddFieldsFromRelatedInstanceSelectCriteria (RelatedInstanceSelectCriteria relatedSelect, string prefix, string label, bool oneFieldPerPropertyName)
            {
            // Turns a null prefix into an empty one and ends a non-empty prefix with the
            // separator, so property names join as "prefix.Name".
            StandardizePrefix (ref prefix);

            // 1. add properties for the related class specifier
            IEnumerator enumerator = null;
            if (relatedSelect.SelectAllProperties)
                {
                enumerator = ((IEnumerable<IECProperty>) relatedSelect.RelatedClassSpecifier.RelatedClass).GetEnumerator ();
                }
            else
                {
                enumerator = relatedSelect.SelectedProperties.GetEnumerator ();
                }

            if (null != enumerator)
                {
                // Related fields pass no classes, so they are not matched against other classes by
                // property name.
                this.GenerateFieldDisplayInfosFromProperties (null, enumerator, prefix, label, oneFieldPerPropertyName);
                }

            // 2. then deal with nested related instances
            foreach (RelatedInstanceSelectCriteria nestedRelatedSelect in relatedSelect.SelectedRelatedInstances)
                {
                // The standardized prefix already ends with the separator, so nested prefixes
                // chain as "A.B.Name".
                string nestedPrefix = prefix + nestedRelatedSelect.RelatedClassSpecifier.ToString ();
                // Labels are joined with no separator, unlike the prefixes.
                string nestedLabel = label + nestedRelatedSelect.RelatedClassSpecifier.RelationshipClass.Name;
                AddFieldsFromRelatedInstanceSelectCriteria (nestedRelatedSelect, nestedPrefix, nestedLabel, oneFieldPerPropertyName);
                }
            }

        private void GenerateFieldDisplayInfosFromProperties (IEnumerable<IECClass> classes, IEnumerator propEnum, string prefix, string label, bool oneFieldPerPropertyName)
            {
            if (null == propEnum)
                return;

            while (propEnum.MoveNext ())
                {
                // Items that are not properties become null and are skipped by
                // AddPropertyToFields.
                IECProperty property = propEnum.Current as IECProperty;
                AddPropertyToFields (classes, property, prefix, label, oneFieldPerPropertyName, this.FieldDisplayInfos);
                }
            }

        /// <summary>
        /// Adds a field to the content group for the specified property (provided the field does not already exist as determined by this method). 
        /// Also checks to see if the property may be found in other classes where the property has the same type (even if not the same property).
        /// </summary>
        /// <param name="classes">Optional list of classes to check for the property name in (you may specify <c>null</c>)</param>
        /// <param name="property">Property to add if a field with the same name does not already exist</param>
        /// <param name="oneFieldPerPropertyName">If <c>true</c>, no two fields may have the same name. If <c>false</c> a field by the same name is acceptible provided the type of the property is different.</param>
        /// <param name="fields">List of fields to add the new field to, if needed</param>
        public static FieldDisplayInfo AddPropertyToFields (IEnumerable<IECClass> classes, IECProperty property, bool oneFieldPerPropertyName, IList<FieldDisplayInfo> fields)
            {
            return AddPropertyToFields (classes, property, null, null, oneFieldPerPropertyName, fields);
            }

        /// <summary>
        /// Returns the matching or new field, or null when the property is null or a field with the
        /// same encoded name already exists and oneFieldPerPropertyName is set.
        /// </summary>
        private static FieldDisplayInfo AddPropertyToFields (IEnumerable<IECClass> classes, IECProperty property, string prefix, string label, bool oneFieldPerPropertyName, IList<FieldDisplayInfo> fields)
            {
            // this can be called more than once on the same list...
            // this would result in dup of fields w/o the oneFieldPerPropertyName check
            if (null == property)
                return null;

            FieldDisplayInfo field = null;

            string propName = prefix + property.Name;
            string displayLabel = string.Empty;
            if (String.IsNullOrEmpty (label))
                displayLabel = property.DisplayLabel;
            else
                displayLabel = label + NAME_SEPARATOR_TOKEN + property.DisplayLabel;

            string validPropName = propName;
            // The prefixed name may hold separators or other characters that are not valid in
            // names, so it is encoded before being used as the accessor and compared with existing
            // fields.
            ECNameValidation.EncodeToValidName (ref validPropName);

            if (oneFieldPerPropertyName && null != FindFieldByPropertyName (validPropName, fields))
                return field;

            // search for an existing field by display label 
            bool classNameExists = false;

            // An existing field with the same display label is reused, unless one of the classes
            // is already attached to it; in that case a new field is added.
            field = FindFieldByLabel (displayLabel, fields);

            // knock down the ECClass name hierarchy
            List<string> classNameHierarchy = new List<string> ();
            // The defining class is always attached, even when no classes are given.
            classNameHierarchy.Add (property.ClassDefinition.Name);

            if (null != classes)
                {
                // find all other classes in the query containing a property equal to this property
                foreach (IECClass c in classes)
                    {
                    IECProperty cProp = c[property.Name];
                    if (null != cProp)
                        {
                        // Only classes whose property matches this one count; a same-named
                        // property of another type is left for its own field.
                        if (ECClassHelper.AreEqual (cProp, property))
                            {
                            if (!classNameHierarchy.Contains (c.Name))
                                {
                                classNameHierarchy.Add (c.Name);
                                }

                            if (null != field && field.FieldDisplayInfoTable.ContainsKey (c.Name))
                                {
                                classNameExists = true;
                                }
                            }
                        }
                    }
                }

            // A new field is made when no field has this label, or when a matching class is
            // already on the found field, so duplicate labels can occur when types differ.
            if (null == field || classNameExists)
                {
                field = new FieldDisplayInfo (property, validPropName, displayLabel, propName);
                fields.Add (field);
                }

            // good now add the class names as ECEXPRESSION fields
            foreach (string className in classNameHierarchy)
                {
                // Each class is attached once, with an expression accessor on the unprefixed
                // property name.
                if (!field.FieldDisplayInfoTable.ContainsKey (className))
                    {
                    FieldDisplayInfo subField = new FieldDisplayInfo ();
                    subField.PropertyAccessor = property.Name;
                    subField.PropertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
                    field.FieldDisplayInfoTable.Add (className, subField);
                    }
                }

            return field;
            }

        /// <summary>
        /// Applies default instance label handling to the ContentGroup. For a homogeneous, non-polymorphic query whose
        /// class defines an instance label property, the matching field is moved to the front if visible, otherwise an
        /// instance label field using that label is added. In all other cases a default instance label field is added.
        /// </summary>
        public void ApplyDefaultInstanceLabelHandling ()
            {
            // Also fails on the first query having no search classes, because the class at index
            // zero is read below.
            if (null == Queries || Queries.Count == 0 || Queries[0].SearchClasses.Count == 0)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The ApplyDefaultInstanceLabelHandling method requires a query in the Queries property to generate Fields "
                            + " for the ECQuery. No ECQuery was found in ContentGroup.Queries"));
                }
            else if (m_queries.Count > 1)
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The ApplyDefaultInstanceLabelHandling method requires only one query in the Queries property to generate Fields "
                            + "for the ECQuery. Multiple ECQueries were found in ContentGroup.Queries"));
                }

            // Only a single, non-polymorphic class can be given a label property; anything else
            // gets the default label field.
            if (IsHomogeneous () && !Queries[0].SearchClasses[0].IsPolymorphic)
                {
                // put in the accepted behavior of smart labels (producing a label value into a locally-defined property name
                // if possible - if the label is not defined in a field already.
                string instanceLabelPropertyName = InstanceLabel.GetPropertyName (Queries[0].SearchClasses[0].Class);
                // When the class defines no label property, nothing is changed, not even a default
                // label field being added.
                if (null != instanceLabelPropertyName)
                    {
                    FieldDisplayInfo instanceLabelFieldInfo = (null == FieldDisplayInfos) ? null : FindFieldByPropertyName (instanceLabelPropertyName, FieldDisplayInfos);

                    // there is already a field for this property
                    if (null != instanceLabelFieldInfo)
                        {
                        if (instanceLabelFieldInfo.Visible)
                            {
                            // bubble this info to the top, where the general algorithm will find is
                            this.FieldDisplayInfos.Remove (instanceLabelFieldInfo);
                            // Moving the visible field to index zero makes it act as the label
                            // field, so no label field is added.
                            this.FieldDisplayInfos.Insert (0, instanceLabelFieldInfo);
                            return;
                            }
                        else
                            {
                            // A hidden field cannot serve as the label, so a label field is added
                            // that takes the field's label text.
                            AddInstanceLabelField (instanceLabelFieldInfo.Label);
                            return;
                            }
                        }
                    else
                        {
                        AddInstanceLabelField (Queries[0].SearchClasses[0].Class[instanceLabelPropertyName].DisplayLabel);
                        return;
                        }
                    }
                }
            else
                {
                AddInstanceLabelField ();
                }
            }

        /// <summary>
        /// Adds an instanceLabel field that displays the value of the instance label for 
        /// each element in the content group. The instance label field is added to the 
        /// front of the <see cref="FieldDisplayInfo"/> list - returns the 
        /// <see cref="FieldDisplayInfo"/> instance that was created.
        /// </summary>
        public FieldDisplayInfo AddInstanceLabelField ()
            {
            return AddInstanceLabelField (null);
            }

        /// <summary>
        /// Adds an instanceLabel field that displays the value of the instance label for 
        /// each element in the content group. The instance label field is added to the 
        /// front of the <see cref="FieldDisplayInfo"/> list and is given the specified
        /// <see cref="FieldDisplayInfo.Label"/> if not null - returns the 
        /// <see cref="FieldDisplayInfo"/> instance that was created.
        /// </summary>
        public FieldDisplayInfo AddInstanceLabelField (string label)
            {
            // Any existing label field is removed first, so the list holds at most one label
            // field.
            RemoveInstanceLabelFields ();

            // add the InstanceLabel field - hidden, internal field that calculates the current InstanceLabel
            FieldDisplayInfo labelField = FieldDisplayInfo.CreateInstanceLabelField ();

            // add the field to the heading fields at position 0
            if (null == FieldDisplayInfos)
                {
                FieldDisplayInfos = new List<FieldDisplayInfo> ();
                FieldDisplayInfos.Add (labelField);
                }
            else
                {
                FieldDisplayInfos.Insert (0, labelField);
                }

            // A null label keeps the default label that CreateInstanceLabelField set.
            if (null != label)
                {
                labelField.Label = label;
                }

            return labelField;
            }

        /// <summary>
        /// Adds an image field that displays the image at the specified <paramref name="fieldName"/>. The image field is 
        /// added to the front of the <see cref="FieldDisplayInfo"/> list - returns the <see cref="FieldDisplayInfo"/> instance that was created.
        /// </summary>
        public FieldDisplayInfo AddImageField (string fieldName)
            {
            // Any existing image field is removed first, so only one image field is kept and it
            // sits at index zero.
            RemoveImageFields ();

            // add the ImageField field - hidden, internal field that calculates the current ImagePath.
            FieldDisplayInfo imageField = FieldDisplayInfo.CreateImageField (fieldName);
            if (null == FieldDisplayInfos)
                FieldDisplayInfos = new List<FieldDisplayInfo> ();
            FieldDisplayInfos.Insert (0, imageField);
            return imageField;
            }

        /// <summary>
        /// Removes any instanceLabel fields from the set of field specifications
        /// </summary>
        public void RemoveInstanceLabelFields ()
            {
            if (null == FieldDisplayInfos)
                return;

            // The index is stepped back after each removal so the item that moved into place is
            // not skipped.
            for (int i = 0; i < FieldDisplayInfos.Count; i++)
                {
                if (FieldDisplayInfos[i].IsInstanceLabelField)
                    {
                    FieldDisplayInfos.RemoveAt (i);
                    --i;
                    }
                }
            }

        /// <summary>
        /// Removes any image the fields from the specification
        /// </summary>
        public void RemoveImageFields ()
            {
            if (null == FieldDisplayInfos)
                return;

            for (int i = 0; i < FieldDisplayInfos.Count; i++)
                {
                if (FieldDisplayInfos[i].IsImageField)
                    {
                    FieldDisplayInfos.RemoveAt (i);
                    --i;
                    }
                }
            }

        /// <summary>
        /// Determines if the content group has fields for related nested content.
        /// </summary>
        public bool HasRelatedFields
            {
            get
                {
                if (null == FieldDisplayInfos || FieldDisplayInfos.Count == 0)
                    return false;

                foreach (var fieldDispInfo in FieldDisplayInfos)
                    {
                    // Only expression accessors that name a relationship count as related fields.
                    if (fieldDispInfo.IsECExpressionPropertyAccessor && ECRelationshipUtility.IsRelationshipAccessor (fieldDispInfo.PropertyAccessor))
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// True when the first query lists no classes or all its classes are equal to the first.
        /// </summary>
        private bool IsHomogeneous ()
            {
            IEnumerator<IECClass> esClass = Queries[0].Classes.GetEnumerator ();
            if (esClass.MoveNext ())
                {
                IECClass firstClass = esClass.Current;
                while (esClass.MoveNext ())
                    {
                    IECClass nextClass = esClass.Current;
                    if (!ECClassHelper.AreEqual (firstClass, nextClass))
                        return false;
                    }
                }

            return true;
            }

        /// <summary>
        /// Helper to search for a <see cref="FieldDisplayInfo"/> by its <see cref="FieldDisplayInfo.PropertyAccessor"/>.
        /// </summary>
        public static FieldDisplayInfo FindFieldByPropertyName (string name, IList<FieldDisplayInfo> fields)
            {
            // Throws if fields is null; only exact, case-sensitive matches on the accessor are
            // found, and the first match wins.
            foreach (FieldDisplayInfo fieldDispInfo in fields)
                {
                if (fieldDispInfo.PropertyAccessor == name)
                    return fieldDispInfo;
                }
            return null;
            }

        /// <summary>
        /// Helper to find a <see cref="FieldDisplayInfo"/> by its <see cref="FieldDisplayInfo.Label"/>
        /// </summary>
        public static FieldDisplayInfo FindFieldByLabel (string label, IList<FieldDisplayInfo> fields)
            {
            foreach (FieldDisplayInfo fieldDispInfo in fields)
                {
                // Compares with string equality, so labels that differ only in case are different
                // fields.
                if (fieldDispInfo.Label == label)
                    return fieldDispInfo;
                }
            return null;
            }

        private static void StandardizePrefix (ref string prefix)
            {
            if (null == prefix)
                {
                prefix = "";
                }
            else if (prefix.Length > 0)
                {
                prefix += NAME_SEPARATOR_TOKEN;
                }
            }
        }
    }
