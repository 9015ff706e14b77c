using System.Collections.Generic;

namespace Bentley.ECObjects.UI
{
    using Schema;
    #region ECPropertyInfo

    /// <summary>
    /// Defines an ECProperty in an IECClass.  This class is made up of several common member used to build
    /// a standard Categorized ECProperty list
    /// </summary>
    /// <remarks>
    /// This is a convenience class that can be used in conjunction with Sorts.  Creating instances of this class
    /// is strongly encouraged so that multiple calls to ECPropertyPane.GetCategoryInformation are not made.
    /// </remarks>
    internal class ECPropertyInfo
    {
        #region Property -- PropertyPriority
        /// <summary>
        /// The Priority integer of the property.  This property is settable after construction.
        /// </summary>
        /// <value>
        /// The property priority.
        /// </value>
        public int PropertyPriority { get; set; }
        #endregion

        #region Property -- CategoryPriority
        /// <summary>
        /// The Priority integer of the Category the property belongs to.
        /// </summary>
        /// <value>
        /// The category priority.
        /// </value>
        public int CategoryPriority { get; private set; }
        #endregion

        #region Property -- CategoryDefaultExpand
        /// <summary>
        /// Stores the Category's DefaultExpand attribute (when True Expands the category by default).  The
        /// PropertyGrid honors this.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [category default expand]; otherwise, <c>false</c>.
        /// </value>
        public bool CategoryDefaultExpand { get; private set; }
        #endregion

        #region Property -- PropertyKey
        /// <summary>
        /// A unique identifier combining the name of the IECClass, the name of the Category, and the name of the ECProperty.
        /// </summary>
        /// <value>
        /// The property key.
        /// </value>
        public string PropertyKey { get; private set; }
        #endregion

        #region Property -- CategoryDisplayLabel
        /// <summary>
        /// Display Label of the Category the property belongs to.
        /// </summary>
        /// <value>
        /// The category display label.
        /// </value>
        public string CategoryDisplayLabel { get; private set; }
        #endregion

        #region Property -- CategoryDescription
        /// <summary>
        /// Description of the Category the property belongs to.
        /// </summary>
        /// <value>
        /// The category description.
        /// </value>
        public string CategoryDescription { get; private set; }
        #endregion

        #region Property -- CategoryName
        /// <summary>
        /// Name of the Category the property belongs to.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName { get; private set; }
        #endregion

        #region Property -- Property
        /// <summary>
        /// The actual ECProperty.
        /// </summary>
        /// <value>
        /// The property.
        /// </value>
        public IECProperty Property { get; private set; }
        #endregion

        #region Property -- ContainingClass
        /// <summary>
        /// Convenience attribute to get to the containing IECClass.  This is needed in the case where the containing Class
        /// of this property extends another class and is proving as an aggregate of properties.
        /// </summary>
        /// <value>
        /// The containing class.
        /// </value>
        public IECClass ContainingClass { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ECPropertyInfo" /> class.
        /// </summary>
        /// <param name="property">The IECProperty.</param>
        /// <param name="containingClass">The ECClass containing the property.</param>
        public ECPropertyInfo(IECProperty property, IECClass containingClass)
            {
            Property = property;
            ContainingClass = containingClass;
            string displayLabel = string.Empty;
            string description = string.Empty;
            int priority = 0;
            bool defaultExpand = false;

            // The category data is read once here, so sorting does not call GetCategoryInformation
            // again for each comparison.
            PropertyPriority = ECPropertyPane.GetPropertyPriority (property);
            CategoryName = ECPropertyPane.GetCategoryInformation (out displayLabel, out description, out priority, out defaultExpand, property, containingClass);
            PropertyKey = GetPropertyKey (property, containingClass, CategoryName);
            CategoryDisplayLabel = displayLabel;
            CategoryDescription = description;
            CategoryPriority = priority;
            CategoryDefaultExpand = defaultExpand;
            }
        #endregion

        #region Methods -- GetPropertyKey
        /// <summary>
        /// Method that generates a unique key for this ECProperty.
        /// </summary>
        /// <param name="property">The IECProperty.</param>
        /// <param name="containingClass">The IECClass Parent of the IECProperty.</param>
        /// <param name="categoryName">Name of the Category the property belongs to.</param>
        /// <returns>
        /// A string representing a unique key for a given ECProperty
        /// </returns>
        public static string GetPropertyKey(IECProperty property, IECClass containingClass, string categoryName)
            {
            // Example: class "Pipe" in schema "Plant.01.00", category "Geometry", property
            // "Length" gives "Plant.01.00:Pipe:Geometry:Length".
            var suffix = ":" + categoryName + ":" + property.Name;

            // Without a containing class, the key is built from the class that defines the
            // property.
            if (containingClass == null)
                {
                // A class with no schema gives a key without the schema prefix.
                if (property.ClassDefinition.Schema == null)
                    return property.ClassDefinition.Name + suffix;
                
                return property.ClassDefinition.Schema.FullName + ":" + property.ClassDefinition.Name + suffix;
                }
            
            if (containingClass.Schema == null)
                return containingClass.Name + suffix;

            return containingClass.Schema.FullName + ":" + containingClass.Name + suffix;
            }
        #endregion
    }
    #endregion

    #region ECPropertyComparer
    /// <summary>
    /// Special Comparer to sort by Category Priority then Property Priority then Display Label.  This will ensure
    /// that the property list is sorted the same way as the standard ECPropertyPane.
    /// </summary>
    internal class ECPropertyComparer : IComparer<ECPropertyInfo>
        {
        private const int DEFAULT_PRIORITY = 0;
        private const string InstanceLabelAccessor = "InstanceLabel";
        private const string CUSTOM_FIELD_NAME = "InstanceLabelCustomFieldName";

        private static bool IsInstanceLabelField(IECProperty ecProperty)
            {
            return ecProperty.Name == InstanceLabelAccessor;
            }

        #region IComparer<ECPropertyInfo> Members
        /// <summary>
        /// Special IComparer implementation that sorts by Category Priority then Property Priority then Display Label.
        /// </summary>
        /// <param name="x">First ECPropertyInfo to compare.</param>
        /// <param name="y">Second ECPropertyInfo to compare.</param>
        /// <returns>
        /// 0 if X is equal to Y, negative if the first object should be before the second
        /// and positive if the first object should be after the second.
        /// </returns>
        public int Compare(ECPropertyInfo x, ECPropertyInfo y)
            {
            // A missing property counts as equal to everything, which can make a sort order
            // inconsistent.
            if (x.Property == null || y.Property == null)
                return 0;

            if (x.Property == y.Property)
                return 0;

            // Instance label fields always sort first. If both x and y are label fields, this
            // returns -1 whichever way round they are compared.
            if (IsInstanceLabelField (x.Property) || CUSTOM_FIELD_NAME == x.Property.Name)
                return -1;

            if (IsInstanceLabelField (y.Property) || CUSTOM_FIELD_NAME == y.Property.Name)
                return 1;

            // Higher priority comes first; the subtraction can overflow for priorities at the
            // extreme ends of the int range.
            if (x.CategoryPriority != y.CategoryPriority)
                return y.CategoryPriority - x.CategoryPriority;

            int xPriority = x.PropertyPriority;
            int yPriority = y.PropertyPriority;
            
            // Property priority also sorts in descending order, for example 10 before 5.
            if (xPriority != yPriority)
                return yPriority - xPriority;

            // Natural order puts "Item2" before "Item10".
            return Bentley.General.NaturalStringComparer.NaturalCompare(x.Property.DisplayLabel, y.Property.DisplayLabel);
            }
        #endregion
        }
    #endregion
    }
