using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Security.Cryptography;
using System.Text;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// Helper class for custom attribute instance localization.
    /// </summary>
    internal class CustomAttributeLocalizationHelper
    {
        #region - Constants
        private const string Localizable = "Localizable";
        private const string AllowDuplicateLocalizedValues = "AllowDuplicateLocalizedValues";
        #endregion
        /// <summary>
        /// Public and static, so it changes key format for every generator in the process, and keys
        /// then no longer match files built with the other setting.
        /// </summary>
        public static bool UseOrignalValueHashAsPartOfKey = true;

        /// <summary>
        /// String separator for Custom attribute keys.
        /// </summary>
        private const string CAKeySeperator = "@";

        #region - Locate and Generate Resource Strings

        /// <summary>
        /// Enumerate all custom attribute on the container.
        /// </summary>
        /// <param name="container">The container to enumerate.</param>
        /// <param name="items">The resource items to populate.</param>
        private static void EnumCustomAttributes(IECCustomAttributeContainer container, ref List<ResourceItem> items)
        {
            IList<IECInstance> list = container.GetCustomAttributeList();
            if (null == list)
            {
                return;
            }
            foreach (IECInstance instance in list)
            {
                foreach (IECPropertyValue value in instance)
                {
                    EnumPropertyValues(value, instance, container, ref items);
                }
            }
        }
        /// <summary>
        /// Enumerate all properties of a IECInstance.
        /// </summary>
        /// <param name="propertyValue">The property to enumerate.</param>
        /// <param name="root">The root IECInstance.</param>
        /// <param name="container">The container owning the CA.</param>
        /// <param name="items">The resource items to populate.</param>
        /// <remarks>
        /// This method will recursively enumerate all properties and nested structure properties of the attribute.
        /// </remarks>
        private static void EnumPropertyValues(IECPropertyValue propertyValue, IECInstance root, IECCustomAttributeContainer container, ref List<ResourceItem> items)
        {
            if (propertyValue.Type.IsString() && propertyValue.Property.IsPrimaryDefined(Localizable))
            {
                ResourceItem item = new ResourceItem();
                // The hash is not added here; AddToResource appends it when
                // UseOrignalValueHashAsPartOfKey is set.
                item.Key = BuildKey(container, root, propertyValue, false);
                item.Value = propertyValue.StringValue;
                // The flag marks the custom-attribute property definition, not the container,
                // unlike AllowDuplication for labels.
                item.AllowDuplicate = propertyValue.Property.IsPrimaryDefined(AllowDuplicateLocalizedValues);
                items.Add(item);
            }

            // Recursion stops at values with no contained values; structs and arrays are walked
            // down to every nested string.
            if (null == propertyValue.ContainedValues)
                return;

            foreach (IECPropertyValue value in propertyValue.ContainedValues)
            {
                EnumPropertyValues(value, root, container, ref items);
            }
        }
        /// <summary>
        /// Locate and generate localization resource strings for a schema.
        /// </summary>
        /// <param name="schema">The target for localization.</param>
        /// <returns>List of resource items that need to be included in resource for localization</returns>
        /// <remarks>
        /// This methods enumerates all CAs on a ECSchema as well as all ECClasses and ECProperty. 
        /// It will return the list of attributes that have the tag 'Localizable' in the custom attribute definition.
        /// </remarks>
        public static IList<ResourceItem> GenerateCAResources(IECSchema schema)
        {
            List<ResourceItem> result = new List<ResourceItem>();
            EnumCustomAttributes(schema, ref result);
            foreach (IECClass ecClass in schema)
            {
                EnumCustomAttributes(ecClass, ref result);
                foreach (IECProperty ecProperty in ecClass)
                {
                    // Inherited properties are skipped so each custom attribute is emitted only
                    // once, under the class that defines the property.
                    if (ecProperty.ClassDefinition == ecClass)
                        EnumCustomAttributes(ecProperty, ref result);
                }
            }
            return result;
        }
        #endregion

        #region - Apply localization strings

        /// <summary>
        /// Main driver method for applying (localizing) a schema CA's and String properties found in any IECInstance based 
        /// CAs assigned to the schema or any of its' ECClasses and ECProperties.
        /// </summary>
        /// <param name="schema">The schema to localize.</param>
        public static void ApplyLocalization(IECSchema schema)
        {
            if (null == schema)
                return;
            IHaveResources localization = schema as IHaveResources;
            if (null == localization || null == localization.ResourceManager)
                return;
            // The set for the current UI culture is loaded, with fallback to parent cultures.
            ResourceSet set = localization.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, false, true);
            if (null == set)
                return;
            foreach (DictionaryEntry resource in set)
            {
                ApplyLocalization(schema, (String)resource.Key, resource.Value.ToString());
            }
        }

        /// <summary>
        /// Entry point method for applying (localizing) a schema CA and a describer method for localizing individual IECInstance 
        /// based CAs and their String properties.
        /// </summary>
        /// <param name="schema">The schema to localize.</param>
        /// <param name="key">The key that describes the target for localization - (SchemaName:ECClassName:AccessString(PropertyName.PropertyName...) string).</param>
        /// <param name="localizedString">A localized value.</param>
        private static void ApplyLocalization(IECSchema schema, String key, String localizedString)
        {
            // A valid key has exactly one "@" between source and target, e.g.
            // "Standard:Foo.01.00:Cls@Standard:Foo.01.00:Attr:Prop:1a2b3c4d"; any other shape is
            // silently skipped.
            String[] split = key.Split(new string[] { CAKeySeperator }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length != 2)
            {
                return;
            }
            String srcSchemaName;
            String srcClassName;
            String srcAccessString;
            if (!ParseSourceKey(split[0], out srcSchemaName, out srcClassName, out srcAccessString))
            {
                return;
            }
            String trgSchemaName;
            String trgClassName;
            String trgAccessString;
            String trgHash;
            if (!ParseTargetKey(split[1], out trgSchemaName, out trgClassName, out trgAccessString, out trgHash))
            {
                return;
            }
            // The schema name check is ordinal and case-sensitive, unlike the case-insensitive
            // prefix checks used when reading files.
            if (!schema.FullName.Equals(srcSchemaName))
            {
                return;
            }
            if (null == srcClassName)
            {
                ApplyLocalization(schema, trgSchemaName, trgClassName, trgAccessString, localizedString, trgHash);
            }
            else
            {
                IECClass ecclass = schema.GetClass(srcClassName);
                if (null == ecclass)
                {
                    return;
                }
                if (null == srcAccessString)
                {
                    ApplyLocalization(ecclass, trgSchemaName, trgClassName, trgAccessString, localizedString, trgHash);
                }
                else
                {
                    // Only local properties are looked up, matching the generator's skip of
                    // inherited properties.
                    IECProperty ecproperty = ecclass.FindLocalProperty(srcAccessString);
                    if (null == ecproperty)
                    {
                        return;
                    }
                    ApplyLocalization(ecproperty, trgSchemaName, trgClassName, trgAccessString, localizedString, trgHash);
                }
            }
        }

        /// <summary>
        /// Helper method for applying (localizing) to an IECSuplimentableCustomAttributeContainer  IECInstance based CAs.
        /// </summary>
        /// <param name="container">A container that has the potential to contain a CA in need of localization.</param>
        /// <param name="trgSchemaName">Target schema name</param>
        /// <param name="trgClass">Target class name.</param>
        /// <param name="trgAccessString">Target property access string.</param>
        /// <param name="localizedString">The localized string value.</param>
        /// <param name="hash">The potential resource key's hash value of the original string.</param>
        private static void ApplyLocalization(IECSupplementableCustomAttributeContainer container, String trgSchemaName, String trgClass, String trgAccessString, String localizedString, String hash)
        {
            IList<IECInstance> instances = container.GetCustomAttributeList();
            IECInstance instance = null;
            // Throws if the container returns a null list; only the first attribute matching both
            // class name and schema name is localized.
            foreach (IECInstance i in instances)
            {
                if (trgClass.Equals(i.ClassDefinition.Name) && trgSchemaName.Equals(i.ClassDefinition.Schema.FullName))
                {
                    instance = i;
                    break;
                }
            }
            if (null == instance)
            {
                return;
            }
            IECPropertyValue value = instance.GetPropertyValue(trgAccessString);
            if (null == value)
            {
                return;
            }
            // A hash mismatch means the original text changed since translation, so the stale
            // translation is not applied; keys without a hash always apply.
            if (!string.IsNullOrEmpty(hash) && !value.IsNull && ComputeHash(value.StringValue) != hash)
            {
                return;
            }

            // If the container is not already supplemented we need to suppliment it
            // by loading the supplements and serializing them. Then we add the suppliement for the localization
            // thus ensuring we preserve the other suppliements and setting the correct instance for the value being set.
            if(!container.IsContainerSupplemented())
            {
                // Every attribute is replaced by a serialized copy, not only the target, so the
                // copies stay consistent; the local variable is redirected to the copy.
                foreach (IECInstance temp in instances)
                {
                    IECInstance added = ECInstanceHelper.CopyInstanceUsingSerialization(temp, ExtendedParameters.Create());
                    container.SetConsolidatedCustomAttribute(added);
                    if (temp == instance)
                        instance = added;
                }
            }
            
            // The value is looked up again because the instance may now be the copy.
            value = instance.GetPropertyValue(trgAccessString);
            if (null != value && value.Type.IsString())
                value.StringValue = localizedString;
        }

        /// <summary>
        /// Helper method to parse a resource string.
        /// Target containers for the supplimental schema being created.
        /// </summary>
        /// <param name="key">resource string to parse</param>
        /// <param name="ecSchema">The parsed target schema name </param>
        /// <param name="ecClass">The parsed target class name.</param>
        /// <param name="ecAccessString">The parsed target property access string.</param>
        /// <param name="ecHash">The parsed hash of the data being localized</param>
        /// <returns>
        /// True if successful; otherwise False.
        /// </returns>
        private static bool ParseTargetKey(string key, out string ecSchema, out string ecClass, out string ecAccessString, out string ecHash)
        {
            if (null == key)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException(nameof(key)));
            }
            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
            {
                // Skips "Standard" and the following separator, so "Standard:Foo:Cls:Prop" becomes
                // "Foo:Cls:Prop".
                key = key.Substring("Standard".Length + 1);
            }
            string[] keys;
            string nil = null;
            ecHash = null;           
            ecSchema = ecClass = ecAccessString = nil;
            keys = key.Split(new char[] { ':' }, StringSplitOptions.None);
            // Needs schema, class and access string; a fourth field, when present, is the original
            // text hash.
            if (keys.Length < 3)
            {
                return false;
            }

            ecSchema = keys[0];
            ecClass = keys[1];
            ecAccessString = keys[2];
            if (keys.Length > 3)
            {
                ecHash = keys[3];
            }
            return true;
        }

        /// <summary>
        /// Helper method to parse a resource string.
        /// Containers for the CA to be located. 
        /// </summary>
        /// <param name="key">resource string to parse</param>
        /// <param name="ecSchema">The parsed source schema name</param>
        /// <param name="ecClass">The parsed source class name.</param>
        /// <param name="ecProperty">The parsed source property name.</param>
        /// <returns>
        /// True if successful; otherwise False.
        /// </returns>
        private static bool ParseSourceKey(string key, out string ecSchema, out string ecClass, out string ecProperty)
        {
            if (null == key)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException(nameof(key)));
            }
            string[] keys;
            string nil = null;
            ecProperty = null;
            ecSchema = ecClass = nil;
            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
            {
                key = key.Substring("Standard".Length + 1);
            }
            keys = key.Split(new char[] { ':' }, StringSplitOptions.None);
            // Split always returns at least one element, so parsing here never fails; shorter keys
            // leave class and property null, selecting the schema or class as container.
            if (keys.Length < 1)
            {
                return false;
            }
            ecSchema = keys[0];
            if (keys.Length > 1)
            {
                ecClass = keys[1];
            }
            if (keys.Length > 2)
            {
                ecProperty = keys[2];
            }
            return true;
        }

        #endregion


        #region - Generate Resource keys

        /// <summary>
        /// Helper method to generate a unique key based on schema only.
        /// </summary>
        /// <param name="ecSchema">The ECSchema used to generate a unique key.</param>
        /// <returns>Unique string key.</returns>
        private static string BuildKey(IECSchema ecSchema)
        {
            return ecSchema.FullName;
        }

        /// <summary>
        /// Helper method to generate a unique key based on a IECCustomAttributeContainer.
        /// </summary>
        /// <param name="ecCustomAttributeContainer">The IECCustomAttributeContainer used to generate a unique key.</param>
        /// <returns>Unique string key.</returns>
        private static string BuildKey(IECCustomAttributeContainer ecCustomAttributeContainer)
        {
            IECSchema schema = ecCustomAttributeContainer as IECSchema;
            if (null != schema)
                return BuildKey(schema);

            IECClass ecClass = ecCustomAttributeContainer as IECClass;
            if (null != ecClass)
                return BuildKey(ecClass);

            IECProperty ecProperty = ecCustomAttributeContainer as IECProperty;
            if (null != ecProperty)
                return BuildKey(ecProperty);

            // Other container kinds give null, which formats as an empty segment in the key.
            return null;
        }

        /// <summary>
        /// Helper method to generate a unique key based on an IECClass.
        /// </summary>
        /// <param name="ecClass">The IECClass used to generate a unique key.</param>
        /// <returns>Unique string key.</returns>
        private static string BuildKey(IECClass ecClass)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(ecClass.Schema), ecClass.Name);
        }

        /// <summary>
        /// Helper method to generate a unique key based on an IECProperty.
        /// </summary>
        /// <param name="ecProperty">The IECProperty used to generate a unique key.</param>
        /// <returns>Unique string key.</returns>
        private static string BuildKey(IECProperty ecProperty)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(ecProperty.ClassDefinition), ecProperty.Name);
        }

        /// <summary>
        /// Helper method to generate a unique key based on the container, attribute, and property value.
        /// Also can include a sum of the original property's string.
        /// </summary>
        /// <param name="container">Source container that owns the attribute.</param>
        /// <param name="attribute">Source attribute that owns the property value.</param>
        /// <param name="propertyValue">Source property value.</param>
        /// <param name="calcHash">Include a summation option.</param>
        /// <returns>Unique string key.</returns>
        private static string BuildKey(IECCustomAttributeContainer container, IECInstance attribute, IECPropertyValue propertyValue, bool calcHash)
        {
            if (!propertyValue.Type.IsString())
            {
                throw ThrowingPolicy.Apply(new ECObjectsException("property value must be of string type"));
            }
            string hash = "";
            if (calcHash)
            {
                hash = ":";
                if (!propertyValue.IsNull)
                {
                    hash += ComputeHash(propertyValue.StringValue);
                }
            }
            // Form is "Standard:<container>@<attribute class>:<access string>", optionally
            // followed by ":" and the hash.
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}{2}{3}{4}", "Standard", BuildKey(container), CAKeySeperator, BuildKey(attribute, propertyValue), hash);
        }

        /// <summary>
        /// Helper method to generate a unique key based on the attribute and property value.
        /// </summary>
        /// <param name="attribute">IECInstance that owns the property value.</param>
        /// <param name="propertyValue">a property value from the attribute.</param>
        /// <returns>Unique string key</returns>
        private static string BuildKey(IECInstance attribute, IECPropertyValue propertyValue)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(attribute.ClassDefinition), propertyValue.AccessString);
        }

        /// <summary>
        /// One shared SHA1 instance is used by all callers; HashAlgorithm instances are not safe
        /// for concurrent use.
        /// </summary>
        private static SHA1 sha1 = SHA1.Create();

        /// <summary>
        /// Helper method to compute a hash for a given string.
        /// </summary>
        /// <param name="source">String to generate a hash from.</param>
        /// <returns>Concatenated string of the first 4 bytes of the hash encoded in hex</returns>
        public static string ComputeHash(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                // Empty or null text gives an empty hash, so ApplyLocalization treats such keys as
                // matching any value.
                return "";
            }
            byte[] digest = sha1.ComputeHash(Encoding.UTF8.GetBytes(source));
            // Only the first 4 of 20 digest bytes are kept, as 8 lowercase hex characters.
            return string.Format(CultureInfo.InvariantCulture, "{0:x2}{1:x2}{2:x2}{3:x2}", digest[0], digest[1], digest[2], digest[3]);
        }

        #endregion

        #region Resource Manager Scope

        /// <summary>
        /// Creates scoped no resource manager scope for ECSchema.
        /// </summary>
        /// <param name="schema">The schema to ensure no resource manager.</param>
        /// <returns>IDisposable object to scope the no resource manager scope.</returns>
        public static IDisposable SuspendResourceManager(IECSchema schema) { return new SuspendResourceManagerScope(schema); }

        /// <summary>
        /// Creates scoped no resource manager scope for ECClass.
        /// </summary>
        /// <param name="ecclass">The class to ensure no resource manager.</param>
        /// <returns>IDisposable object to scope the no resource manager scope.</returns>
        public static IDisposable SuspendResourceManager(IECClass ecclass) { return SuspendResourceManager(ecclass.Schema); }

        /// <summary>
        /// Creates scoped no resource manager scope for ECProperty.
        /// </summary>
        /// <param name="ecproperty">The property to ensure no resource manager.</param>
        /// <returns>IDisposable object to scope the no resource manager scope.</returns>
        public static IDisposable SuspendResourceManager(IECProperty ecproperty)
        {
            // A property without a class gets a scope that does nothing.
            return ecproperty.ClassDefinition != null
                ? SuspendResourceManager(ecproperty.ClassDefinition.Schema)
                : new SuspendResourceManagerScope(null);
        }

        /// <summary>
        /// No Resource Manager Scope class
        /// </summary>
        private class SuspendResourceManagerScope : IDisposable
        {
            IHaveResources supportResources;
            ResourceManager resourceManager;
            bool disposed;

            /// <summary>
            /// Constructs the scope.
            /// </summary>
            /// <param name="schema">The schema to nullify the resource manager on.</param>
            /// <remarks>
            /// This method first checks to see if the schema supports resources.  
            /// If so it stores the ResourceManager then nullifies it in the ECSchema.
            /// </remarks>
            public SuspendResourceManagerScope(IECSchema schema)
            {
                supportResources = schema as IHaveResources;
                if (null == supportResources)
                {
                    return;
                }
                resourceManager = supportResources.ResourceManager;
                // While the scope is open the schema has no resource manager, so reads return the
                // untranslated values.
                supportResources.ResourceManager = null;
            }

            /// <summary>
            /// Dispose method for returning the ResourceManager when leaving the scope.
            /// </summary>
            public void Dispose()
            {
                if (disposed)
                {
                    // A second Dispose throws instead of being ignored.
                    throw ThrowingPolicy.Apply(new ObjectDisposedException("SuspendResourceManager"));
                }
                // A schema that had no manager gets nothing restored, and one set during the scope
                // is left in place.
                if (null != resourceManager && null != supportResources)
                {
                    supportResources.ResourceManager = resourceManager;
                }
                disposed = true;
                GC.SuppressFinalize(this);
            }
        }
        #endregion
    }
}
