/*
 * Builds a new ECSchema with the same name, version, namespace prefix, description and display
 * label as the source. Each class in the source is copied through ECClassCopier and added to the
 * new schema, and the schema's own custom attributes are copied last.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.ECObjects.Internal
    {
    public static class ECSchemaCopier
        {
        static ECSchemaCopyOptions s_defaultOptions = new ECSchemaCopyOptions ();

        public static IECSchema Copy (IECSchema schema, IExtendedParameters parameters)
            {
            // All three option sets are null: schema options fall back to s_defaultOptions, and
            // class options fall back inside ECClassCopier.
            return Copy (schema, null, null, null, parameters);
            }

        public static IECSchema Copy (IECSchema schema, ECSchemaCopyOptions schemaCopyOptions, ECClassCopyOptions classCopyOptions, ECPropertyCopyOptions propertyCopyOptions, IExtendedParameters parameters)
            {
            if (null == schema)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("Source Schema"));

            if (null == schemaCopyOptions)
                schemaCopyOptions = s_defaultOptions;


            ECSchema newSchema = new ECSchema (schema.Name, schema.VersionMajor, schema.VersionMinor, schema.NamespacePrefix);
            newSchema.Description = schema.Description;

            IECNamedDisplayLabelDefined definedSchema = schema as IECNamedDisplayLabelDefined;
            if (null == definedSchema || definedSchema.IsDisplayLabelDefined)
                {
                newSchema.DisplayLabel = schema.DisplayLabel;
                }

            IECClass[] classList = schema.GetClasses ();
            foreach (IECClass sourceClass in classList)
                {
                // Classes are copied one by one, so a relationship constraint in a copied class
                // still refers to the class object it referred to in the source schema.
                newSchema.AddClass (ECClassCopier.Copy (sourceClass, classCopyOptions, propertyCopyOptions, parameters));
                }

            ECCustomAttributeContainerCopier.CopyTo (schema, newSchema, schemaCopyOptions, parameters);

            return newSchema;
            }
        }
    }
