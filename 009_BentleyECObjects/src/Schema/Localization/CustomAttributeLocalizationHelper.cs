using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>
    /// Helper class for applying localization strings to CAs.  Localizations are
    /// stored in the schemas resource file.  Works in conjunction with ECClass
    /// persistence (LoadClassContent).  Supports both standard and custom ECSchemas.
    /// </summary>
    internal class CustomAttributeLocalizationHelper
        {
        /// <summary>
        /// Splits a resource key into its source half and its target half; a key must contain
        /// exactly one non-empty part on each side of this separator.
        /// </summary>
        private const string CAKeySeperator = "@";

        /// <summary>
        /// Whether or not to include the original value hash as part of the key.
        /// This is useful in debugging scenarios.  We may want to make this more
        /// configurable.
        /// </summary>
        public static bool UseOrignalValueHashAsPartOfKey = true;
        
        /// <summary>
        /// One SHA1 instance per thread, because a shared hash object is not safe to use from
        /// several threads at once.
        /// </summary>
        [ThreadStatic]
        private static SHA1 s_sha1;

        /// <summary>
        /// Takes the resource manager off a schema for the life of the scope and puts it back on
        /// Dispose. Schemas that do not implement IHaveResources make this a no-op.
        /// </summary>
        private class SuspendResourceManagerScope : IDisposable
            {
            private IHaveResources supportResources;
            private ResourceManager resourceManager;

            private bool disposed;

            /// <summary>
            /// Creates a new scope
            /// </summary>
            /// <param name="schema">The schema whose ResourceManager should be suspended.</param>
            public SuspendResourceManagerScope(IECSchema schema)
                {
                supportResources = schema as IHaveResources;
                if (supportResources != null)
                    {
                    resourceManager = supportResources.ResourceManager;
                    // While this is null, ApplyLocalization on this schema returns early and
                    // applies nothing.
                    supportResources.ResourceManager = null;
                    }
                }

            /// <summary>
            /// Resumes the suspended resource manager.
            /// </summary>
            public void Dispose()
                {
                // A second Dispose throws instead of being ignored, so each scope must be disposed
                // exactly once.
                if (disposed)
                    {
                    throw new ObjectDisposedException("SuspendResourceManager");
                    }

                // Nothing is restored when the schema had no resource manager to begin with, so a
                // null manager stays null.
                if (resourceManager != null && supportResources != null)
                    {
                    supportResources.ResourceManager = resourceManager;
                    }

                disposed = true;
                GC.SuppressFinalize(this);
                }
            }

        /// <summary>
        /// Created lazily on first use in each thread; each thread gets its own instance.
        /// </summary>
        private static SHA1 SHA
            {
            get
                {
                if (s_sha1 == null)
                    {
                    s_sha1 = SHA1.Create();
                    }

                return s_sha1;
                }
            }

        /// <summary>
        /// Applies localization to the custom attributes of schema, ecclass, and ecproperty.
        /// </summary>
        /// <param name="schema">The schema containing CA strings.</param>
        public static void ApplyLocalization(IECSchema schema)
            {
            if (schema == null)
                {
                return;
                }

            IHaveResources supportResources = schema as IHaveResources;
            if (supportResources == null || supportResources.ResourceManager == null)
                {
                return;
                }

            // Deserializing ResourceManager is expensive.  We can get everything by deserializing the ResourceSet.
            ResourceSet rset = supportResources.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, false, true);
            if (rset == null)
                {
                return;
                }

            // Apply all the CA localizations we find...
            foreach (System.Collections.DictionaryEntry entry in rset)
                {
                // Each entry is tried on its own, and keys that do not match are silently skipped,
                // so unrelated resources can share the file.
                ApplyLocalization(schema, (string)entry.Key, entry.Value.ToString());
                }
            }

        private static void ApplyLocalization(IECSchema schema, string key, string localizedString)
            {
            // Empty pieces are dropped, so "a@@b" still yields two parts, while a key with no
            // separator or with three parts is ignored.
            string[] src_trg = key.Split( new string[] { CAKeySeperator }, StringSplitOptions.RemoveEmptyEntries);
            if (src_trg.Length != 2)
                {
                return;
                }

            string ecschemaSrc, ecclassSrc, ecpropertySrc;
            if (!ParseSourceKey(src_trg[0], out ecschemaSrc, out ecclassSrc, out ecpropertySrc))
                {
                return;
                }

            string ecschemaTrg, ecclassTrg, ecpropertyAccessTrg, ecpropertyHashTrg;
            if (!ParseTargetKey(src_trg[1], out ecschemaTrg, out ecclassTrg, out ecpropertyAccessTrg, out ecpropertyHashTrg))
                {
                return;
                }

            // First, check the source strings of this localized string.
            if (!schema.FullName.Equals(ecschemaSrc))
                {
                return;
                }

            // A source with no class part targets the schema's own custom attributes, and a source
            // with a class but no property part targets the class's attributes.
            if (ecclassSrc == null)
                {
                    ApplyLocalization(schema, ecschemaTrg, ecclassTrg, ecpropertyAccessTrg, localizedString, ecpropertyHashTrg);
                // This CA belongs to the schema.  There's nothing left to search.
                return;
                }

            // Find the class the CA belongs to.
            IECClass ecclass = schema.GetClass(ecclassSrc);
            if (ecclass == null)
                {
                return;
                }

            if (ecpropertySrc == null)
                {
                    ApplyLocalization(ecclass, ecschemaTrg, ecclassTrg, ecpropertyAccessTrg, localizedString, ecpropertyHashTrg);
                // This CA belongs to an ECClass.  There's nothing left to search.
                return;
                }

            // Find the local property the CA belongs to.
            IECProperty ecproperty = ecclass.FindLocalProperty(ecpropertySrc);
            if (ecproperty == null)
                {
                return;
                }

                ApplyLocalization(ecproperty, ecschemaTrg, ecclassTrg, ecpropertyAccessTrg, localizedString, ecpropertyHashTrg);
            }

        private static void ApplyLocalization(IECCustomAttributeContainer container, string trgSchema, string trgClass, string trgAccessString, string localizedString, string hash)
            {
            // Find the CA with the target string, if it's found we then try to locate the property and see if we really need to make a change.
            IList<IECInstance> caList = container.GetLocalCustomAttributes();
            IECInstance caTarget = null;
            foreach (IECInstance ca in caList)
                {
                IECSchema schema = ca.ClassDefinition.Schema;
                // The class name must match exactly, and the schema is matched by prefix on
                // "Name.NN". For example, schema Foo at major version 1 matches a target of
                // "Foo.01.02".
                if (trgClass.Equals(ca.ClassDefinition.Name))
                    {
                    if (trgSchema.StartsWith(schema.Name + "." + schema.VersionMajor.ToString("D2", System.Globalization.CultureInfo.InvariantCulture), StringComparison.Ordinal))
                        {
                        caTarget = ca;
                        break;
                        }
                    }
                    }

            // If we didn't find the specified CA then our job here is done.
            if (caTarget == null)
                {
                return;
                }

            // Otherwise, try to get the property and see if we need to change the desired value.
            IECPropertyValue propertyValue = caTarget.GetPropertyValue(trgAccessString);
            if (propertyValue == null)
                {
                    return;
                }

            // If we applied a hash for this value, we'll only localize if the value matches the hash that was used.
            if (!string.IsNullOrEmpty(hash) && !propertyValue.IsNull && ComputeHash(propertyValue.StringValue) != hash)
                {
                    return;
                }

            // On the first localization, every local custom attribute is copied into the
            // supplemented set. Only the copy is then edited, and caTarget is moved to point at
            // it.
            if (!container.IsContainerSupplemented())
                {
                foreach (IECInstance ca in caList)
                    {
                    IECInstance supplement = (IECInstance)((ICloneable)ca).Clone();
                    if (supplement != null)
                        {
                        container.SetSupplementedCustomAttribute(supplement);
                        if (ca == caTarget)
                            {
                            caTarget = supplement;
                            }
                        }
                    }
                }

            // The value is fetched again because caTarget may now be the clone, and writing to the
            // old value would change the original attribute.
            propertyValue = caTarget.GetPropertyValue(trgAccessString);
            // Only string-typed values are overwritten; values of other types are left as they
            // are.
            if (propertyValue != null && ECTypeHelper.IsString(propertyValue.Type))
                {
                propertyValue.StringValue = localizedString;
                }
                }

        /// <summary>
        /// Parses a target key.  Each of the out parameters may be null if not part of the key.
        /// </summary>
        /// <param name="key">The key to parse. The key is expected to be in the following format:  [standard:]SchemaName:ClassName:AccessString[:Hash]</param>
        /// <param name="ecSchema">ECSchema name</param>
        /// <param name="ecClass">ECClass Name</param>
        /// <param name="ecAccessString">Property access string</param>
        /// <param name="ecHash">Hash of the original value</param>
        private static bool ParseTargetKey(string key, out string ecSchema, out string ecClass, out string ecAccessString, out string ecHash)
            {
            if (key == null)
                {
                throw new ECObjectsException("key");
                }

            // Ignore the "Standard" portion of the key (if present)
            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
                {
                // Removes "Standard" plus the one character after it. For example,
                // "Standard:Foo:Bar:Baz" becomes "Foo:Bar:Baz". The key must be longer than
                // "Standard", or Substring throws.
                key = key.Substring("Standard".Length + 1);
                }

            ecSchema = ecClass = ecAccessString = ecHash = null;
            string[] parts = key.Split(':');
            // At least schema, class and access string are required. Any fourth part is the hash,
            // and parts after the fourth are ignored.
            if (parts.Length < 3)
                {
                return false;
                }

            ecSchema = parts[0];
            ecClass = parts[1];
            ecAccessString = parts[2];
            if (parts.Length > 3)
                {
                ecHash = parts[3];
            }

            return true;
            }

        /// <summary>
        /// Parses a source key.  One or more of the out parameters may be null if not part of the key.
        /// </summary>
        /// <param name="key">The key to parse. The key is expected to be in the following format:  [standard:]SchemaName[:ClassName:[PropertyName]]</param>
        /// <param name="ecSchema">ECSchema name</param>
        /// <param name="ecClass">ECClass Name</param>
        /// <param name="ecProperty">Property Name</param>
        private static bool ParseSourceKey(string key, out string ecSchema, out string ecClass, out string ecProperty)
            {
            if (key == null)
                {
                throw new ECObjectsException("key");
                }

            ecSchema = ecClass = ecProperty = null;

            // Ignore the "Standard" portion of the key (if present)
            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
                {
                key = key.Substring("Standard".Length + 1);
                }

            string[] parts = key.Split(':');
            // String.Split always returns at least one element, so this test never fails; even an
            // empty key gives an empty schema name.
            if (parts.Length < 1)
                {
                return false;
                }

            ecSchema = parts[0];
            if (parts.Length > 1)
                {
                ecClass = parts[1];
                }

            if (parts.Length > 2)
                {
                ecProperty = parts[2];
                }
            
            return true;
            }

        /// <summary>
        /// Compute the hash of a string.
        /// </summary>
        /// <param name="source">The string hash.</param>
        /// <returns>A string representing the first 4 bytes of the computed hash encoded in hex.</returns>
        public static string ComputeHash(string source)
            {
            // Null and empty strings both hash to "", which ApplyLocalization treats as having no
            // hash.
            if (string.IsNullOrEmpty(source))
                {
                return "";
                }

            byte[] computed = SHA.ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));
            // Only the first 4 bytes are kept, as 8 lowercase hex digits, for example "3f0a9c1b".
            // Short keys can therefore collide.
            return string.Format(CultureInfo.InvariantCulture, "{0:x2}{1:x2}{2:x2}{3:x2}", computed[0], computed[1], computed[2], computed[3]);
            }

        /// <summary>
        /// Computes a GUID from the given source that is always the same for the same source.
        /// </summary>
        /// <param name="source">The source to compute the Guid with.</param>
        /// <returns>A consistent Guid.</returns>
        public static Guid ComputeConsistentGuid(string source)
            {
            if (string.IsNullOrEmpty(source))
                {
                return Guid.Empty;
                }

            byte[] computedHash = SHA.ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));

            // Copy the first 16 bytes for the computed hash and use it to create a new Guid.  That way the value
            // will always be the same for a given key.
            byte[] guidBytes = new byte[16];
            // SHA1 yields 20 bytes; the first 16 fill the Guid, and the last 4 are dropped.
            Array.Copy(computedHash, guidBytes, 16);
            return new Guid(guidBytes);
            }

        /// <summary>
        /// Returns an IDisposable that will suspend resource strings.
        /// </summary>
        /// <param name="schema">The ECSchema whose resources should be suspended.</param>
        /// <returns>An IDisposable object used to resume resources after they've been suspended.</returns>
        public static IDisposable SuspendResourceManager(IECSchema schema)
            {
            return new SuspendResourceManagerScope(schema);
            }

        public static IDisposable SuspendResourceManager(IECClass ecclass)
            {
            return SuspendResourceManager(ecclass.Schema);
            }

        public static IDisposable SuspendResourceManager(IECProperty ecproperty)
            {
            if (ecproperty.ClassDefinition != null)
                {
            return SuspendResourceManager(ecproperty.ClassDefinition.Schema);
                }
            else
                {
                // A property without a class has no schema, so the returned scope suspends
                // nothing.
                return new SuspendResourceManagerScope(null);
                }
        }
        }
    }
