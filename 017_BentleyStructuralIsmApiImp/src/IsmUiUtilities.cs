/*
 * Gives user-interface code one static entry point for turning EC property values and instances
 * into display text, tree-view XML, tags and property lookups, mostly by delegating to IsmUnits,
 * IsmSchema, IsmPropertyHolderInfo and the custom-property and relationship helpers. Most paths
 * resolve an instance's class to an IsmObjectType, find the IsmPropertyInfo for a property name,
 * and ask it for a user string formatted to s_significantFigures. Custom properties take a
 * separate route through IsmCustomPropertyHelper. Object tags are built recursively: load tags
 * call ObjectTag on their related member and load case.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public static class IsmUiUtilities
    {
        /// <summary>
        /// Precision handed to every IsmPropertyInfo formatting call in this class, so all user
        /// strings produced here share the same number of significant figures.
        /// </summary>
        private const int s_significantFigures = 4;

        /// <summary>
        /// Passes the units straight to IsmUnits, so later user-unit lookups and conversions here
        /// depend on whatever was set last.
        /// </summary>
        public static void SetUserUnits(IsmUserUnits userUnits)
        {
            IsmUnits.SetUserUnits(userUnits);
        }

        public static IsmUserUnits GetUserUnits()
        {
            return IsmUnits.GetUserUnits();
        }

        /// <summary>
        /// Only valid for physical properties
        /// </summary>
        public static string GetUserUnit(IECProperty ecProperty)
        {
            // IsmUnits returns the unit name and the conversion factor together; this method keeps
            // only the name and GetUserUnitConversion below keeps only the factor.
            double conversion;
            string userUnit;
            IsmUnits.GetUserUnit(ecProperty, out userUnit, out conversion);
            return userUnit;
        }

        /// <summary>
        /// Only valid for physical properties
        /// </summary>
        public static double GetUserUnitConversion(IECProperty ecProperty)
        {
            double conversion;
            string userUnit;
            IsmUnits.GetUserUnit(ecProperty, out userUnit, out conversion);
            return conversion;
        }

        /// <summary>
        /// Thin pass-through; the tolerance comes entirely from IsmUnits for the given property.
        /// </summary>
        public static double GetComparisonTolerance(IECProperty ecProperty)
        {
            return IsmUnits.GetComparisonTolerance(ecProperty);
        }

        /// <summary>
        /// Compares two geometries after converting both to IsmGeometric and applying both
        /// tolerances. Two nulls compare equal and exactly one null compares unequal.
        /// </summary>
        public static bool EqualGeometry(IGeometry geometryA, IGeometry geometryB, double proportionalTolerance, double absoluteTolerance)
        {
            if (geometryA == null)
                return (geometryB == null);
            else if (geometryB == null)
                return false;
            else
            {
                // A failure while converting either geometry or while comparing them is reported
                // as unequal rather than thrown to the caller.
                try
                {
                    IsmGeometric ismGeometricA = IsmGeometryHelper.ToIsmGeometry(geometryA);
                    IsmGeometric ismGeometricB = IsmGeometryHelper.ToIsmGeometry(geometryB);

                    bool equalGeometry = ismGeometricA.Equals(ismGeometricB, proportionalTolerance, absoluteTolerance);
                    return equalGeometry;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the formatted user text for a property value. A null or unset value yields
        /// PropertyNotSetString, and a value whose property info cannot be found yields
        /// NoSuchPropertyString, so only formatting failures reach the caller as exceptions.
        /// </summary>
        public static string GetUserValueString(IECPropertyValue ecValue)
        {
            if (ecValue == null || ecValue.IsNull)
                return IsmTranslation.PropertyNotSetString;

            // Null here also covers values that are not held directly by their instance, which
            // GetPropertyInfo rejects after logging.
            IsmPropertyInfo propertyInfo = GetPropertyInfo(ecValue);
            if( propertyInfo == null )
                return IsmTranslation.NoSuchPropertyString;

            try
            {
                return propertyInfo.GetUserValueString(ecValue, s_significantFigures);
            }
            catch (Exception exception)
            {
                // Gathers the instance, class, ISM type and property name only to log them; the
                // bare throw afterwards rethrows the original exception with its stack trace
                // intact.
                IECInstance ecInstance = ecValue.Instance;
                IECProperty ecProperty = ecValue.Property;
                IECClass ecClass = ecInstance.ClassDefinition;
                IsmObjectType ismType = IsmSchema.GetIsmType(ecClass);
                string ismPropertyName = IsmSchema.GetIsmPropertyName(ecProperty);

                IsmLogger.error("Caught exception in IsmUiUtilities.GetUserValueString");
                IsmLogger.error("   ecValue = " + ecValue.ToString());
                IsmLogger.error("   ecInstance = " + ecInstance.ToString());
                IsmLogger.error("   ecClass = " + ecClass.ToString());
                IsmLogger.error("   ecProperty = " + ecProperty.ToString());
                IsmLogger.error("   ismType = " + ismType.ToString());
                IsmLogger.error("   ismPropertyName = " + ismPropertyName.ToString());
                IsmLogger.error("   propertyInfo = " + propertyInfo.ToString());
                IsmLogger.error("   exception = " + exception.ToString());

                throw;
            }
        }

        /// <summary>
        /// Returns true when the property can supply tree-view content. With checkOnly set, a null
        /// document is passed to the property info, so a true result still leaves xmlDocument null
        /// and only answers whether content exists.
        /// </summary>
        public static bool GetPropertyObjectTreeViewContent(IECPropertyValue ecValue, bool checkOnly, out XmlDocument xmlDocument)
        {
            xmlDocument = null;

            /* Simply return if null */
            if (ecValue == null || ecValue.IsNull)
            {
                return false;
            }

            /* Build the custom properties tree style xml document with 
             * the key value pairs. */
            if (ecValue.AccessString == "CustomProperties")
            {
                // The CustomProperties branch ignores checkOnly and always builds and returns a
                // full document.
                xmlDocument = CreateXmlDocument();
                xmlDocument.AppendChild(GetRefactoredXmlNodes(ecValue.XmlStringValue, xmlDocument));

                return true;
            }

            // Reached only for non-custom properties; a null property info, which includes values
            // not directly contained in an instance, gives false.
            IsmPropertyInfo propertyInfo = GetPropertyInfo(ecValue);
            if (propertyInfo == null)
            {
                return false;
            }

            try
            {
                XmlDocument xmlDoc = null;
                if (!checkOnly)
                {
                    xmlDoc = CreateXmlDocument();
                }

                if (propertyInfo.GetPropertyObjectTreeViewContent(ecValue, xmlDoc, s_significantFigures))
                {
                    // The out parameter is assigned only on success, so on a false result the
                    // caller keeps the null set at the top.
                    xmlDocument = xmlDoc;
                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                // Same diagnostic logging as in GetUserValueString before rethrowing the original
                // exception.
                IECInstance ecInstance = ecValue.Instance;
                IECProperty ecProperty = ecValue.Property;
                IECClass ecClass = ecInstance.ClassDefinition;
                IsmObjectType ismType = IsmSchema.GetIsmType(ecClass);
                string ismPropertyName = IsmSchema.GetIsmPropertyName(ecProperty);

                IsmLogger.error("Caught exception in IsmUiUtilities.GetUserValueString");
                IsmLogger.error("   ecValue = " + ecValue.ToString());
                IsmLogger.error("   ecInstance = " + ecInstance.ToString());
                IsmLogger.error("   ecClass = " + ecClass.ToString());
                IsmLogger.error("   ecProperty = " + ecProperty.ToString());
                IsmLogger.error("   ismType = " + ismType.ToString());
                IsmLogger.error("   ismPropertyName = " + ismPropertyName.ToString());
                IsmLogger.error("   propertyInfo = " + propertyInfo.ToString());
                IsmLogger.error("   exception = " + exception.ToString());

                throw;
            }
        }

        /// <summary>
        /// Creates the Xml with the node name in the tree style (eg. CustomProperties/Key# holding Value# as its text)
        /// </summary>
        /// <param name="xmlStringValue">String containing the xml</param>
        /// <param name="xmlDocument">Source doc used to create the nodes</param>
        /// <returns>XmlNode containing the xml</returns>
        static private XmlNode GetRefactoredXmlNodes(string xmlStringValue, XmlDocument xmlDocument)
        {
            /* Create independent doc to select the nodes from */
            XmlDocument independentDoc = CreateXmlDocument();
            // With no resolver, the parse fetches no external DTDs or entities referenced by the
            // string.
            independentDoc.XmlResolver = null;
            independentDoc.LoadXml(xmlStringValue);

            // Keys and values are paired by position: the i-th Key element in document order gets
            // the text of the i-th Value element. For example, Keys "Width","Depth" and Values
            // "10","20" give CustomProperties/Width holding "10" and CustomProperties/Depth
            // holding "20".
            XmlNodeList nodeArray = independentDoc.GetElementsByTagName("Key");
            XmlNodeList valueArray = independentDoc.GetElementsByTagName("Value");

            // The node is created by the caller's document rather than by the parse document, so
            // it can be appended to the caller's document directly.
            XmlNode dependentNode = xmlDocument.CreateElement("", "CustomProperties", "");

            for (int i = 0; i < nodeArray.Count; i++)
            {
                // Each key's text becomes an element name, so a key that is not a valid XML name
                // makes CreateElement throw an XmlException.
                XmlElement keyNode = xmlDocument.CreateElement(nodeArray[i].InnerText);
                keyNode.InnerText = valueArray[i].InnerText;
                dependentNode.AppendChild(keyNode);
            }

            return dependentNode;
        }

        /// <summary>
        /// Reads the key/value pairs under /CustomProperties/IsmCustomKeyValuePair into a
        /// dictionary. Null or empty input gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> ParseIsmCustomKeyValuePairXML(string xmlPropertyValueValue)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(xmlPropertyValueValue))
                return dictionary;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Parsing is done with no resolver, so no external DTDs or entities are loaded.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlPropertyValueValue);
                XmlNodeList xmlNodeList = xmlDocument.SelectNodes("/CustomProperties/IsmCustomKeyValuePair");
                foreach (XmlNode node in xmlNodeList)
                {
                    string key = StringExtensions.SelectSingleNodeInnerText("", node.SelectSingleNode("Key"));
                    string value = StringExtensions.SelectSingleNodeInnerText("", node.SelectSingleNode("Value"));
                    // When a key repeats, the first pair wins and later duplicates are ignored.
                    if (!dictionary.ContainsKey(key))
                        dictionary.Add(key, value);
                }
            }
            catch (XmlException)
            {
                // Malformed XML returns an empty dictionary instead of the pairs read so far; only
                // XmlException is caught here.
                dictionary.Clear();
            }

            return dictionary;
        }

        /// <summary>
        /// Each document begins with a 1.0 / utf-8 declaration, and callers append their root
        /// element after it.
        /// </summary>
        static private XmlDocument CreateXmlDocument()
        {
            /* Create a brand new xml document */
            XmlDocument xmlDocument = new XmlDocument();
            XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
            // A new document has no DocumentElement, so InsertBefore with a null reference node
            // appends the declaration as the first child.
            xmlDocument.InsertBefore(xmlDeclaration, xmlDocument.DocumentElement);

            return xmlDocument;
        }

        /// <summary>
        /// PropertyInfo could be obtained from instance or type
        /// but instance better as it works with wrapped and unwrapped
        /// </summary>
        private static IsmPropertyInfo GetPropertyInfo(IECPropertyValue ecValue)
        {
            // Finds the ISM property info for a value by way of its instance's class and the ISM
            // name of its property.
            if (ecValue == null || ecValue.IsNull)
                return null;

            IECInstance ecInstance = ecValue.Instance;
            IECClass ecClass = ecInstance.ClassDefinition;
            IsmObjectType ismType = IsmSchema.GetIsmType(ecClass);

            // Only values held directly by their instance are accepted. A value inside any other
            // container is logged and gives null, which the public callers turn into
            // NoSuchPropertyString or false.
            IECValueContainer container = ecValue.Container;
            if (container != ecInstance)
            {
                string message = "Calling IsmUiUtilities.GetUserValueString() with an ecValue that is not directly contained in an IECInstance (ecValue = " + ecValue.ToString() + ").";
                IsmLogger.error(message);
                return null;
            }
            IECProperty ecProperty = ecValue.Property;
            string ismPropertyName = IsmSchema.GetIsmPropertyName(ecProperty);
            IsmPropertyInfo propertyInfo = IsmPropertyHolderInfo.GetInfoForTypeAndProperty(ismType, ismPropertyName);
            return propertyInfo;
        }

        /// <summary>
        /// Extracts the text inside each square-bracket pair. For example, "[1.5][2.0]" gives
        /// {"1.5","2.0"}, text outside brackets is dropped, and a string with no brackets gives an
        /// empty array, while null or empty input gives null.
        /// </summary>
        public static string[] SplitArrayUserValueString(string userValueString)
        {
            if (string.IsNullOrEmpty(userValueString))
                return null;

            // Get matches
            MatchCollection matches = Regex.Matches(userValueString, @"\[(.*?)\]");

            // Create a func delegate to extract inner text of match object as string
            Func<Match, string> funcMatchToString = m => m.Groups[1].ToString();

            // Convert match collection to array of string using cast, select and type extensios methods
            string[] innerTexts = matches.Cast<Match>().Select(funcMatchToString).ToArray();

            return innerTexts;
        }

        public static bool IsPropertyForSource(IECRelationshipInstance relationship, out string propertyName, out string propertyDisplayLabel)
        {
            // GetRelationshipProperties reports names and labels for both ends; only the source
            // end is kept here, and the target end in IsPropertyForTarget below.
            string sourcePropertyName;
            string targetPropertyName;
            string sourcePropertyDisplayLabel;
            string targetPropertyDisplayLabel;
            IsmRelationshipHelper.GetRelationshipProperties(relationship, out sourcePropertyName, out targetPropertyName, out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);

            propertyName = sourcePropertyName;
            propertyDisplayLabel = sourcePropertyDisplayLabel;
            // True exactly when the relationship supplies a property name for the source end; the
            // label is passed on as returned, even when it is null.
            return (propertyName != null);
        }

        public static bool IsPropertyForTarget(IECRelationshipInstance relationship, out string propertyName, out string propertyDisplayLabel)
        {
            string sourcePropertyName;
            string targetPropertyName;
            string sourcePropertyDisplayLabel;
            string targetPropertyDisplayLabel;
            IsmRelationshipHelper.GetRelationshipProperties(relationship, out sourcePropertyName, out targetPropertyName, out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);

            propertyName = targetPropertyName;
            propertyDisplayLabel = targetPropertyDisplayLabel;
            // True exactly when the relationship supplies a property name for the target end.
            return (propertyName != null);
        }

        private static IsmObjectType GetIsmType(IECInstance ecInstance)
        {
            IECClass ecClass = ecInstance.ClassDefinition;
            return IsmSchema.GetIsmType(ecClass);
        }

        /// <summary>
        /// Returns the ISM type display label. For the IsmProxy class with a ProxyType value, it
        /// returns the proxy type first with the label in parentheses, so ProxyType "X" and label
        /// "Y" give "X (Y)".
        /// </summary>
        public static string GetUserTypeName(IECInstance ecInstance)
        {
            IECClass ecClass = ecInstance.ClassDefinition;
            string userTypeName = IsmSchema.GetIsmTypeDisplayLabel(ecClass);
            if (ecClass.Name == "IsmProxy")
            {
                string proxyType = IsmEcPropertyHelper.ReadStringProperty(ecInstance, "ProxyType");
                if (proxyType != null)
                {
                    return String.Format("{0} ({1})", proxyType, userTypeName);
                }
            }
            return userTypeName;
        }

        public static IsmPropertyHolderInfo GetPropertyHolderInfo(IECInstance ecInstance)
        {
            IsmObjectType ismType = GetIsmType(ecInstance);
            return IsmPropertyHolderInfo.GetInfoForType(ismType);
        }

        /// <summary>
        /// Null means the instance's type does not have the named property; callers treat that as
        /// not defined, not editable or no such property.
        /// </summary>
        public static IsmPropertyInfo GetPropertyInfo(IECInstance ecInstance, string propertyName)
        {
            IsmPropertyHolderInfo propertyHolderInfo = GetPropertyHolderInfo(ecInstance);
            if( propertyHolderInfo.IsProperty( propertyName ) )
                return propertyHolderInfo.PropertyInfo(propertyName);
            else
                return null;
        }

        public static List<string> GetSupportedProperties(IECInstance ecInstance)
        {
            IsmPropertyHolderInfo propertyHolderInfo = GetPropertyHolderInfo(ecInstance);
            return propertyHolderInfo.GetSupportedProperties();
        }
        
        public static List<string> GetRelationshipProperties(IECInstance ecInstance)
        {
            IsmPropertyHolderInfo propertyHolderInfo = GetPropertyHolderInfo(ecInstance);

            return propertyHolderInfo.GetReferenceProperties();
        }

        public static IList<string> GetRelationshipListProperties(IECInstance ecInstance)
        {
            IsmPropertyHolderInfo propertyHolderInfo = GetPropertyHolderInfo(ecInstance);

            return propertyHolderInfo.GetReferenceListProperties();
        }

        public static List<string> GetCustomProperties(IECInstance ecInstance)
        {
            return IsmCustomPropertyHelper.DefinedCustomPropertiesTagged(ecInstance);
        }

        public static bool IsCustomProperty(string propertyName)
        {
            return IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName);
        }

        public static IECInstance GetRelatedInstance(IECInstance ecInstance, string propertyName)
        {
            IsmPropertyInfo propertyInfo = GetPropertyInfo(ecInstance, propertyName);
            if (propertyInfo == null)
                return null;
            // The cast assumes the named property is a reference property; any other kind of
            // property info makes it throw an InvalidCastException.
            IsmReferencePropertyInfo referencePropertyInfo = (IsmReferencePropertyInfo)propertyInfo;
            return referencePropertyInfo.GetRelatedInstance(ecInstance);
        }

        public static bool IsPropertyChangeManagementEditable(IECInstance ecInstance, string propertyName)
        {
            IsmPropertyInfo propertyInfo = GetPropertyInfo(ecInstance, propertyName);
            if (propertyInfo == null)
                return false;

            return propertyInfo.IsChangeManagementEditable;
        }

        /// <summary>
        /// Custom property names are checked against the instance's custom properties; other names
        /// go through the type's property info, and an unknown name gives false.
        /// </summary>
        public static bool IsPropertyDefined(IECInstance ecInstance, string propertyName)
        {
            if (IsCustomProperty(propertyName))
            {
                return IsmCustomPropertyHelper.IsCustomPropertyDefined(ecInstance, propertyName);
            }
            else
            {
                IsmPropertyInfo propertyInfo = GetPropertyInfo(ecInstance, propertyName);
                if (propertyInfo == null)
                    return false;
                return propertyInfo.IsPropertyDefined(ecInstance);
            }
        }

        /// <summary>
        /// A class name that maps to no ISM type, or a property that type does not have, gives
        /// false rather than an error. The same rule holds in IsHiddenProperty.
        /// </summary>
        public static bool IsAutoProperty(string className, string propertyName)
        {
            IsmObjectType? ismObjectType = IsmPropertyHolderInfo.GetIsmObjectTypeByECClassName(className);
            if (!ismObjectType.HasValue)
                return false;

            IsmPropertyHolderInfo propertyHolderInfo = IsmPropertyHolderInfo.GetInfoForType(ismObjectType.Value);
            if (!propertyHolderInfo.IsProperty(propertyName))
                return false;

            // Attributes are read from the schema's EC property for the type, so the answer
            // depends only on class and property name and never on any instance.
            IIsmPropertyAttributes propertyAttributes = IsmEcAttributeFactory.Get(propertyHolderInfo.ECClass[propertyName]);
            return propertyAttributes.IsAuto;
        }

        public static bool IsHiddenProperty(string className, string propertyName)
        {
            IsmObjectType? ismObjectType = IsmPropertyHolderInfo.GetIsmObjectTypeByECClassName(className);
            if (!ismObjectType.HasValue)
                return false;

            IsmPropertyHolderInfo propertyHolderInfo = IsmPropertyHolderInfo.GetInfoForType(ismObjectType.Value);
            if (!propertyHolderInfo.IsProperty(propertyName))
                return false;

            IIsmPropertyAttributes propertyAttributes = IsmEcAttributeFactory.Get(propertyHolderInfo.ECClass[propertyName]);
            return propertyAttributes.IsHidden;
        }

        public static string GetReferenceUserString(IECInstance ecInstance, string ismPropertyName)
        {
            return GetUserString(ecInstance, ismPropertyName);
        }

        /// <summary>
        /// Central formatter for both custom and ISM properties. A property that does not exist, or
        /// a custom property that is not defined on this instance, yields NoSuchPropertyString.
        /// </summary>
        public static string GetUserString(IECInstance ecInstance, string ismPropertyName)
        {
            if (IsCustomProperty(ismPropertyName))
            {
                if( IsmCustomPropertyHelper.IsCustomPropertyDefined(ecInstance, ismPropertyName ) )
                    return IsmCustomPropertyHelper.GetCustomProperty(ecInstance, ismPropertyName);
                else
                    return IsmTranslation.NoSuchPropertyString;
            }
            else
            {
                IsmPropertyInfo propertyInfo = GetPropertyInfo(ecInstance, ismPropertyName);
                if (propertyInfo == null)
                    return IsmTranslation.NoSuchPropertyString;

                // Formatting comes from the property info at s_significantFigures; it can still
                // return PropertyNotSetString, which the tag methods below test for.
                return propertyInfo.GetUserValueString(ecInstance, s_significantFigures);
            }
        }

        /// <summary>
        /// The short string that should be used to uniquelt identify an object, normally by displaying it in property grid or tab bar  
        /// </summary>
        public static string ShortId(IECInstance ecInstance)
        {
            return GetUserString(ecInstance, "ShortId");
        }

        public static string IdToolTip(IECInstance ecInstance)
        {
            // Builds two lines, ShortId first and Id second. Either line can hold
            // NoSuchPropertyString when the type lacks that property.
            string shortId = GetUserString(ecInstance, "ShortId");
            string id     = GetUserString(ecInstance, "Id");
            string toolTip = string.Format("ShortId = {0}\nId = {1}", shortId, id);
            return toolTip;
        }

        /// <summary>
        /// GetUserString for a special property ObjectTag.
        /// ObjectTag is not an ISM property, but a convenient way to give each 
        /// object an appropriate tag based on its type.
        /// The goals are as follows
        /// 
        /// Always return a tag, even if not ideal
        /// Present meaningful information wherever possible
        /// If object is wrapped then use the tag its wrapper gives it.
        /// </summary>
        public static string ObjectTag(IECInstance ecInstance)
        {
            // The tag stays empty when the ISM type lookup or tag building throws, because those
            // exceptions are swallowed below; ObjectTagForLoad relies on this empty result to fall
            // back to a type name.
            string objectTag = String.Empty;
            if (IsmWrapper.IsInstanceWrapped(ecInstance))
            {
                IsmObject ismObject = IsmWrapper.IsmObjectFromEcInstance(ecInstance);
                // Wrapped instances take their tag from the wrapper object's long
                // change-management tag and skip the type-based rules below.
                objectTag = ismObject.ChangeManagementUiTag(IsmObject.UiTagLength.Long);
            }
            else
            {
                IECClass ecClass = ecInstance.ClassDefinition;
                try
                {
                    IsmObjectType ismType = IsmSchema.GetIsmType(ecClass);
                    objectTag = ObjectTagInternal(ismType, ecInstance);
                }
                catch (Exception)
                {
                }
            }

            return objectTag;
        }

        private static string ObjectTagInternal(IsmObjectType ismType, IECInstance ecInstance)
        {
            // Member and LoadCase use the Use/Name rule, the three load types use the related
            // member and load case, and every other type uses Name or the type name.
            switch (ismType)
            {
                case IsmObjectType.Member:      // Member, mainMemberInfo, mainMemberStiffnessModifier, auxMemberInfo or auxMemberStiffnessModifier
                case IsmObjectType.LoadCase:    // Load case - primary auxiliary or primary main - note that secondary load cases are directly contained within specifications
                    return ObjectTagForMember(ismType, ecInstance);

                case IsmObjectType.Load:        // *Load - portable, nodal, *member*, jointPortable, jointMember, nodalTemp
                case IsmObjectType.MemberLoad:
                case IsmObjectType.FatigueLoad:
                    return ObjectTagForLoad(ismType, ecInstance);

                default:
                    return ObjectTagForOther(ismType, ecInstance);
            }
        }

        /// <summary>
        /// With only Use set it returns Use, and with only Name set it returns Name. With both set,
        /// or with neither, it defers to ObjectTagForOther, which gives Name in the first case and
        /// the type name in the second.
        /// </summary>
        private static string ObjectTagForMember(IsmObjectType ismType, IECInstance ecInstance)
        {
            string use = GetUserString(ecInstance, "Use");
            string name = GetUserString(ecInstance, "Name");

            // Only the PropertyNotSetString sentinel counts as missing here, so an empty string or
            // NoSuchPropertyString is treated as a value that is present.
            if (use == IsmTranslation.PropertyNotSetString)
            {
                // No Use - return Name alone if it exists
                if (name == IsmTranslation.PropertyNotSetString)
                    return ObjectTagForOther(ismType, ecInstance);
                else
                    return name;
            }
            else
            {
                // Use but no name - return Use alone
                if (name == IsmTranslation.PropertyNotSetString)
                    return use;
                else
                    return ObjectTagForOther(ismType, ecInstance);
            }
        }

        /// <summary>
        /// Builds "loadCaseTag; memberTag" from the load's related Member and LoadCase instances.
        /// If either relation is missing it falls back to the plain name or type tag.
        /// </summary>
        private static string ObjectTagForLoad(IsmObjectType ismType, IECInstance ecInstance)
        {
            IECInstance subject = GetRelatedInstance(ecInstance, "Member");
            IECInstance spec = GetRelatedInstance(ecInstance, "LoadCase");

            if (subject == null)
                return ObjectTagForOther(ismType, ecInstance);

            if (spec == null)
                return ObjectTagForOther(ismType, ecInstance);

            // The recursive ObjectTag call can return an empty string when tagging the related
            // instance throws, and in that case the related instance's type name is used instead.
            string subjectText = ObjectTag(subject);
            if (subjectText == "")
                subjectText = IsmUiUtilities.GetUserTypeName(subject);

            string specText = ObjectTag(spec);
            if (specText == "")
                specText = IsmUiUtilities.GetUserTypeName(spec);

            string retVal = specText + "; " + subjectText;
            return retVal;
        }

        /// <summary>
        /// Falls back to the type display label when Name is unset or empty, so every instance gets
        /// some tag even without a name.
        /// </summary>
        private static string ObjectTagForOther(IsmObjectType ismType, IECInstance ecInstance)
        {
            string name = GetUserString(ecInstance, "Name");

            // If the entity has a name then return that
            if (name != IsmTranslation.PropertyNotSetString && name != "")
                return name;

            // Otherwise return the user element type name
            return GetUserTypeName(ecInstance);
        }
    }
}
