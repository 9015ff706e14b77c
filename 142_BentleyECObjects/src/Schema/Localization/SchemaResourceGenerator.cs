/*
 * Collects the localizable strings of a set of schemas into a ResX resource. ProcessSchemas visits
 * each schema, its classes, their properties, relationship role labels and the Localizable custom
 * attribute strings. Every entry goes through AddToResource, which adds a hash of the value to the
 * key and files it in one of two dictionaries. PostProcessResources then merges entries that share
 * a value and writes both dictionaries to the writer before Generate. A GenerateResource overload
 * must be called first, since only those overloads create the writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Resources;

using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// Generates ECSchema resources
    /// </summary>
    public sealed class SchemaResourceGenerator : IDisposable
    {
        /// <summary>
        /// Property names read from a container's AllowDuplicateLocalizedValues attribute by
        /// AllowDuplication to decide which dictionary a label or description goes into.
        /// </summary>
        private const string LABEL = "Label";
        private const string DESCRIPTION = "Description";

        private ResXResourceWriter rsxw;
        private List<IECSchema> m_schemasList = new List<IECSchema>();

        //This table will let us eliminate duplicates. Two resources can have the same key but different values.
        //In the case where the same values are used, the system will combine all the keys into one value.
        //The value will still be localized properly due to matching schema information contained in the keys.
        private Dictionary<string, string> originalResources = new Dictionary<string, string>();
        /// <summary>
        /// Holds entries whose container allows duplicate values; these are written one by one and
        /// never merged with entries that share their value.
        /// </summary>
        private Dictionary<string, string> separateResources = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the ResourceGenerator class
        /// </summary>
        /// <param name="ecSchema">The schema whose resources are being generated</param>
        public SchemaResourceGenerator(IEnumerable<IECSchema> ecSchema)
        {
            // The schemas are copied into m_schemasList here, so the enumerable is read only once,
            // at construction.
            if (ecSchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));

            foreach (IECSchema sch in ecSchema)
            {
                m_schemasList.Add(sch);
            }
        }

        /// <summary>
        /// Generates a resource file using a stream.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose/Close of ResourceWriter will take care of resource disposal")]
        public void GenerateResource(Stream stream)
        {
            if (stream != null)
                rsxw = new ResXResourceWriter(stream);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("stream"));

            // The writer is left open after Generate; Dispose closes it for the stream and
            // TextWriter overloads.
            ProcessSchemas();
        }

        /// <summary>
        /// Generates a resource file using a filename.
        /// </summary>
        public void GenerateResource(String fileName)
        {
            if (fileName != null)
                rsxw = new ResXResourceWriter(fileName);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("fileName"));

            ProcessSchemas();

            // This overload owns the file writer, so it disposes it here and clears the field,
            // which makes a later Dispose return at once.
            rsxw.Dispose();
            rsxw = null;
        }

        /// <summary>
        /// Generates a resource file using a text stream.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose/Close of ResourceWriter will take care of resource disposal")]
        public void GenerateResource(TextWriter textWriter)
        {
            if (textWriter != null)
                rsxw = new ResXResourceWriter(textWriter);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("textWriter"));

            ProcessSchemas();
        }

        /// <summary>
        /// Processes all schema resources
        /// </summary>
        private void ProcessSchemas()
        {
            foreach (IECSchema schema in m_schemasList)
            {
                AddSchemaResources(schema);
            }
            // Merging and adding must come before Generate, because a ResXResourceWriter does not
            // accept AddResource after Generate.
            PostProcessResources();
            rsxw.Generate();
        }

        private void PostProcessResources()
        {
            //Eliminate duplicates from the first dictionary by appending the keys together for overlapping values
            Dictionary<string, object> postProcessedResources = LocalizationHelper.removeDuplicatesFromDictionary(originalResources);

            //Now add the consolidated original dictionary to the resource
            foreach (KeyValuePair<string, object> kvp in postProcessedResources)
            {
                // A value here is either a string or a Guid. For example, keys A and B that both
                // hold "Length" become a GUID label key holding "Length", plus A and B each
                // holding the same Guid.
                rsxw.AddResource(kvp.Key, kvp.Value);
            }

            //Add the second dictionary which was setup to preserve duplicates
            foreach (KeyValuePair<string, string> kvp in separateResources)
            {
                // Entries from separateResources keep their own key and value even when another
                // key has the same text.
                rsxw.AddResource(kvp.Key, kvp.Value);
            }
        }

        private void AddSchemaResources(IECSchema schema)
        {
            GenerateECSchemaLevelResources(schema);
            foreach (IECClass ecClass in schema)
            {
                GenerateECClassLevelResources(schema, ecClass);

                IEnumerator<IECProperty> enumerator = ecClass.GetEnumerator(false);
                while (enumerator.MoveNext())
                {
                    IECProperty ecProperty = enumerator.Current;
                    GenerateECPropertyLevelResources(schema, ecClass, ecProperty);
                }

                // Relationship classes also get their source and target role labels.
                IECRelationshipClass ecRelationshipClass = ecClass as IECRelationshipClass;
                if (ecRelationshipClass != null)
                {
                    GenerateECRelationshipConstraintsLevelResources(schema, ecRelationshipClass);
                }
            }

            //Custom attribute classes could be defined in the schema being processed or another schema
            foreach (ResourceItem resourceItem in CustomAttributeLocalizationHelper.GenerateCAResources(schema))
            {
                // Custom attribute keys also pass through AddToResource, so they get the same hash
                // suffix that ParseTargetKey reads back as the fourth ':' segment.
                AddToResource(resourceItem.Key, resourceItem.Value, resourceItem.AllowDuplicate);
            }
        }

        private void AddToResource(string key, string value, bool allowDuplicates)
        {
            // Null or empty labels and descriptions produce no entry.
            if (string.IsNullOrEmpty(value))
                return;

            // The key gains ':' plus eight lowercase hex digits taken from the first four SHA-1
            // bytes of the UTF-8 value. For example, key K with value "Length" becomes "K:"
            // followed by that hash.
            if(CustomAttributeLocalizationHelper.UseOrignalValueHashAsPartOfKey)
                key = key + ":" + CustomAttributeLocalizationHelper.ComputeHash(value);

            if (allowDuplicates)
            {
                // On a repeated key the first value stays and the later one is only reported on
                // the console.
                if (!separateResources.ContainsKey(key))
                    separateResources.Add(key, value);
                else
                    Console.WriteLine("Duplicate Key : {0}", key);
            }
            else
            {
                if (!originalResources.ContainsKey(key))
                    originalResources.Add(key, value);
                else
                    Console.WriteLine("Duplicate Key : {0}", key);
            }
        }

        /// <summary>
        /// Schema-level keys are built from the schema full name alone.
        /// </summary>
        private void GenerateECSchemaLevelResources(IECSchema schema)
        {
            AddToResource(SchemaResourceStringFormatter.FormatSchemaDescription(schema.FullName),
                          schema.Description,
                          LocalizationHelper.AllowDuplication(schema, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatSchemaDisplayLabel(schema.FullName),
                          schema.DisplayLabel,
                          LocalizationHelper.AllowDuplication(schema, LABEL));
        }

        /// <summary>
        /// Class keys combine the schema full name and the class name; AllowDuplication checks the
        /// class's own attributes.
        /// </summary>
        private void GenerateECClassLevelResources(IECSchema ecSchema, IECClass ecClass)
        {
            AddToResource(SchemaResourceStringFormatter.FormatClassDescription(ecSchema.FullName, ecClass.Name),
                          ecClass.Description,
                          LocalizationHelper.AllowDuplication(ecClass, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatClassDisplayLabel(ecSchema.FullName, ecClass.Name),
                          ecClass.DisplayLabel,
                          LocalizationHelper.AllowDuplication(ecClass, LABEL));
        }

        /// <summary>
        /// Property keys add the property name to the schema and class names; the duplicate rule
        /// comes from the property's attributes.
        /// </summary>
        private void GenerateECPropertyLevelResources(IECSchema ecSchema, IECClass ecClass, IECProperty ecProperty)
        {
            AddToResource(SchemaResourceStringFormatter.FormatPropertyDescription(ecSchema.FullName, ecClass.Name, ecProperty.Name),
                          ecProperty.Description,
                          LocalizationHelper.AllowDuplication(ecProperty, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatPropertyDisplayLabel(ecSchema.FullName, ecClass.Name, ecProperty.Name),
                          ecProperty.DisplayLabel,
                          LocalizationHelper.AllowDuplication(ecProperty, LABEL));
        }

        /// <summary>
        /// Each role label's duplicate rule comes from that constraint's own custom attributes, not
        /// from the relationship class.
        /// </summary>
        private void GenerateECRelationshipConstraintsLevelResources(IECSchema ecSchema, IECRelationshipClass ecRelationshipClass)
        {
            AddToResource(SchemaResourceStringFormatter.FormatRelationshipClassSourceRoleLabel(ecSchema.FullName, ecRelationshipClass.Name),
                          ecRelationshipClass.Source.RoleLabel,
                          LocalizationHelper.AllowDuplication(ecRelationshipClass.Source, LABEL));

            AddToResource(SchemaResourceStringFormatter.FormatRelationshipClassTargetRoleLabel(ecSchema.FullName, ecRelationshipClass.Name),
                          ecRelationshipClass.Target.RoleLabel,
                          LocalizationHelper.AllowDuplication(ecRelationshipClass.Target, LABEL));
        }

        /// <summary>
        /// IDisposable implementation.  Here, we just close the underlying file.
        /// </summary>
        public void Dispose()
        {
            // No writer exists if GenerateResource was never called, or after the file overload
            // already disposed it.
            if (rsxw == null)
                return;

            // Close and then Dispose release the writer and its underlying stream or file.
            rsxw.Close();
            rsxw.Dispose();
        }
    }
}
