using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Wraps the image custom attribute as a map from prefixed state names to image monikers. Keys
    /// are always stored with the "Moniker_" prefix, so "Default" and "Moniker_Default" refer to
    /// the same entry.
    /// </summary>
    public class CustomImageSpecification : EncapsulatedECCustomAttribute<IExtensibleMetadata, CustomImageSpecification>
        {
        #region EncapsulatedECCustomAttribute Methods

        /// <summary>
        /// Writes every known state whose prefixed name is a local property of the attribute class.
        /// A state with no matching property is skipped after an optional warning, both when
        /// exceptions are being ignored and when they are not, so nothing is thrown here.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            foreach (var imageState in m_monikersByState.Keys)
                {
                string validPropertyName = GetValidPropertyName(imageState);

                IECProperty property = customAttributeInstance.ClassDefinition.FindLocalProperty(validPropertyName);
                if (null != property)
                    {
                    customAttributeInstance.SetAsString(validPropertyName, m_monikersByState[imageState]);
                    }
                else
                    {
                    String message = "Image state (" + validPropertyName + ") does not exist in CustomImageSpecification ECClass";
                    if (ECObjects.Logger.isSeverityEnabled(Logging.SEVERITY.LOG_WARNING))
                        ECObjects.Logger.warning(message);
                    // The continue and the end of the loop have the same effect, so an unknown
                    // state never stops the remaining states from being written.
                    if (Bentley.Exceptions.ExceptionPolicyConfiguration.IgnoringExceptions)
                        {
                        continue;
                        }
                    }
                }
            }

        /// <param name="customAttributeHolder"></param>
        /// <param name="customImageSpecificationInstance"></param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customImageSpecificationInstance)
            {
            // Every property of the instance is copied, including properties with no value. Names
            // are normalised to the prefixed form so that lookups through GetImageMonikerForState
            // find them.
            foreach (IECPropertyValue member in customImageSpecificationInstance)
                {
                var str = GetValidPropertyName(member.Property.Name);
                m_monikersByState[str] = member.StringValue;
                }
            }
        #endregion

        #region Static Methods

        /// <summary>
        /// Adds the prefix only when it is not already there, which makes the call safe to repeat.
        /// For example, "Expanded" becomes "Moniker_Expanded", and "Moniker_Expanded" comes back
        /// unchanged. The check is case-sensitive, so "moniker_X" becomes "Moniker_moniker_X".
        /// </summary>
        static private string GetValidPropertyName(string candidatePropertyName)
            {
            if (candidatePropertyName.StartsWith(IMAGE_STATE_PREFIX))
                return candidatePropertyName;
            return IMAGE_STATE_PREFIX + candidatePropertyName;
            }

        #endregion

        #region Public const Methods

        // Lets see, what are some legit image states?
        const string DEFAULT_IMAGE_PROPERTY_NAME = "Default";
        const string EXPANDED_IMAGE_PROPERTY_NAME = "Expanded";
        const string COLLAPSED_IMAGE_PROPERTY_NAME = "Collapsed";

        /// <summary>
        /// Every state key is stored with this prefix. Property names in the attribute class must
        /// begin with it for SetValueOfECCustomAttribute to write them.
        /// </summary>
        const string IMAGE_STATE_PREFIX = "Moniker_";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the image moniker description for the "Default" state.
        /// </summary>
        /// <value>
        /// The "Default" image moniker.
        /// </value>
        public string DefaultImageMoniker
            {
            get
                {
                return this.GetImageMonikerForState(DEFAULT_IMAGE_PROPERTY_NAME);
                }
            }

        /// <summary>
        /// Gets the image moniker description for the "Expanded" state.
        /// </summary>
        /// <value>
        /// The "Expanded" image moniker.
        /// </value>
        public string ExpandedImageMoniker
            {
            get
                {
                return this.GetImageMonikerForState(EXPANDED_IMAGE_PROPERTY_NAME);
                }
            }

        /// <summary>
        /// Gets the image moniker description for the "Collapsed" state.
        /// </summary>
        /// <value>
        /// The "Collapsed" image moniker.
        /// </value>
        public string CollapsedImageMoniker
            {
            get
                {
                return this.GetImageMonikerForState(COLLAPSED_IMAGE_PROPERTY_NAME);
                }
            }

        /// <summary>
        /// Returns the iamge moniker description for the specified image state.
        /// </summary>
        /// <param name="imageState">one of the image states.</param>
        /// <returns>
        /// The image moniker for the specified image state, or an empty string if the image state is not defined.
        /// </returns>
        public string GetImageMonikerForState(string imageState)
            {
            // Callers may pass either a bare or a prefixed state name. An unknown state returns an
            // empty string, never null.
            var candidateProperty = GetValidPropertyName(imageState);
            string retval = "";
            if (m_monikersByState.TryGetValue(candidateProperty, out retval))
                {
                return retval;
                }
            return "";
            }

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// The three standard states always exist in the map, even when no moniker is given; they
        /// start as empty strings.
        /// </summary>
        public CustomImageSpecification() : this("", "", "", null)
            {
            }

        public CustomImageSpecification(string defaultImageMoniker) : this(defaultImageMoniker, "", "", null)
            {
            }

        public CustomImageSpecification(string defaultImageMoniker, string expandedImageMoniker, string collapsedImageMoniker) : this(defaultImageMoniker, expandedImageMoniker, collapsedImageMoniker, null)
            {
            }

        IDictionary<string, string> m_monikersByState = new Dictionary<string, string>();

        /// <summary>
        /// The three standard states are added first, so extra pairs with the same prefixed key
        /// replace them. Keys from the extra pairs are stored with the prefix added, so a bare key
        /// such as "Hover" is stored as "Moniker_Hover", which GetImageMonikerForState("Hover")
        /// looks up.
        /// </summary>
        public CustomImageSpecification(string defaultImageMoniker, string expandedImageMoniker, string collapsedImageMoniker, IDictionary<string, string> otherStateMonikerPairs)
            {
            this.m_monikersByState[GetValidPropertyName(DEFAULT_IMAGE_PROPERTY_NAME)] = defaultImageMoniker;
            this.m_monikersByState[GetValidPropertyName(EXPANDED_IMAGE_PROPERTY_NAME)] = expandedImageMoniker;
            this.m_monikersByState[GetValidPropertyName(COLLAPSED_IMAGE_PROPERTY_NAME)] = collapsedImageMoniker;
            if (otherStateMonikerPairs == null)
                return;
            foreach (var key in otherStateMonikerPairs.Keys)
                {
                m_monikersByState[GetValidPropertyName(key)] = otherStateMonikerPairs[key];
                }
            }

        #endregion
        }


    /// <summary>
    /// Wraps the sort settings custom attribute. The type and direction are stored as the integer
    /// values of their enums.
    /// </summary>
    public class InstanceSortingOptions : EncapsulatedECCustomAttribute<IExtensibleMetadata, InstanceSortingOptions>
        {
        private const String SORTING_TYPE_PROPERTY = "SortingType";
        private const String SORTING_DIRECTION_PROPERTY = "SortingDirection";
        private const String SORTING_PROPERTY_NAME = "SortingProperty";

        #region Constructors / Destructors

        public InstanceSortingOptions()
            : this(InstanceSortingTypes.NaturalSorting, InstanceSortingDirection.Ascending, null)
            {
            }

        InstanceSortingTypes m_sortingType = InstanceSortingTypes.NaturalSorting;

        InstanceSortingDirection m_direction;
        string m_sortingPropertyName;

        public InstanceSortingOptions(InstanceSortingTypes sortingType, InstanceSortingDirection direction, string sortPropertyName)
            {
            m_sortingType = sortingType;
            m_direction = direction;
            m_sortingPropertyName = sortPropertyName;
            }
        #endregion

        #region EncapsulatedECCustomAttribute Methods

        /// <summary>
        /// Each value is written only if the attribute class declares it locally. A null property
        /// name leaves the SortingProperty value in the instance unchanged.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            if (customAttributeInstance.ClassDefinition.FindLocalProperty(SORTING_TYPE_PROPERTY) != null)
                customAttributeInstance[SORTING_TYPE_PROPERTY].IntValue = (int)this.m_sortingType;
            if (customAttributeInstance.ClassDefinition.FindLocalProperty(SORTING_DIRECTION_PROPERTY) != null)
                customAttributeInstance[SORTING_DIRECTION_PROPERTY].IntValue = (int)this.m_direction;
            if (null != m_sortingPropertyName
                && customAttributeInstance.ClassDefinition.FindLocalProperty(SORTING_PROPERTY_NAME) != null)
                customAttributeInstance[SORTING_PROPERTY_NAME].StringValue = (string)this.m_sortingPropertyName;
            }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue member in customAttributeInstance)
                {
                String memberName = member.Property.Name;
                if (SORTING_TYPE_PROPERTY == memberName)
                    {
                    // A null type value becomes 1, while a failed parse becomes 0, because
                    // TryParse sets its out argument to zero when it fails. Any integer is cast
                    // into the enum without a range check.
                    int tmp = 1;
                    if (!member.IsNull)
                        int.TryParse(member.StringValue, out tmp);
                    this.m_sortingType = (InstanceSortingTypes)tmp;
                    }
                else if (SORTING_DIRECTION_PROPERTY == memberName)
                    {
                    // A null or unparsable direction becomes 0. Out-of-range integers are cast
                    // without a check.
                    int parsedVal = 0;
                    if (!member.IsNull)
                        int.TryParse(member.StringValue, out parsedVal);

                    this.m_direction = (InstanceSortingDirection)parsedVal;
                    }
                else if (SORTING_PROPERTY_NAME == memberName)
                    {
                    // Reset first so that a null value in the instance clears any name set by the
                    // constructor.
                    this.m_sortingPropertyName = null;
                    if (!member.IsNull)
                        this.m_sortingPropertyName = member.StringValue;
                    }
                }
            }
        #endregion

        #region Properties

        public InstanceSortingTypes SortingType
            {
            get
                {
                return m_sortingType;
                }
            }

        public InstanceSortingDirection SortingDirection
            {
            get
                {
                return m_direction;
                }
            }

        public String SortingPropertyName
            {
            get
                {
                return m_sortingPropertyName;
                }
            }

        #endregion
        }

    /// <summary>
    /// Wraps the priority custom attribute as a single integer.
    /// </summary>
    public class ClassPriority : EncapsulatedECCustomAttribute<IExtensibleMetadata, ClassPriority>
        {
        #region Constructors / Destructors

        public ClassPriority() 
            : this(DefaultPriority)
            {
            }

        public ClassPriority(int classPriority)
            {
            this.m_priority = classPriority;
            }
        #endregion

        #region EncapsulatedECCustomAttribute Methods

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            if (customAttributeInstance.ClassDefinition.FindLocalProperty(PRIORITY_PROPERTY) != null)
                customAttributeInstance[PRIORITY_PROPERTY].IntValue = this.m_priority;
            }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue member in customAttributeInstance)
                {
                if (PRIORITY_PROPERTY == member.Property.Name)
                    {
                    // Null and unparsable values both fall back to DefaultPriority. For example,
                    // "abc" gives 0.
                    int temp = ClassPriority.DefaultPriority;
                    if (!member.IsNull && !int.TryParse(member.StringValue, out temp))
                        temp = ClassPriority.DefaultPriority;
                    this.m_priority = temp;
                    }
                }
            }
        #endregion

        #region Public const members

        /// <summary>
        /// The default ClassPriority.
        /// </summary>
        public const int DefaultPriority = 0;

        #endregion

        #region Property

        public int Priority
            {
            get
                {
                return m_priority;
                }
            }
        #endregion

        #region Private Fields
        private int m_priority;
        /// <summary>
        /// Must match the property name in the attribute class. Writing is skipped silently if that
        /// property is missing.
        /// </summary>
        private const string PRIORITY_PROPERTY = "Priority";
        #endregion
        }

    /// <summary>
    /// Describes a specification that can be used to relate a parent class to multiple child
    /// classes through a specified path of relationship classes.
    /// </summary>
    /// <remarks>
    /// This class is used by the <see cref="Bentley.ECObjects.Standards.RelatedItemsDisplaySpecifications"/> custom attribute.
    /// </remarks>
    /// <seealso cref="Bentley.ECObjects.Standards.RelatedItemsDisplaySpecifications">RelatedItemsDisplaySpecifications custom attribute</seealso>
    public class RelatedItemsDisplaySpecification
        {
        /// <summary>
        /// Plain data holder for one entry of RelatedItemsDisplaySpecifications. None of the fields
        /// are checked for null or format.
        /// </summary>
        private string m_parentClass;
        private string m_relationshipPath;
        private IList<string> m_derivedClasses;

        /// <summary>
        /// Gets or sets the parent class.
        /// </summary>
        /// <value>
        /// The parent class.
        /// </value>
        /// <example>
        /// These examples all assume that there is an existing schema named "SchemaA".
        /// <code>
        /// // Uses the default name-space prefix as the schema name prefix.
        /// ParentClass = "ClassA"
        /// 
        /// // Uses the bare schema name as the schema name prefix.
        /// Prefix = SchemaA, Name = ClassA
        /// 
        /// // Uses the name-space prefix as the schema name prefix.
        /// NamespacePrefix = a, Name = ClassA
        /// </code>
        /// </example>
        public string ParentClass
            {
            get { return m_parentClass; }
            set { m_parentClass = value; }
            }
        /// <summary>
        /// Gets or sets the relationship path.
        /// </summary>
        /// <remarks>
        /// The relationship path must represent a path within a single EC Schema.
        /// </remarks>
        /// <value>
        /// The relationship path.
        /// </value>
        public string RelationshipPath
            {
            get { return m_relationshipPath; }
            set { m_relationshipPath = value; }
            }
        /// <summary>
        /// Gets the derived classes that can be related to the parent class through the
        /// relationships specified in the <see cref="RelationshipPath"/> property.
        /// </summary>
        /// <value>
        /// The derived classes that can be related to the parent class.
        /// </value>
        public IList<string> DerivedClasses
            {
            get { return m_derivedClasses; }
            }
        private RelatedItemsDisplaySpecification()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedItemsDisplaySpecification"/> class.
        /// </summary>
        /// <param name="parentClass">The parent class.</param>
        /// <param name="relationshipPath">The relationship path.</param>
        /// <param name="derivedClasses">The derived classes.</param>
        public RelatedItemsDisplaySpecification(
            string parentClass,
            string relationshipPath,
            IList<string> derivedClasses)
            {
            // The derived class list is copied, so later changes to the caller's list do not
            // affect it. A null list becomes an empty one, so DerivedClasses is never null through
            // this constructor.
            ParentClass = parentClass;
            RelationshipPath = relationshipPath;
            if (null != derivedClasses)
                m_derivedClasses = new List<string>(derivedClasses);
            else
                m_derivedClasses = new List<string>();
            }
        }

    /// <summary>
    /// This custom attribute holds a collection of <see cref="RelatedItemsDisplaySpecification"/> objects.
    /// </summary>
    public class RelatedItemsDisplaySpecifications
        : EncapsulatedECCustomAttribute<IExtensibleMetadata, RelatedItemsDisplaySpecifications>
        {
        /// <summary>
        /// Holds the parsed specifications. Both constructors set it to a list, and a
        /// specifications array found while populating replaces its contents.
        /// </summary>
        private List<RelatedItemsDisplaySpecification> m_specifications;

        private const string SPECIFICATIONS_PROPERTY = "Specifications";
        private const string PARENT_CLASS_PROPERTY = "ParentClass";
        private const string RELATIONSHIP_PATH_PROPERTY = "RelationshipPath";
        private const string DERIVED_CLASSES_PROPERTY = "DerivedClasses";

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedItemsDisplaySpecifications"/> class.
        /// </summary>
        public RelatedItemsDisplaySpecifications()
            : this(new List<RelatedItemsDisplaySpecification>())
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedItemsDisplaySpecifications"/> class.
        /// </summary>
        /// <param name="specifications">The specifications.</param>
        public RelatedItemsDisplaySpecifications(IList<RelatedItemsDisplaySpecification> specifications)
            {
            // The caller's list is copied. A null argument makes the List constructor throw
            // ArgumentNullException.
            this.m_specifications = new List<RelatedItemsDisplaySpecification>(specifications);
            }
        #region EncapsulatedECCustomAttribute Methods
        /// <summary>
        /// Sets the values of the associated <see cref="IECInstance"/> representing this custom attribute.
        /// </summary>
        /// <param name="customAttributeInstance">The custom attribute instance.</param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            // If the instance has no specifications array, nothing is written. Otherwise the array
            // is cleared first so that entries are replaced rather than appended, and the stored
            // order follows m_specifications.
            IECArrayValue specificationsArrayValue = customAttributeInstance[SPECIFICATIONS_PROPERTY] as IECArrayValue;
            if (null != specificationsArrayValue)
                {
                specificationsArrayValue.Clear();
                foreach (RelatedItemsDisplaySpecification spec in this.m_specifications)
                    {
                    // Each new array element is expected to be a struct with ParentClass,
                    // RelationshipPath and DerivedClasses members. The element is used without a
                    // null check.
                    IECStructValue specValue = specificationsArrayValue.Add() as IECStructValue;
                    specValue[PARENT_CLASS_PROPERTY].StringValue = spec.ParentClass;
                    specValue[RELATIONSHIP_PATH_PROPERTY].StringValue = spec.RelationshipPath;
                    IECArrayValue derivedClasses = specValue[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                    foreach (string className in spec.DerivedClasses)
                        {
                        IECPropertyValue classValue = derivedClasses.Add();
                        classValue.StringValue = className;
                        }
                    }
                }
            }
        /// <summary>
        /// Populates the values of this custom attribute from the associated attribute instance.
        /// </summary>
        /// <param name="customAttributeHolder">The holder that the custom attribute is either
        /// on or is applied to.</param>
        /// <param name="customAttributeInstance">The custom attribute instance.</param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue instanceMember in customAttributeInstance)
                {
                if (SPECIFICATIONS_PROPERTY == instanceMember.Property.Name)
                    {
                    // The list is emptied before reading, so a specifications property without a
                    // value leaves no specifications.
                    if (null == this.m_specifications)
                        this.m_specifications = new List<RelatedItemsDisplaySpecification>();
                    else
                        this.m_specifications.Clear();
                    IECArrayValue specsValue = instanceMember as IECArrayValue;
                    if (null != specsValue && !specsValue.IsNull)
                        {
                        foreach (IECStructValue structValue in specsValue)
                            {
                            // Null array elements and null derived class entries are dropped, so
                            // the resulting list can be shorter than the stored array.
                            if (null != structValue && !structValue.IsNull)
                                {
                                string parent = structValue[PARENT_CLASS_PROPERTY].StringValue;
                                string path = structValue[RELATIONSHIP_PATH_PROPERTY].StringValue;
                                IECArrayValue derivedArrayValue = structValue[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                                List<string> derivedClassValues = new List<string>();
                                if (null != derivedArrayValue && !derivedArrayValue.IsNull)
                                    {
                                    foreach (IECPropertyValue child in derivedArrayValue)
                                        {
                                        if (null != child && !child.IsNull)
                                            {
                                            derivedClassValues.Add(child.StringValue);
                                            }
                                        }
                                    }
                                this.m_specifications.Add(new RelatedItemsDisplaySpecification(parent, path, derivedClassValues));
                                }
                            }
                        }
                    }
                }
            }
        #endregion

        /// <summary>
        /// Gets the specifications.
        /// </summary>
        /// <value>
        /// The collection of specifications that are contained within this object.
        /// </value>
        public IEnumerable<RelatedItemsDisplaySpecification> Specifications
            {
            // Returns the internal list itself, not a copy.
            get { return this.m_specifications; }
            }
        }

    /// <summary>
    /// Wraps display options as a string map. Hidden is kept both as a bool and as its string form
    /// under "Hidden".
    /// </summary>
    public class DisplayOptions : EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>
        {
        #region Static Methods

        #endregion

        #region Public const Methods

        // Lets see, what are some legit options?
        const string HIDDEN_PROPERTY_NAME = "Hidden";

        #endregion

        #region Properties

        public bool Hidden
            {
            get
                {
                return m_hidden;
                }
            }

        /// <summary>
        /// True when the "HideRelated" option is set: the class's items are left out of related-item listings.
        /// </summary>
        public bool HideRelated
            {
            get
                {
                bool hideRelated;
                return bool.TryParse(GetSpecifiedDisplayOption("HideRelated"), out hideRelated) && hideRelated;
                }
            }

        public String GetHiddenDisplayOption(IExtensibleMetadata ecClass)
            {
            // The argument is ignored. The "Hidden" key always exists because the constructor sets
            // it and populating only overwrites it, so this indexer never throws a missing-key
            // error. The value can be null after populating from a null property.
            return m_displayOptions[HIDDEN_PROPERTY_NAME];
            }

        /// <summary>
        /// Returns null for an option name that is not in the map.
        /// </summary>
        public String GetSpecifiedDisplayOption(String displayOptionName)
            {
            String option;
            if (m_displayOptions.TryGetValue(displayOptionName, out option))
                return option;
            return null;
            }

        #endregion

        #region Constructors / Destructors

        public DisplayOptions() : this(false, null)
            {
            }

        public DisplayOptions(bool isHidden) : this(isHidden, null)
            {
            }

        IDictionary<string, string> m_displayOptions = new Dictionary<string, string>();
        private bool m_hidden;

        public DisplayOptions(bool isHidden, IDictionary<string, string> otherDisplayOptions)
            {
            m_hidden = isHidden;
            // bool.ToString gives "True" or "False", which bool.TryParse reads back without regard
            // to case.
            m_displayOptions[HIDDEN_PROPERTY_NAME] = isHidden.ToString();
            if (otherDisplayOptions == null)
                return;
            foreach (var key in otherDisplayOptions.Keys)
                {
                // Extra options can replace the "Hidden" string set above, which leaves m_hidden
                // and the stored string out of agreement.
                m_displayOptions[key] = otherDisplayOptions[key];
                }
            }

        #endregion

        #region EncapsulatedECCustomAttribute Methods

        /// <summary>
        /// Every key must be a local property of the attribute class, or a ProgrammerException goes
        /// through the throwing policy. With any extra option key that the class does not define,
        /// the attribute cannot be written.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            foreach (var displayOption in m_displayOptions.Keys)
                {
                IECProperty property = customAttributeInstance.ClassDefinition.FindLocalProperty(displayOption);
                if (null != property)
                    {
                    customAttributeInstance.SetAsString(displayOption, m_displayOptions[displayOption]);
                    }
                else
                    {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("Display option (" + displayOption + ") does not exist in DisplayOptions ECClass"));
                    }
                }
            }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance displayOptionsInstance)
            {
            foreach (IECPropertyValue member in displayOptionsInstance)
                {
                String str = member.Property.Name;
                if (str == HIDDEN_PROPERTY_NAME)
                    {
                    // A null or unparsable Hidden value gives false, because TryParse also writes
                    // false when it fails.
                    m_hidden = false;
                    if (!member.IsNull)
                        bool.TryParse(member.StringValue, out m_hidden);
                    }
                // Every member is recorded, Hidden included, so the map mirrors the instance and
                // can contain null values.
                m_displayOptions[str] = member.StringValue;
                }
            }
        #endregion
        }

    /// <summary>
    /// Encapsulates the ItemsBrowserTreePresentation custom attribute which indicates how to present
    /// an instance in the Items Tree of the Items Browser Dialog control.
    /// </summary>
    public class ItemsBrowserTreePresentation : EncapsulatedECCustomAttribute<IExtensibleMetadata, ItemsBrowserTreePresentation>
        {
        #region Static Methods

        #endregion

        #region Public const Methods

        /// <summary>
        /// The name of the custmo attribute.
        /// </summary>
        public const string ItemsBrowserTreePresentationCustomAttributeName = "ItemsBrowserTreePresentation";

        /// <summary>
        /// The display option name to indicate how to display the instance in the Items Browser "Items" Tree.
        /// <para>
        /// Use <see cref="Boolean.ToString()" /> to assign a string value.
        /// </para>
        /// </summary>
        public const string ShowAtTopLevelPropertyName = "ShowAtTopLevel";

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to true when the attribute or its value is absent.
        /// </summary>
        public bool ShowAtTopLevel
            {
            get
                {
                return m_showAtTopLevel;
                }
            }

        public String GetSpecifiedDisplayOption(String optionName)
            {
            String option;
            if (m_options.TryGetValue(optionName, out option))
                return option;
            return null;
            }

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// Default shows the item at the top level, unlike DisplayOptions, whose default is not
        /// hidden.
        /// </summary>
        public ItemsBrowserTreePresentation() : this(true, null)
            {
            }

        public ItemsBrowserTreePresentation(bool showAtTopLevel) : this(showAtTopLevel, null)
            {
            }

        IDictionary<string, string> m_options = new Dictionary<string, string>();
        bool m_showAtTopLevel = true;

        public ItemsBrowserTreePresentation(bool showAtTopLevel, IDictionary<string, string> otherOptions)
            {
            m_showAtTopLevel = showAtTopLevel;
            m_options[ShowAtTopLevelPropertyName] = showAtTopLevel.ToString();
            if (otherOptions == null)
                return;
            foreach (string key in otherOptions.Keys)
                {
                m_options[key] = otherOptions[key];
                }
            }

        #endregion

        #region EncapsulatedECCustomAttribute Methods

        /// <summary>
        /// Every key must be a local property of the attribute class, otherwise a
        /// ProgrammerException goes through the throwing policy.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            foreach (var displayOption in m_options.Keys)
                {
                if (null != customAttributeInstance.ClassDefinition.FindLocalProperty(displayOption))
                    {
                    customAttributeInstance.SetAsString(displayOption, m_options[displayOption]);
                    }
                else
                    {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("Presentation option (" + displayOption + ") does not exist in ItemsBrowserTreePresentation ECClass"));
                    }
                }
            }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue member in customAttributeInstance)
                {
                String str = member.Property.Name;
                if (str == ShowAtTopLevelPropertyName)
                    {
                    // A null or empty value leaves m_showAtTopLevel as it was, true by default. A
                    // failed parse sets it to true, because TryParse writes false when it fails
                    // and the line that follows corrects that.
                    if (!member.IsNull && !(string.IsNullOrEmpty(member.StringValue)))
                        {
                        if (member.IsNull || !bool.TryParse(member.StringValue, out m_showAtTopLevel))
                            m_showAtTopLevel = true;
                        }
                    }
                // Recorded even when the value is null or empty, so GetSpecifiedDisplayOption can
                // return null for a known name.
                m_options[str] = member.StringValue;
                }
            }
        #endregion
        }
    }
