using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using System.Collections;

namespace Bentley.EC.Presentation.Image
{
    [DataContract]
    public class ImageKey
    {
        private const string IMAGE_CUST_ATTRIBUTE = "ImageSpecification";
        private const string IMAGE_ICON_PROPERTYNAME = "ImageMoniker";
        public const string IMAGE_STATE_EXPANDED = "Expanded";
        public const string IMAGE_STATE_COLLAPSED = "Collapsed";
        /// <summary>
        /// Used when no size is given; 16 is below the 24-pixel width the in-process service treats
        /// as large, so such keys resolve to small icons.
        /// </summary>
        private static Size s_defaultSize = new Size(16, 16);
        [DataMember(Name = "Type")]
        private string m_type;
        [DataMember(Name = "ID")]
        private string m_id;
        [DataMember(Name = "Size")]
        private Size m_size;

        /// <summary>
        /// Constructs an ImageKey with default size 16.
        /// </summary>
        public ImageKey(String type, String id)
            : this(type, id, s_defaultSize)
        {
        }

        /// <summary>
        /// Type and id must not be null, but empty strings are accepted and then make Moniker
        /// return null.
        /// </summary>
        public ImageKey(String type, String id, Size size)
        {
            if (type == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("type"));
            if (id == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("id"));
            m_type = type;
            m_id = id;
            m_size = size;
        }

        /// <summary>
        /// Will default to a particular image size (16), as it is not specifically specified.
        /// </summary>
        /// <param name="moniker">The string value </param>
        public ImageKey(String moniker)
            : this(moniker, s_defaultSize)
        {
        }

        public ImageKey(String moniker, Size size)
        {
            int pos = 0;
            if (moniker != null)
                pos = moniker.IndexOf("://", StringComparison.Ordinal);
            if (pos > 0)
            {
                m_type = moniker.Substring(0, pos);
                m_id = moniker.Substring(pos + 3, moniker.Length - pos - 3);
            }
            m_size = size;
        }

        public String Type
        {
            get { return m_type; }
        }

        public String ID
        {
            get { return m_id; }
        }

        public Size Size
        {
            get { return m_size; }
        }

        public String Moniker
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Returns null, not an empty string, when type or id is null or empty; callers comparing
        /// monikers must allow for that.
        /// </summary>
        public override String ToString()
        {
            if (Type != null && Type.Length > 0
                && ID != null && ID.Length > 0)
                return Type + "://" + ID;

            return null;
        }
        /// <summary>
        /// AS-IS only for internal use.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <returns></returns>
        internal static string CreateECSchemaImageMoniker(string schemaName)
        {
            string moniker = "ECSchemaImage://" + schemaName;
            return moniker;
        }

        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the schemaforMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="schemaForMoniker"></param>
        /// <returns></returns>
        public static string CreateECSchemaImageMoniker(IECSchema schemaForMoniker, params string[] states)
        {
            IList<string> sortedSearchableStates = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            string monikerFromCAForAnyState = SearchStateCombinationInCustomAttribute(schemaForMoniker, sortedSearchableStates);
            if (!string.IsNullOrEmpty(monikerFromCAForAnyState))
                return monikerFromCAForAnyState;
            return CreateECSchemaImageMoniker(schemaForMoniker.Name);
        }

        /// <summary>
        /// for internal use only
        /// </summary>
        /// <param name="pluginId"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        internal static string CreateECRepositoryImageMoniker(string pluginId, params string[] states)
        {
            string moniker = "ECRepositoryImage://" + pluginId;
            moniker += ImageMonikerUtils.GetStatesString(states);
            return moniker;
        }

        /// <summary>
        /// internal for future public consumption
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="className"></param>
        /// <param name="useRelationshipClassType"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        internal static string CreateECClassImageMoniker(string schemaName, string className, bool useRelationshipClassType, params string[] states)
        {
            string moniker = "ECClassImage";
            if (useRelationshipClassType)
                moniker = "ECRelationshipClassImage";

            moniker = moniker + "://" + schemaName + ":" + className;

            if (states != null)
            {
                // Array.Sort uses the current culture's comparer, so the state order in the key
                // can depend on culture.
                Array.Sort(states);
                foreach (var state in states)
                    moniker = moniker + "+" + state;
            }
            return moniker;
        }

