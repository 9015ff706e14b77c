/*
 * Turns a set of EC schemas into a .resx file of localizable text. Each GenerateResource overload
 * opens a ResXResourceWriter and calls ProcessSchemas. ProcessSchemas passes the schema, class,
 * property, relationship-role and custom-attribute labels and descriptions through AddToResource
 * into two dictionaries, then writes them and calls Generate. Entries that allow duplicates go to
 * separateResources and skip the duplicate-removal pass applied to originalResources. The
 * file-name overload releases its writer itself; with a stream or TextWriter, the writer stays in
 * rsxw until Dispose.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Resources;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>   Main Resource generating class. Given a collection of ECSchemas this class will generate the ECSchema resource file. </summary>
    public sealed class SchemaResourceGenerator : IDisposable
        {
        private List<IECSchema> m_schemasList = new List<IECSchema>();
        private const string LABEL = "Label";
        private const string DESCRIPTION = "Description";
        System.Resources.ResXResourceWriter rsxw;
        Dictionary<string, string> originalResources = new Dictionary<string, string>();
        Dictionary<string, string> separateResources = new Dictionary<string, string>();

        /// <summary>   Base constructor that takes in what schemas will be generating into the Resource file.  </summary>
        public SchemaResourceGenerator(IEnumerable<IECSchema> ecSchema)
            {
            if (ecSchema == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));

            // Copies the sequence once, so later changes to the caller's collection are not seen.
            foreach (IECSchema schema in ecSchema)
                {
                m_schemasList.Add(schema);
                }
            }

        public void GenerateResource(Stream stream)
            {
            if (stream != null)
                rsxw = new ResXResourceWriter(stream);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("stream"));
            // The writer is kept in rsxw and is released only by Dispose.
            ProcessSchemas();
            }

        /// <summary>   </summary>
        /// <param name="fileName"> Name of the file you wish to create the ECSchema resource file as.
        ///     - EX: "ECSchemaResource.en-us.rsx" OR "ECSchemaResource.es.rsx".  </param>
        public void GenerateResource(string fileName)
            {
            if (fileName != null)
                rsxw = new ResXResourceWriter(fileName);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("fileName"));

            ProcessSchemas();
            // Disposing and clearing rsxw here closes the file at once and leaves nothing for
            // Dispose to do.
            rsxw.Dispose();
            rsxw = null;
            }

        public void GenerateResource(System.IO.TextWriter textWriter)
            {
            if (textWriter != null)
                rsxw = new ResXResourceWriter(textWriter);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("textWriter"));

            ProcessSchemas();
            }

        private void ProcessSchemas()
            {
            foreach (IECSchema schema in m_schemasList)
                {
                AddSchemaResources(schema);
                }

            // Every schema must be gathered before the dictionaries are written, and Generate must
            // come last, because ResXResourceWriter accepts no more resources after Generate.
            PostProcessResources();
            rsxw.Generate();
            }

        /// <summary>
        /// Writes the filtered originalResources first, then separateResources exactly as stored.
        /// </summary>
        private void PostProcessResources()
            {
            // Remove duplicates from originalResources dictionary and ensure uniqueness
            var noDuplicates = LocalizationHelper.removeDuplicatesFromDictionary(originalResources);
            // Write all content of Dictionary to ResX
            foreach (var kvPair in noDuplicates)
                {
                rsxw.AddResource(kvPair.Key, kvPair.Value);
                }

            // Write all content of Dictionary separateResources to ResX
            foreach (var kvPair in separateResources)
                {
                rsxw.AddResource(kvPair.Key, kvPair.Value);
                }
            }

        private void AddSchemaResources(IECSchema schema)
            {
            GenerateECSchemaLevelResources(schema);

            // Each class adds its own label and description first, then those of each property,
            // then the source and target role labels if it is a relationship class.
            foreach (IECClass ecClass in schema)
                {
                GenerateECClassLevelResources(schema, ecClass);

                IEnumerator<IECProperty> propertyEnumerator = ecClass.GetEnumerator(false);
                while (propertyEnumerator.MoveNext())
                    {
                    GenerateECPropertyLevelResources(schema, ecClass, propertyEnumerator.Current);
                    }

                IECRelationshipClass relationshipClass = ecClass as IECRelationshipClass;
                if (relationshipClass != null)
                    {
                    GenerateECRelationshipConstraintsLevelResources(schema, relationshipClass);
                    }
                }
            // Custom-attribute texts come from CustomAttributeLocalizationHelper, and each carries
            // its own duplicate flag.
            foreach (ResourceItem ecItem in CustomAttributeLocalizationHelper.GenerateCAResources(schema))
                {
                AddToResource(ecItem.Key, ecItem.Value, ecItem.AllowDuplicate);
                }
            }


        private void AddToResource(string key, string value, bool allowDuplicates)
            {
            // Null or empty values create no key, so an unset label leaves no entry in the file.
            if (String.IsNullOrEmpty(value))
                return;
            // With this switch on, the key also carries a hash of the text: key K with value V
            // becomes K:hash(V), so different texts under one key no longer clash.
            if (CustomAttributeLocalizationHelper.UseOrignalValueHashAsPartOfKey)
                key = key + ":" + CustomAttributeLocalizationHelper.ComputeHash(value);

            // In both dictionaries the first value stored for a key is kept; later ones are only
            // printed to the console and dropped.
            if (allowDuplicates)
                {
                // storing duplicates in a seperate dictionary which will not have its uniqueness checked during resource generation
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

        private void GenerateECSchemaLevelResources(IECSchema schema)
            {
            // Produces the keys Standard:{schema full name}.Description and Standard:{schema full
            // name}.DisplayLabel. LocalizationHelper.AllowDuplication decides for each item
            // whether repeats are allowed.
            AddToResource(SchemaResourceStringFormatter.FormatSchemaDescription(schema.FullName),
                schema.Description, LocalizationHelper.AllowDuplication(schema, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatSchemaDisplayLabel(schema.FullName),
                schema.DisplayLabel, LocalizationHelper.AllowDuplication(schema, LABEL));
            }

        private void GenerateECClassLevelResources(IECSchema ecSchema, IECClass ecClass)
            {
            // For schema Foo.01.00 and class Pipe, this adds keys
            // Standard:Foo.01.00:Pipe.Description and Standard:Foo.01.00:Pipe.DisplayLabel.
            AddToResource(SchemaResourceStringFormatter.FormatClassDescription(ecSchema.FullName, ecClass.Name),
                ecClass.Description, LocalizationHelper.AllowDuplication(ecClass, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatClassDisplayLabel(ecSchema.FullName, ecClass.Name),
                ecClass.DisplayLabel, LocalizationHelper.AllowDuplication(ecClass, LABEL));
            }

        private void GenerateECPropertyLevelResources(IECSchema ecSchema, IECClass ecClass, IECProperty ecProperty)
            {
            // Adds the property name as a third colon-separated part, e.g.
            // Standard:Foo.01.00:Pipe:Length.DisplayLabel.
            AddToResource(SchemaResourceStringFormatter.FormatPropertyDescription(ecSchema.FullName, ecClass.Name, ecProperty.Name),
                ecProperty.Description, LocalizationHelper.AllowDuplication(ecProperty, DESCRIPTION));

            AddToResource(SchemaResourceStringFormatter.FormatPropertyDisplayLabel(ecSchema.FullName, ecClass.Name, ecProperty.Name),
                ecProperty.DisplayLabel, LocalizationHelper.AllowDuplication(ecProperty, LABEL));
            }

        private void GenerateECRelationshipConstraintsLevelResources(IECSchema ecSchema, IECRelationshipClass ecRelationshipClass)
            {
            // Keys use the relationship class name followed by .SourceRoleLabel or
            // .TargetRoleLabel, and duplication is judged for each constraint separately.
            AddToResource(SchemaResourceStringFormatter.FormatRelationshipClassSourceRoleLabel(ecSchema.FullName, ecRelationshipClass.Name),
                ecRelationshipClass.Source.RoleLabel, LocalizationHelper.AllowDuplication(ecRelationshipClass.Source, LABEL));

            AddToResource(SchemaResourceStringFormatter.FormatRelationshipClassTargetRoleLabel(ecSchema.FullName, ecRelationshipClass.Name),
                ecRelationshipClass.Target.RoleLabel, LocalizationHelper.AllowDuplication(ecRelationshipClass.Target, LABEL));
            }

        public void Dispose()
            {
            // rsxw is null if GenerateResource never ran or the file-name overload already
            // released it.
            if (rsxw != null)
                {
                rsxw.Close();
                rsxw.Dispose();
                }
            }
        }
    }
