/*
 * Builds the symbol context that drives auto-completion while a property transformation expression
 * is being edited. The context is rebuilt once both TransformationProperty and SourceClass are
 * set, in either order. The rebuild reads the property's PropertyTransformationExpression and
 * publishes the required and built-in symbol sets into a fresh ECContext. It then generates a
 * schema map from SourceSchema to TargetSchema and finds the mapping that targets this property.
 * From that mapping it adds SourceValue, TargetValue, PropertyMap, "this" and ECObjects symbols in
 * a child context, which becomes CurrentContext.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Internal;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Transformation;
using Bentley.Exceptions;
using Bentley.UI.WpfComponents;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// CurrentContext, inherited from the base processor, is the value every rebuild replaces.
    /// </summary>
    public class TransformationExpressionAutoCompleteProcessor : ECExpressionAutoCompleteProcessor
        {
        /// <summary>
        /// Both backing fields must be non-null before any context is built.
        /// </summary>
        private IECProperty m_transformationProperty;
        private IECClass m_sourceClass;

        /// <summary>
        /// Leaves every member null, so no context exists and TransformationExpression stays null
        /// until both the property and the source class are assigned.
        /// </summary>
        internal TransformationExpressionAutoCompleteProcessor()
            {
            }

        /// <summary>
        /// Only transformationProperty is checked for null. A null sourceClass just postpones the
        /// build, and neither schema is checked.
        /// </summary>
        public TransformationExpressionAutoCompleteProcessor(IECProperty transformationProperty, IECClass sourceClass, IECSchema sourceSchema, IECSchema targetSchema)
            {
            if (null == transformationProperty)
                throw ThrowingPolicy.Apply(new ArgumentNullException("transformationProperty"));

            // The schemas are stored first because the setter that completes the property/class
            // pair immediately rebuilds the context, and that rebuild reads both schemas.
            this.SourceSchema = sourceSchema;
            this.TargetSchema = targetSchema;
            this.TransformationProperty = transformationProperty;
            this.SourceClass = sourceClass;
            }

        private void SetECContextForProperty()
            {
            // Create the parse tree for the transformation expression
            this.TransformationExpression = EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.Get(this.TransformationProperty);
            // Throws when the property carries no PropertyTransformationExpression attribute, so
            // only properties that have one can be edited here.
            if (null == this.TransformationExpression)
                throw ThrowingPolicy.Apply(new ProgrammerException("The property '{0}:{1}.{2}' does not have a PropertyTransformationExpression.", this.TransformationProperty.ClassDefinition.Schema.FullName, this.TransformationProperty.ClassDefinition.Name, this.TransformationProperty.Name));

            // Fill the symbol context with general purpose values
            this.CurrentContext = new ECContext();
            // Both calls read TransformationExpression and publish into the fresh context, so the
            // attribute must be loaded first.
            this.AddRequiredSymbolSets();
            this.AddBuiltinSymbolSets();

            // Now fill with transformation-specific values
            IECInstance sourceInstance = new ECExpressionECInstance(this.SourceClass, null);
            // The source and target placeholder instances get fixed, distinct ids.
            sourceInstance.InstanceId = "SourceId";
            // The target placeholder is built from the property's own class and also receives the
            // property itself.
            IECInstance targetInstance = new ECExpressionECInstance(this.TransformationProperty.ClassDefinition, this.TransformationProperty);
            targetInstance.InstanceId = "TargetId";

            // Crawl over the SchemaMap and feed the symbol context with the possible transformation symbols
            string sourceClassFullName = sourceInstance.ClassDefinition.Schema.FullName;
            // The variable above holds the full name of the source class's schema; it is the key
            // used to look up the map.
            string sourceClassName = sourceInstance.ClassDefinition.Name;

            IECSchemaMap schemaMap;
            // A new map is generated on every rebuild and wrapped in a collection so it can be
            // looked up by source schema name.
            SchemaMap generatedMap = SchemaMapFactory.GenerateSchemaMap(this.SourceSchema, this.TargetSchema);
            SchemaMapCollection sourceSchemaMapCollection = new SchemaMapCollection(new IECSchemaMap[] { generatedMap });

            // When no map exists for that schema, the method returns and CurrentContext keeps only
            // the required and built-in symbols.
            if (!sourceSchemaMapCollection.TryGetMapWithSourceSchemaName(sourceClassFullName, out schemaMap))
                {
                return;
                }

            IList<PropertyMap> propertyMaps = schemaMap.GetAllPropertyMappings(sourceClassName);
            PropertyMap matchingMap = null;
            foreach (PropertyMap pm in propertyMaps)
                {
                // The first mapping whose target name equals the property's name wins, and any
                // later match is ignored.
                if (pm.TargetPropertyName == this.TransformationProperty.Name)
                    {
                    matchingMap = pm;
                    break;
                    }
                }

            // With no mapping for the property, the context again keeps only the base symbols.
            if (null == matchingMap)
                {
                return;
                }

            // A mapping without a source property yields a null SourceValue. Otherwise the value
            // is read from the source placeholder.
            IECPropertyValue sourceValue = (matchingMap.SourcePropertyName == null) ? null : sourceInstance.GetPropertyValue(matchingMap.SourcePropertyName);
            IECPropertyValue targetValue = targetInstance[matchingMap.TargetPropertyName];

            // Add intellisense support for @Class.[@SchemaName], @Property.[@SchemaName]
            DocumentationProvider.CachePropertyDocumentation(SourceClass.Properties(true).ToArray());

            // Add intellisense support for the SourceValue and TargetValue symbols
            ECContext symbolContext = new ECContext(this.CurrentContext);
            // The child context wraps CurrentContext, so the base symbols stay visible beneath the
            // new ones.
            symbolContext.AddSymbol(new PropertyValueSymbol("SourceValue", sourceValue));
            symbolContext.AddSymbol(new PropertyValueSymbol("TargetValue", targetValue));
            symbolContext.AddSymbol(new ValueSymbol("PropertyMap", matchingMap));

            // Now publish all symbol sets
            StringCollection symbolSets = new StringCollection();
            // The same "Transform" and "Property" names are used by both providers below. The
            // transformation provider receives the source/target value pair, and the property
            // value provider receives no instance.
            symbolSets.Add("Transform");
            symbolSets.Add("Property");
            Bentley.ECObjects.Transformation.TransformationSymbolProvider transformationSymbolProvider = new Bentley.ECObjects.Transformation.TransformationSymbolProvider();
            transformationSymbolProvider.PublishSymbols(ref symbolContext, new KeyValuePair<IECPropertyValue, IECPropertyValue>(sourceValue, targetValue), symbolSets);

            ECPropertyValueSymbolProvider propertyValueProvider = new ECPropertyValueSymbolProvider();
            DocumentationProvider.CacheDocumentationFromSymbolProvider(propertyValueProvider);
            propertyValueProvider.PublishSymbols(ref symbolContext, null, symbolSets);

            if (null != sourceInstance)
                RegisterThisAndECObjectsProviders(sourceInstance, ref symbolContext, ref symbolSets);

            // CurrentContext is replaced only here, so an early return leaves the base context in
            // place.
            this.CurrentContext = symbolContext;
            }

        /// <summary>
        /// Every named set must resolve to a registered provider or a ProgrammerException is
        /// thrown. The collected names are then published together for the property in one call.
        /// </summary>
        private void AddRequiredSymbolSets()
            {
            // If no symbol sets are specified, we have nothing to do...
            if (null == this.TransformationExpression.RequiredSymbolSets)
                return;

            // Assert that every library we're supposed to load is in the symbol provider list
            StringCollection symbolSets = new StringCollection();
            foreach (String symbolSet in this.TransformationExpression.RequiredSymbolSets)
                {
                symbolSets.Add(symbolSet);
                IECSymbolProvider provider = ECSymbolProviderManager.GlobalSymbolProviderManager.FindSymbolsProviderBySymbolSet(symbolSet);

                // If we could not find the provider for the required symbol set, throw.
                if (null != provider)
                    {
                    DocumentationProvider.CacheDocumentationFromSymbolProvider(provider);
                    }
                else
                    throw ThrowingPolicy.Apply(new ProgrammerException("The symbol provider '{0}' could not be found.", symbolSet));
                }

            // This runs only after every name has resolved, so a missing provider stops the whole
            // publication.
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(this.CurrentContext, this.TransformationProperty, symbolSets);
            }

        /// <summary>
        /// Always publishes just the "Transform" set, and caches its documentation from a new
        /// provider instance.
        /// </summary>
        private void AddBuiltinSymbolSets()
            {
            StringCollection symbolSets = new StringCollection();
            symbolSets.Add("Transform");

            DocumentationProvider.CacheDocumentationFromSymbolProvider(new Bentley.ECObjects.Transformation.TransformationSymbolProvider());
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(this.CurrentContext, this.TransformationProperty, symbolSets);
            }

        /// <summary>
        /// "this" and "ECObjects" are appended to the caller's collection, so the set list passed
        /// in grows. The "this" provider is given the source instance; the ECObjects provider is
        /// given none.
        /// </summary>
        private void RegisterThisAndECObjectsProviders(IECInstance thisInstance, ref ECContext currentContext, ref StringCollection symbolSets)
            {
            // Add intellisense for the "this" symbol set:
            symbolSets.Add("this");
            ECThisSymbolProvider thisProvider = new ECThisSymbolProvider();
            DocumentationProvider.CacheDocumentationFromSymbolProvider(thisProvider);
            thisProvider.PublishSymbols(ref currentContext, thisInstance, symbolSets);

            // Add intellisense for the "ECObjects" namespace
            symbolSets.Add("ECObjects");
            ECObjectsSymbolProvider ecObjectsProvider = new ECObjectsSymbolProvider();
            DocumentationProvider.CacheDocumentationFromSymbolProvider(ecObjectsProvider);
            ecObjectsProvider.PublishSymbols(ref currentContext, null, symbolSets);
            }

        public IECProperty TransformationProperty
            {
            get
                {
                return this.m_transformationProperty;
                }

            set
                {
                // A null value is ignored and the previous property kept. A non-null value
                // rebuilds the context whenever a source class is already present.
                if (null != value)
                    {
                    this.m_transformationProperty = value;
                    if (null != this.m_sourceClass)
                        {
                        this.SetECContextForProperty();
                        }
                    }
                }
            }

        public IECClass SourceClass
            {
            get
                {
                return this.m_sourceClass;
                }

            set
                {
                // Mirrors the property setter: null is ignored, and each non-null value triggers a
                // rebuild once a property is present.
                if (null != value)
                    {
                    this.m_sourceClass = value;
                    if (null != this.m_transformationProperty)
                        {
                        this.SetECContextForProperty();
                        }
                    }
                }
            }

        /// <summary>
        /// Changing either schema does not rebuild anything; the new value takes effect at the next
        /// property or class assignment.
        /// </summary>
        public IECSchema TargetSchema { get; set; }

        public IECSchema SourceSchema { get; set; }

        /// <summary>
        /// Stays null until the first successful rebuild.
        /// </summary>
        public PropertyTransformationExpression TransformationExpression { get; private set; }
        }
    }