        /// <summary>
        /// internal for api consistency, migh be made public
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="className"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        internal static string CreateECClassImageMoniker(string schemaName, string className, params string[] states)
        {
            return CreateECClassImageMoniker(schemaName, className, false, states);
        }
        /// <summary>
        /// for internal use
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="className"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        internal static string CreateECRelationshipClassImageMoniker(string schemaName, string className, params string[] states)
        {
            return CreateECClassImageMoniker(schemaName, className, true, states);
        }

        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the classForMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="classForMoniker"></param>
        /// <param name="useRelationshipClassType"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECClassImageMoniker(IECClass classForMoniker, bool useRelationshipClassType, params string[] states)
        {
            IList<string> sortedSearchableStates = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            string monikerFromCAForAnyState = SearchStateCombinationInCustomAttribute(classForMoniker, sortedSearchableStates);
            if (!string.IsNullOrEmpty(monikerFromCAForAnyState))
                return monikerFromCAForAnyState;
            return CreateECClassImageMoniker(classForMoniker.Schema.Name, classForMoniker.Name, useRelationshipClassType, states);
        }

        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the classForMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="classForMoniker"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECClassImageMoniker(IECClass classForMoniker, params string[] states)
        {
            return CreateECClassImageMoniker(classForMoniker, false, states);
        }
        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the classForMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="classForMoniker"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECRelationshipClassImageMoniker(IECRelationshipClass classForMoniker, params string[] states)
        {
            return CreateECClassImageMoniker(classForMoniker, true, states);
        }

        public static string CreateECInstanceImageMoniker(string schemaName, string instanceClassName, params string[] states)
        {
            string moniker = "ECInstanceImage://" + schemaName + ":" + instanceClassName;
            if (states != null)
            {
                Array.Sort(states);
                foreach (var state in states)
                    moniker = moniker + "+" + state;
            }
            return moniker;
        }
        internal static string CreateECPropertyImageMoniker(string schemaName, string className, string propertyName, params string[] states)
        {
            string moniker = "ECPropertyImage://" + schemaName;

            if (!String.IsNullOrEmpty(className))
                moniker = moniker + ":" + className;

            moniker = moniker + "--" + propertyName;

            moniker += ImageMonikerUtils.GetStatesString(states);
            return moniker;
        }

        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the propertyForMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="propertyForMoniker"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECPropertyImageMoniker(IECSchema containingSchema, IECClass containingClass, IECProperty propertyForMoniker, params string[] states)
        {
            IList<string> sortedSearchableStates = ImageMonikerUtils.GetSortedSearchableImageMonikerProperties(states);

            string monikerFromCAForAnyState = SearchStateCombinationInCustomAttribute(propertyForMoniker, sortedSearchableStates);
            if (!string.IsNullOrEmpty(monikerFromCAForAnyState))
                return monikerFromCAForAnyState;
            string schemaName = "";
            string className = "";
            // A null schema or class yields empty parts rather than an error, but a null property
            // throws when its name is read.
            if (containingSchema != null)
                schemaName = containingSchema.FullName;

            if (containingClass != null)
                className = containingClass.Name;
            return CreateECPropertyImageMoniker(schemaName, className, propertyForMoniker.Name, states);
        }

        /// <summary>
        /// First searches CA for the ImageMoniker to be used for a given combination of states.
        /// And uses the propertyForMoniker only if it doesn't find the CA or the CA doesn't specify a moniker for this state combination.
        /// </summary>
        /// <param name="propertyForMoniker"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECPropertyImageMoniker(IECClass containingClass, IECProperty propertyForMoniker, params string[] states)
        {
            return CreateECPropertyImageMoniker(containingClass.Schema, containingClass, propertyForMoniker, states);
        }
        /// <summary>
        /// Builds the moniker from the schema name and the property name.
        /// </summary>
        /// <param name="propertyForMoniker"></param>
        /// <param name="states"></param>
        /// <returns></returns>
        public static string CreateECPropertyImageMoniker(IECProperty propertyForMoniker, string schemaName, params string[] states)
        {
            return CreateECPropertyImageMoniker(schemaName, "", propertyForMoniker.Name, states);
        }

        public static string CreateECLiteralImageMoniker(string literalImageId)
        {
            return "ECLiteralImage://" + literalImageId;
        }

        /// <summary>
        /// Returns the first nonempty moniker the attribute gives for the state combinations, in
        /// list order, so the earliest entry has priority. Returns an empty string, never null,
        /// when nothing matches.
        /// </summary>
        private static string SearchStateCombinationInCustomAttribute(IExtensibleMetadata imageCustomAttributeContainer, IList<string> sortedStateCombinations)
        {
            if (imageCustomAttributeContainer == null || sortedStateCombinations == null)
                return "";

            for(int i = 0; i < sortedStateCombinations.Count; i++)
            {
                // The attribute is read again on each pass; the container is the same each time,
                // so only the state looked up changes.
                CustomImageSpecification imageEncapsulation =
                    EncapsulatedECCustomAttribute<IExtensibleMetadata, CustomImageSpecification>.Get(imageCustomAttributeContainer);
                string moniker = "";
                if (imageEncapsulation != null)
                    moniker = imageEncapsulation.GetImageMonikerForState(sortedStateCombinations[i]);

                if (!string.IsNullOrEmpty(moniker))
                    return moniker;
            }

            return "";
        }
    }
}
