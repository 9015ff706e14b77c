using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.UI.WpfComponents;
using Bentley.ECObjects.Standards;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// This class handles the <see cref="ECContext"/> that is used by the <see cref="CalculatedECPropertyTextBox"/> when dealing with <c>CalculatedECPropertySpecification</c> custom attributes. This is the most common use case for the Controls.WPF ECExpression implementation.
    /// </summary>
    public class CalculatedECPropertyAutoCompleteProcessor : ECExpressionAutoCompleteProcessor
        {
        private IECProperty m_calculatedECProperty;

        /// <summary>
        /// The internal constructor used before a property is assigned.
        /// </summary>
        internal CalculatedECPropertyAutoCompleteProcessor(){}

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="calculatedECProperty">The <see cref="IECProperty"/> that is being worked with in the text box.</param>
        /// <exception cref="ArgumentNullException">calculatedECProperty is null.</exception>
        public CalculatedECPropertyAutoCompleteProcessor(IECProperty calculatedECProperty)
            {
            if (null == calculatedECProperty)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("calculatedECProperty"));

            CalculatedECProperty = calculatedECProperty;
            }

        /// <summary>
        /// Rebuilds CurrentContext from scratch for CalculatedECProperty, so call it only after the
        /// property is set. It throws when the property has no CalculatedECPropertySpecification or
        /// when a required symbol set has no registered provider.
        /// </summary>
        private void SetECContextForProperty()
            {
            CalculatedSpecification = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(CalculatedECProperty);
            if (null == CalculatedSpecification)
                throw Exceptions.ThrowingPolicy.Apply(new Exceptions.ProgrammerException("The property '{0}:{1}.{2}' does not have a CalculatedECPropertySpecification Custom Attribute applied.", CalculatedECProperty.ClassDefinition.Schema.FullName, CalculatedECProperty.ClassDefinition.Name, CalculatedECProperty.Name));

            CurrentContext = new ECContext();
                            
            // Add the instance list methods that are used in the expression
            foreach (InstanceListMethodSymbol instanceListMethodSymbol in CalculatedECPropertyEvaluator.InstanceListMethodSymbols)
                {
                // The name is placed in the pattern without escaping, and a call is detected only
                // when the name is followed by optional whitespace and "(". For example "Sum ("
                // matches, but a bare "Sum" does not.
                Regex regex = new Regex(instanceListMethodSymbol.Name + @"\s*\(");
                if (regex.IsMatch(CalculatedSpecification.ECExpression))
                    CurrentContext.AddSymbol(instanceListMethodSymbol);
                }

            
            //create the symbol provider for the specified custom attributes
            if (null != CalculatedSpecification.RequiredSymbolSets)
                {
                // Provider names are collected so that every required set is published in a single
                // PublishSymbols call, once all providers have been found and their documentation
                // cached.
                StringCollection symbolProviderNames = new StringCollection();
                foreach (string name in CalculatedSpecification.RequiredSymbolSets)
                    {
                    symbolProviderNames.Add(name);
                    IECSymbolProvider provider = ECSymbolProviderManager.GlobalSymbolProviderManager.FindSymbolsProviderBySymbolSet(name);
                    
                    // Register provider docs
                    if (provider != null)
                        DocumentationProvider.CacheDocumentationFromSymbolProvider(provider);
                    else
                        throw Exceptions.ThrowingPolicy.Apply(new Exceptions.ProgrammerException("The symbol provider '{0}' could not be found.", name));
                    }
        
                // Any missing provider has already thrown inside the loop, so this line runs only
                // when every required set resolved.
                ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(CurrentContext, CalculatedECProperty, symbolProviderNames);                      
                }
                                   
            //publish ecobjects symbols
            StringCollection symbols = new StringCollection();
            // ECObjects symbols are published with a null property, unlike the required sets,
            // which receive the calculated property.
            symbols.Add("ECObjects");
            DocumentationProvider.CacheDocumentationFromSymbolProvider(new ECObjectsSymbolProvider());
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(CurrentContext, null, symbols);

            //Make a fake instance so we can add a 'this' symbol
            IECInstance tmpInstance = new Bentley.ECObjects.Internal.ECExpressionECInstance(CalculatedECProperty.ClassDefinition, CalculatedECProperty);
            Bentley.ECObjects.Instance.ECInstanceList tempList = new Bentley.ECObjects.Instance.ECInstanceList(1);
            tmpInstance.InstanceId = "MadeUpId";
            tempList.Add(tmpInstance);
            
            //Cache documentation for the properties of the class
            DocumentationProvider.CachePropertyDocumentation(CalculatedECProperty.ClassDefinition.Properties(true).ToArray());
            
            // The child context wraps the context filled so far, so "this" is published into it
            // and the earlier symbols stay reachable from it.
            ECContext newContext = new ECContext(CurrentContext, tempList);
            ECThisSymbolProvider thisProvider = new ECThisSymbolProvider();
            
            //cache the documentation
            DocumentationProvider.CacheDocumentationFromSymbolProvider(thisProvider);
            
            symbols = new StringCollection();
            symbols.Add("this");
            thisProvider.PublishSymbols(ref newContext, tmpInstance, symbols);
            
            // This replaces CurrentContext only at the end, so a throw earlier in the method
            // leaves the new bare context assigned, without the "this" symbols.
            this.CurrentContext = newContext;
            }

        /// <summary>
        /// The <see cref="IECProperty"/> to deal with.
        /// </summary>
        public IECProperty CalculatedECProperty
            {
            get { return m_calculatedECProperty; }

            // A null value is ignored and the previous property and context are kept. Setting the
            // same property again rebuilds the whole context.
            set
                {
                if (null != value)
                    {
                    m_calculatedECProperty = value;
                    SetECContextForProperty();
                    }
                }
            }

        /// <summary>
        /// The <see cref="CalculatedECPropertySpecification"/> for the current property.
        /// </summary>
        public CalculatedECPropertySpecification CalculatedSpecification { get; private set; }
        }
    }
