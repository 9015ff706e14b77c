namespace Bentley.EC.Presentation.Image
{
    using System;
    using Bentley.EC.Presentation.Image;
    using Bentley.Exceptions;

#pragma warning disable SA1310
    using System.Runtime.Serialization;

    /// <summary>
    /// Key identifying an image.
    /// </summary>
    /// <remarks>The <see cref="ToString"/> method returns the key in string from.</remarks>
    [DataContract]
#pragma warning disable SA1649
    public class ImageKey
    {
        #region static members

        /// <summary>
        /// Size used when no size is specified.
        /// </summary>
        private static System.Drawing.Size s_defaultSize = new System.Drawing.Size(16, 16);

        #region constants and strings
        /// <summary>
        /// CustomAttribute ECProperty Name of the IconPath
        /// </summary>
        private const string IMAGE_CUST_ATTRIBUTE = "ImageSpecification";

        /// <summary>
        /// ECProperty name of the ImageMoniker value on a standard custom attribute class
        /// </summary>
        private const string IMAGE_ICON_PROPERTYNAME = "ImageMoniker";

        /// <summary>
        /// State name for an expanded image
        /// </summary>
        public const string IMAGE_STATE_EXPANDED = "Expanded";

        /// <summary>
        /// State name for a collapsed image
        /// </summary>
        public const string IMAGE_STATE_COLLAPSED = "Collapsed";
        #endregion

        #endregion

#pragma warning restore SA1649
        /// <summary>
        /// Backing for field Type.
        /// </summary>
        [DataMember(Name = "Type")]
        private string m_type;

        /// <summary>
        /// Backing for field ID.
        /// </summary>
        [DataMember(Name = "ID")]
        private string m_id;

        ///<summary>
        /// Backing for field Size.
        /// </summary>
        [DataMember(Name = "Size")]
        private System.Drawing.Size m_size;

        /// <summary>
        /// Creates a new image key for an ECRepository image
        /// </summary>
        /// <param name="type">the description (schemaname) for the image, to go after the protocol-specifying string</param>
        /// <param name="id">the id for the image</param>
        public ImageKey(string type, string id)
            : this(type, id, s_defaultSize)
        {
        }

        /// <summary>
        /// Creates a new image key for an image.
        /// </summary>
        /// <param name="type">description type</param>
        /// <param name="id">value for the image type</param>
        /// <param name="size">Actual size of the image to be returned</param>
        public ImageKey(string type, string id, System.Drawing.Size size)
        {
            // Type and id are required here. The moniker constructor, by contrast, may leave both
            // null.
            if (null == type)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("type"));
            }

            if (null == id)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("id"));
            }

            m_type = type;
            m_id = id;
            m_size = size;
        }

        /// <summary>
        /// Create a new image key out of and image moniker
        /// </summary>
        /// <param name="moniker">an image moniker, provided it was created from the ECImageMonikerFactory</param>
        public ImageKey(string moniker)
            : this(moniker, s_defaultSize)
        {
        }

        /// <summary>
        /// Create a new image key out of and image moniker
        /// </summary>
        /// <param name="moniker">an image moniker, provided it was created from the ECImageMonikerFactory</param>
        /// <param name="size">Actual size of the image to be returned</param>
        public ImageKey(string moniker, System.Drawing.Size size)
        {
            int startIndex = 0;

            if (moniker != null)
            {
                // Ordinal search for the "://" separator. An index of 0 (empty type) or -1 leaves
                // type and id null.
                startIndex = moniker.IndexOf(":" + @"//", StringComparison.Ordinal);
            }

            if (startIndex > 0)
            {
                m_type = moniker.Substring(0, startIndex);
                m_id = moniker.Substring(startIndex + 3, moniker.Length - startIndex - 3);
            }

            // Size is stored even when the moniker does not parse, so a key can carry a size while
            // its Moniker is null.
            m_size = size;
        }

        /// <summary>
        /// Gets the type of the image.
        /// </summary>
        public string Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Gets the ID of the image.
        /// </summary>
        public string ID
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Gets the size of the image to be returned.
        /// </summary>
        public System.Drawing.Size Size
        {
            get
            {
                return m_size;
            }
        }

        /// <summary>
        /// Gets the moniker representing this key.
        /// </summary>
        public string Moniker
        {
            get
            {
                // Null when type or id is null or empty, because it relies on ToString.
                return ToString();
            }
        }

        /// <summary>
        /// Returns the key in string form.
        /// </summary>
        /// <returns>The moniker of the key, or null if type or ID is missing.</returns>
        public override string ToString()
        {
            if (Type != null && Type.Length > 0 && ID != null && ID.Length > 0)
            {
                return Type + "://" + ID;
            }

            return null;
        }

        /// <summary>
        /// Creates the moniker for an image based on the ECSchema
        /// </summary>
        /// <param name="schemaForMoniker">The schema for which to look in.</param>
        /// <param name="states">Optional states of the ECSchema (Example: "Expanded", "Collapsed").  If states are specified, and a class image for 
        /// that state is present, it will return that image instead of the default class image</param>
        /// <returns>An ECImageMoniker for the requested class and states.</returns>
        public static string CreateECSchemaImageMoniker(Bentley.ECObjects.Schema.IECSchema schemaForMoniker, params string[] states)
        {
            // Custom attribute lookups try the most specific state combination first and "Default"
            // last.
            System.Collections.Generic.IList<string> sortedStateCombinations = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            string imageMoniker = SearchStateCombinationInCustomAttribute(schemaForMoniker, sortedStateCombinations);
            if (!string.IsNullOrEmpty(imageMoniker))
            {
                // We found a moniker for the exact states requested
                return imageMoniker;
            }

            // If we can't find the schema from the custom attributes, then default to the property we use for the base schema of a route
            return CreateECSchemaImageMoniker(schemaForMoniker.Name);
        }

        /// <summary>
        /// Create the moniker for an ECSchema.
        /// </summary>
        /// <param name="schemaName">Name of ECSchema.</param>
        /// <returns>The preformed moniker (no need to check custom attribute).</returns>
        internal static string CreateECSchemaImageMoniker(string schemaName)
        {
            var imageMoniker = "ECSchemaImage://" + schemaName;
            return imageMoniker;
        }

        /// <summary>
        /// Creates the moniker for the special Search Results image
        /// </summary>
        public static string CreateSearchResultsImageMoniker()
        {
            return "SearchResultsImage://SearchResultsImage";
        }

        internal static string CreateECRepositoryImageMoniker(string pluginId, params string[] states)
        {
            string imageMoniker;

            imageMoniker = "ECRepositoryImage://" + pluginId;
            imageMoniker += ImageMonikerUtils.GetStatesString(states);

            return imageMoniker;
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECClass based on its contents and states (if any).
        /// </summary>
        /// <param name="schemaName">The name of the schema containing the class</param>
        /// <param name="className">The name of the class</param>
        /// <param name="useRelationshipClassType">Setting to indicate whether the ECType string should be ECClassImage or ECRelationshipClassImage</param>
        /// <param name="states">One or more strings indicating the states in which the instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to an ImageSpecification CA.  While such an item is not guaranteed to exist, any item that uses this Moniker 
        /// will try to retrieve an image at this location.</returns>
        internal static string CreateECClassImageMoniker(string schemaName, string className, bool useRelationshipClassType, params string[] states)
        {
            string imageMoniker;

            if (useRelationshipClassType)
            {
                imageMoniker = "ECRelationshipClassImage";
            }
            else
            {
                imageMoniker = "ECClassImage";
            }

            imageMoniker = imageMoniker + "://" + schemaName + ":" + className;
            if (null != states)
            {
                // Sorts the caller's states array in place.
                System.Array.Sort(states);

                foreach (string state in states)
                {
                    imageMoniker = imageMoniker + "+" + state;
                }
            }

            return imageMoniker;
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECClass based on its contents and states (if any).
        /// </summary>
        /// <param name="schemaName">The name of the schema containing the class</param>
        /// <param name="className">The name of the class</param>
        /// <param name="states">One or more strings indicating the states in which the instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to an ImageSpecification CA.  While such an item is not guaranteed to exist, any item that uses this Moniker 
        /// will try to retrieve an image at this location.</returns>
        internal static string CreateECClassImageMoniker(string schemaName, string className, params string[] states)
        {
            return CreateECClassImageMoniker(schemaName, className, false, states);
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECRelationshipClass based on its contents and states (if any).
        /// </summary>
        /// <param name="schemaName">The name of the schema containing the class</param>
        /// <param name="className">The name of the class</param>
        /// <param name="states">One or more strings indicating the states in which the instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to an ImageSpecification CA.  While such an item is not guaranteed to exist, any item that uses this Moniker 
        /// will try to retrieve an image at this location.</returns>
        internal static string CreateECRelationshipClassImageMoniker(string schemaName, string className, params string[] states)
        {
            return CreateECClassImageMoniker(schemaName, className, true, states);
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECClass based on its contents and states (if any).
        /// </summary>
        /// <param name="classForMoniker">The class for which to create the moniker</param>
        /// <param name="useRelationshipClassType">Setting to indicate whether the ECType string should be ECClassImage or ECRelationshipClassImage</param>
        /// <param name="states">One or more strings indicating the states in which an instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to either an ImageSpecification CA specified on the class or its base class.  Or a default
        /// based on the type of class passed in.</returns>
        public static string CreateECClassImageMoniker(Bentley.ECObjects.Schema.IECClass classForMoniker, bool useRelationshipClassType, params string[] states)
        {
            // If we can't find a custom attribute specified for the class moniker, then return a default type moniker
            System.Collections.Generic.IList<string> sortedStateCombinations = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            string imageMoniker = SearchStateCombinationInCustomAttribute(classForMoniker, sortedStateCombinations);
            if (!string.IsNullOrEmpty(imageMoniker))
            {
                // We found a moniker for the exact states requested
                return imageMoniker;
            }

            // Falls back to a moniker built from names, keeping the states so a provider can still
            // tell them apart.
            return CreateECClassImageMoniker(classForMoniker.Schema.Name, classForMoniker.Name, useRelationshipClassType, states);
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECClass based on its contents and states (if any).
        /// </summary>
        /// <param name="classForMoniker">The class for which to create the moniker</param>
        /// <param name="states">One or more strings indicating the states in which an instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to either an ImageSpecification CA specified on the class or its base class.  Or a default
        /// based on the type of class passed in.</returns>
        public static string CreateECClassImageMoniker(Bentley.ECObjects.Schema.IECClass classForMoniker, params string[] states)
        {
            return CreateECClassImageMoniker(classForMoniker, false, states);
        }

        /// <summary>
        /// Creates an ImageMoniker for an ECRelationshipClass based on its contents and states (if any).
        /// </summary>
        /// <param name="classForMoniker">The ECRelationshipClass for which to create the moniker</param>
        /// <param name="states">One or more strings indicating the states in which an instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to either an ImageSpecification CA specified on the class or its base class.  Or a default
        /// based on the type of class passed in.</returns>
        public static string CreateECRelationshipClassImageMoniker(Bentley.ECObjects.Schema.IECRelationshipClass classForMoniker, params string[] states)
        {
            return CreateECClassImageMoniker(classForMoniker, true, states);
        }

        /// <summary>
        /// Create an ImageMoniker for an ECInstance based on the contents and states of an ECInstance.  They will be alphabetized as specified by InstanceRoleType to provide some determinism.  If the moniker already exists
        /// it will be returned without iteration.
        /// </summary>
        /// <param name="instanceForMoniker">The instance for which to create the moniker</param>
        /// <param name="states">One or more strings indicating the states in which the instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state </param>
        /// <returns>ImageMoniker string that points to either an ImageSpecification CA specified on the class or its base class.  Or a default
        /// based on the type of class passed in.</returns>
        public static string CreateECInstanceImageMoniker(Bentley.ECObjects.Instance.IECInstance instanceForMoniker, params string[] states)
        {
            System.Collections.Generic.IList<string> sortedStateCombinations = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            // Looks in the custom attribute of the instance's class, not the instance itself, so
            // all instances of a class share the same result.
            string imageMoniker = SearchStateCombinationInCustomAttribute(instanceForMoniker.ClassDefinition, sortedStateCombinations);
            if (!string.IsNullOrEmpty(imageMoniker))
            {
                // We found a moniker for the exact states requested
                return imageMoniker;
            }

            imageMoniker = "ECInstanceImage://" + instanceForMoniker.ClassDefinition.Schema.Name + ":" + instanceForMoniker.ClassDefinition.Name;
            if (states != null)
            {
                // Sorts in place. Sorting is needed so the same set of states always gives the
                // same moniker.
                System.Array.Sort(states);

                foreach (string state in states)
                {
                    imageMoniker = imageMoniker + "+" + state;
                }
            }

            return imageMoniker;
        }

        /// <summary>
        /// Create an ImageMoniker for an ECInstance based on the contents and states of an ECInstance.
        /// </summary>
        /// <param name="schemaName">Name of the schema containing the instance class</param>
        /// <param name="instanceClassName">Name of the instance class</param>
        /// <param name="states">One or more strings indicating the states in which the instance will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state</param>
        /// <returns>ImageMoniker string that points to either an ImageSpecification CA specified on the class or its base class.  Or a default
        /// based on the type of class passed in.</returns>
        public static string CreateECInstanceImageMoniker(string schemaName, string instanceClassName, params string[] states)
        {
            string imageMoniker;

            imageMoniker = "ECInstanceImage://" + schemaName + ":" + instanceClassName;
            if (null != states)
            {
                System.Array.Sort(states);

                foreach (string state in states)
                {
                    imageMoniker = imageMoniker + "+" + state;
                }
            }

            return imageMoniker;
        }

        internal static string CreateECPropertyImageMoniker(string schemaName, string className, string propertyName, params string[] states)
        {
            string imageMoniker;

            imageMoniker = "ECPropertyImage://" + schemaName;
            if (!string.IsNullOrEmpty(className))
            {
                imageMoniker = imageMoniker + ":" + className;
            }

            // "--" separates the property from the schema or class part, because ":" already
            // separates schema and class.
            imageMoniker = imageMoniker + "--" + propertyName;
            imageMoniker += ImageMonikerUtils.GetStatesString(states);

            return imageMoniker;
        }

        /// <summary>
        /// Create an ECProperty in the context of an ECClass image moniker
        /// </summary>
        /// <param name="containingSchema">The schema containing the class/property</param>
        /// <param name="containingClass">the class of the property</param>
        /// <param name="propertyForMoniker">The field name to be displayed, can be a navigation property</param>
        /// <param name="states">One or more strings indicating the states in which the field will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state</param>
        /// <returns>QualifiedFullName of an ECProperty with an ImageSpecification custom attribute defined.
        /// Otherwise returns an ECPropertyImage image with a ECClass and ECSchema to indicate the context of the property and class</returns>
        public static string CreateECPropertyImageMoniker(Bentley.ECObjects.Schema.IECSchema containingSchema, Bentley.ECObjects.Schema.IECClass containingClass, Bentley.ECObjects.Schema.IECProperty propertyForMoniker, params string[] states)
        {
            System.Collections.Generic.IList<string> sortedStateCombinations = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            // Only a custom attribute on the property is tried. Its class and schema are not
            // searched here.
            string imageMoniker = SearchStateCombinationInCustomAttribute(propertyForMoniker, sortedStateCombinations);
            if (!string.IsNullOrEmpty(imageMoniker))
            {
                return imageMoniker;
            }

            string schemaName = "";
            string className = "";
            if (containingSchema != null)
            {
                // FullName is used here rather than Name as in the class monikers, so the two
                // forms of the schema part differ.
                schemaName = containingSchema.FullName;
            }

            if (containingClass != null)
            {
                className = containingClass.Name;
            }

            return CreateECPropertyImageMoniker(schemaName, className, propertyForMoniker.Name, states);
        }

        /// <summary>
        /// Create an ECProperty in the context of an ECClass image moniker
        /// </summary>
        /// <param name="containingClass">the class of the property</param>
        /// <param name="propertyForMoniker">The property name to be displayed, can be a navigation property</param>
        /// <param name="states">One or more strings indicating the states in which the field will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state</param>
        /// <returns>QualifiedFullName of an property with an ImageSpecification custom attribute defined.
        /// Otherwise returns an ECPropertyImage image with a ECClass and ECSchema to indicate the context of the property and class</returns>
        public static string CreateECPropertyImageMoniker(Bentley.ECObjects.Schema.IECClass containingClass, Bentley.ECObjects.Schema.IECProperty propertyForMoniker, params string[] states)
        {
            return CreateECPropertyImageMoniker(containingClass.Schema, containingClass, propertyForMoniker, states);
        }

        /// <summary>
        /// Create an ECProperty in the context of an ECSchema image moniker
        /// </summary>
        /// <param name="propertyForMoniker">The property name to be displayed, can be a navigation property</param>
        /// <param name="schemaName">The name of the schema containing the property</param>
        /// <param name="states">One or more strings indicating the states in which the field will be displayed, ie "Expanded".  Empty or NULL = Default/Collapsed state</param>
        /// <returns>An ECPropertyImage image moniker with the ECSchema to indicate the context of the property</returns>
        public static string CreateECPropertyImageMoniker(Bentley.ECObjects.Schema.IECProperty propertyForMoniker, string schemaName, params string[] states)
        {
            return CreateECPropertyImageMoniker(schemaName, "", propertyForMoniker.Name, states);
        }

        /// <summary>
        /// Create an image indicator for a field. 
        /// </summary>
        /// <param name="literalImageId">the literal image identifier.</param>
        /// <returns> ECLiteralImageMoniker string that provides the literal image.</returns>
        public static string CreateECLiteralImageMoniker(string literalImageId)
        {
            var moniker = "ECLiteralImage://" + literalImageId;

            return moniker;
        }

        /// <summary>
        /// Gets the Image moniker from the given state combinations.
        /// </summary>
        /// <param name="imageCustomAttributeContainer">a class, property or schema object.</param>
        /// <param name="sortedStateCombinations">sorted list of state combinations.</param>
        /// <returns>string representing Image Moniker.</returns>
        private static string SearchStateCombinationInCustomAttribute(Bentley.ECObjects.Schema.IExtensibleMetadata imageCustomAttributeContainer, System.Collections.Generic.IList<string> sortedStateCombinations)
        {
            // An empty string, not null, means not found, and callers test it with IsNullOrEmpty.
            if (null == imageCustomAttributeContainer || null == sortedStateCombinations)
            {
                return "";
            }

            for (int i = 0; i < sortedStateCombinations.Count; i++)
            {
                // The attribute does not change with i, so it could be fetched once before the
                // loop. Only the state passed to it varies.
                var imageCA = Bentley.ECObjects.Standards.EncapsulatedECCustomAttribute<Bentley.ECObjects.Schema.IExtensibleMetadata, Bentley.ECObjects.Standards.CustomImageSpecification>.Get(imageCustomAttributeContainer);
                string imageMoniker = "";
                if (imageCA != null)
                {
                    imageMoniker = imageCA.GetImageMonikerForState(sortedStateCombinations[i]);
                }

                if (!string.IsNullOrEmpty(imageMoniker))
                {
                    return imageMoniker;
                }
            }

            return "";
        }
    }
}
