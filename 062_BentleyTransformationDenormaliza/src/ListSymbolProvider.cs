using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// This class will be instantiated to provide a string for the following non array datatype symbols.  It provides just enough
    /// ExpressionEvaluator implementation to meet the needs of me.
    /// </summary>
    public class ListSymbolProvider : IECSymbolProvider
        {
        string listVariableName;
        ECInstanceList instances;
        GetThisInstanceContext instanceGetter;

        /// <summary>
        /// Publishing static methods
        /// </summary>
        public static ECInstanceList InstanceAt(IList<IECInstance> instances, int index)
            {
            // Return a list with just the one item. Can only iterate over these "List" things, not choose individuals
            ECInstanceList ecInstances = new ECInstanceList();
            // Returns a one-item list because expressions can only iterate lists. An out-of-range
            // index throws from the IList indexer.
            ecInstances.Add(instances[index]);
            return ecInstances;
            }

        /// <summary>
        /// publishing of count is a static method.
        /// <see cref="ECSymbolProviderManager.PublishSymbols"/> under the ICustomSymbolProvider.PublishMethod for an example.
        /// </summary>
        /// <param name="instances"></param>
        /// <returns></returns>
        public static int Count(ICollection instances)
            {
            return instances.Count;
            }

        /// <summary>
        /// the normal constructor, always have to initialize listVarName and instances.
        /// </summary>
        /// <param name="listVarName">the name we are going to give the list.</param>
        /// <param name="instances">the ECInstanceList we are going to make available to expresssions as a list</param>
        public ListSymbolProvider(string listVarName, ECInstanceList instances)
            {
            this.listVariableName = listVarName;
            this.instances = instances;
            instanceGetter = null;
            Name = listVarName;
            }

        /// <summary>
        /// transparently handles when instances has not been initialized.
        /// This is useful because we can't assume that the instances list will
        /// have been initialized at the time that we create this function.
        /// </summary>
        /// <param name="listVarName"></param>
        /// <param name="instances"></param>
        /// <seealso cref="PublishSymbols"/>
        public ListSymbolProvider(string listVarName, GetThisInstanceContext instances)
            {
            this.listVariableName = listVarName;
            this.instances = null;
            this.instanceGetter = instances;
            Name = listVarName;
            }

        /// <summary>
        /// For ECExpressions, the Name property is an independent syntax element. There can be many symbols within one Symbol Provider.
        /// </summary>
        public string Name
            {
            get;
            private set;
            }

        /// <summary>
        /// not used.
        /// </summary>
        /// <param name="xwriter"></param>
        public void DocumentSymbols(XmlTextWriter xwriter)
            {
            }

        /// <summary>
        /// Transfers the symbols from this C# class to the "Expressions" class, so that it can use these values too.
        /// This is more advanced type interaction than we see in the database.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="contextObject"></param>
        /// <param name="requiredSymbolSets"></param>
        public void PublishSymbols(ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // With a symbol-set filter present, this provider publishes nothing unless its Name is
            // asked for. A null filter means publish everything.
            if (null != requiredSymbolSets && !requiredSymbolSets.Contains(Name))
                return; // We are not being asked to provide symbols

            // The getter is called lazily only once; its first non-null result is cached in
            // instances and reused on later publishes.
            if (null == this.instances && null != this.instanceGetter)
                {
                this.instances = instanceGetter();
                }

            // Add our symbols
            if (null != this.instances)
                {
                context.AddSymbol(new InstanceListSymbol(this.listVariableName, this.instances));
                }

            // Add our methods that will work with the instance list
            context.AddSymbol(new InstanceListMethodSymbol("get", new TypeIdentifier(typeof(ListSymbolProvider)), "InstanceAt"));
            context.AddSymbol(new InstanceListMethodSymbol("size", new TypeIdentifier(typeof(ListSymbolProvider)), "Count"));
            }

        /// <summary>
        /// PublishSymbols is called everytime we're about to start Evaluate()ing with the ECExpressionEvaluator - For performance we should keep
        /// track of which symbol sets get requested and then return that in here (we don't do that at this time).
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        public void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            if (null != requiredSymbolSets)
                {
                // For performance, see expression evaluator sample at end of ExpressionSymbolProviders.cs
                // where it shows how to keep track of symbol sets and optimize the PublishSymbols and SymbolUsageComplete methods
                // to know which symbol sets to provide on each invocation.  In this case we will just pretend that
                // we did the full analysis and know that we don't actually use the symbol set so we did not add 
                // it to the list.  This does not actually impact functionality anywhere - just performance.
                //
                // We could have just ignored the requiredSymbolSets and not cared if they asked for sets we didn't provide, but we
                // are obeying the contract.

                // Here is how we support the contract
                requiredSymbolSets.Contains(Name);
                }
            }

        /// <summary>
        /// "Symbol Set" Name Lookup. This provider does not claim any symbol set name, so it returns false to anyone that asks.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public bool ProvidesSymbol(string symbol)
            {
            // Always false, so lookups by symbol-set name never pick this provider.
            return false;
            }
        }
    }
