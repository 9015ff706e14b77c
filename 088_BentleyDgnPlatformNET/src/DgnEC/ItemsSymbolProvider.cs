using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Bentley.ECObjects.Expressions;
using System.Reflection;
using Bentley.DgnPlatformNET.Elements;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

#pragma warning disable 1591

namespace Bentley.DgnPlatformNET.DgnEC
    {

    #region class Expressions.ECObjects.ECSymbols.ItemsSymbolProvider
    /// <summary>
    /// An implementation of an ECSymbol Provider, an ECSymbol Provider is responsible for
    /// adding to the ECContext functions that can be called from the CommonXml, expression evalutor.
    /// This object provides the Items namespace.
    /// </summary>
    internal class ItemsSymbolProvider : IECSymbolProvider, IExpressionBuilderPublisher, IValidateSymbolForIntellisense
        {
        #region Instance variables
        private string m_symbolSet = "Items";
        private static object s_methodSymbolLock = new object();
        private string GetElementMethodName = "GetElement";
        private static InstanceListMethodSymbol s_getElementMethodSymbol = null;
        private string GetModelMethodName = "GetModel";
        private static InstanceListMethodSymbol s_getModelMethodSymbol = null;
        private string GetFileMethodName = "GetFile";
        private static InstanceListMethodSymbol s_getFileMethodSymbol = null;
        private string GetItemMethodName = "GetItem";
        private static InstanceListMethodSymbol s_getItemMethodSymbol = null;
        private string GetRelatedItemMethodName = "GetRelatedItem";
        private static InstanceListMethodSymbol s_getRelatedItemSymbol = null;
        private string GetDisplayValueMethodName = "GetDisplayValue";
        private static InstanceListMethodSymbol s_detDisplayValueSymbol = null;
        private string GetDisplayStringMethodName = "GetDisplayString";
        private static InstanceListMethodSymbol s_getDisplayStringSymbol = null;
        #endregion

        #region IECSymbolProvider Members
        /// <summary>
        /// Returns the name uniquely identifying this Symbol Provider
        /// </summary>
        public virtual string Name
            {
            get
                {
                return "ItemsSymbolProvider";
                }
            }

        /// <summary>
        /// Tests whether the ECSymbolProvider has provides a symbol declaration for a symbol of a given name
        /// </summary>
        /// <param name="symbol">Name of the symbol to test for a provider for</param>
        /// <returns>True if this ECSymbolProvider can declare the given symbol</returns>
        public virtual bool ProvidesSymbol(string symbol)
            {
            return symbol == m_symbolSet;
            }

        /// <summary>
        /// Adds to the given XML writer the documentation for this symbol provider.
        /// This method calls XML writer so that the start element added to the writer has a
        /// "name" attribute that is the value returned by the Name property of this provider. The
        /// XML inside that start element should follow the documentation XML schema and
        /// completely describe the symbol being provided, but the outer XML element for documentation
        /// is added by the caller.
        /// </summary>
        /// <param name="xwriter">The XmlTextWriter that the xml document will be written to</param>
        public virtual void DocumentSymbols(XmlTextWriter xwriter)
            {
            Assembly thisAsm = Assembly.GetAssembly(this.GetType());
            xwriter.WriteStartElement(this.Name);
            xwriter.WriteAttributeString("name", Path.GetFileName(thisAsm.Location));
            ECSymbolProviderManager.AddSymbolDocumentationFromResource(xwriter,
                                                "ItemsSymbolDoc.xml", "LocalizableStrings", thisAsm);
            xwriter.WriteEndElement();
            }

        /// <summary>
        /// Indication that the client is done collecting ECSymbol Documentation for all publishable symbol Sets returned
        /// by all implementation of GetListOfPublishSymbolSet method on this interface.
        /// This indication can be used by the provider to release any resources allocated during support of the
        /// interface.
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        public virtual void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            //nothing to release
            }

        /// <summary>
        /// Called to add the symbols supplied by this provider into the supplied evaluation context, this will
        /// only be called if the Expression Evaluator library calls one of the TryEvaluate,
        /// TryEvaluateValueExpression, or SymbolUsed methods, and asks for symbols defined in your DLL through
        /// those methods.
        /// </summary>
        /// <param name="context">Context to add symbols to</param>
        /// <param name="contextObject">The calling context object object</param>
        /// <param name="requiredSymbolSets">Indicates the sets of symbols that the calling context requires (mat be null)</param>
        public virtual void PublishSymbols(ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null set list means the caller wants every set, so the symbols are published in
            // that case too.
            if (null == requiredSymbolSets || requiredSymbolSets.Contains(m_symbolSet))
                {
                TypeIdentifier itemsSupportType = new TypeIdentifier(typeof(ItemsSymbolHelper));
                // The symbols are static and shared across instances. The lock makes one thread
                // build them, and the null check on the first symbol guards the whole group
                // because all are assigned together inside it.
                lock (s_methodSymbolLock)
                    {
                    if (null == s_getElementMethodSymbol)
                        {
                        string getElementMethodName = GetElementMethodName;
                        s_getElementMethodSymbol = new InstanceListMethodSymbol(getElementMethodName, itemsSupportType, getElementMethodName);
                        string getModelMethodName = GetModelMethodName;
                        s_getModelMethodSymbol = new InstanceListMethodSymbol(getModelMethodName, itemsSupportType, getModelMethodName);
                        string getFileMethodName = GetFileMethodName;
                        s_getFileMethodSymbol = new InstanceListMethodSymbol(getFileMethodName, itemsSupportType, getFileMethodName);
                        string getItemMethodName = GetItemMethodName;
                        s_getItemMethodSymbol = new InstanceListMethodSymbol(getItemMethodName, itemsSupportType, getItemMethodName);
                        string getRelatedItemMethodName = GetRelatedItemMethodName;
                        s_getRelatedItemSymbol = new InstanceListMethodSymbol(getRelatedItemMethodName, itemsSupportType, getRelatedItemMethodName);
                        string getDisplayValueMethodName = GetDisplayValueMethodName;
                        s_detDisplayValueSymbol = new InstanceListMethodSymbol(getDisplayValueMethodName, itemsSupportType, getDisplayValueMethodName);
                        string getDisplayStringMethodName = GetDisplayStringMethodName;
                        s_getDisplayStringSymbol = new InstanceListMethodSymbol(getDisplayStringMethodName, itemsSupportType, getDisplayStringMethodName);
                        }
                    }
                // These are added directly to the context, not under a namespace, so they are
                // called as methods on an instance list rather than as Items.Name.
                context.AddSymbol(s_getElementMethodSymbol);
                context.AddSymbol(s_getModelMethodSymbol);
                context.AddSymbol(s_getFileMethodSymbol);
                context.AddSymbol(s_getItemMethodSymbol);
                context.AddSymbol(s_getRelatedItemSymbol);
                context.AddSymbol(s_detDisplayValueSymbol);
                context.AddSymbol(s_getDisplayStringSymbol);
                }
            }

        /// <summary>Returns a list of symbols that this symbol provider provides</summary>
        /// <returns>List of symbols (IList<string>) provided by this symbol provider</returns>
        public virtual IList<string> GetListOfPublishSymbolSet()
            {
            IList<string> ownedSymbolSets = new List<string>();
            ownedSymbolSets.Add(m_symbolSet);
            return ownedSymbolSets;
            }

        /// <summary>
        /// Returns the names of all classes that may also directly describe symbols that are feeded by this
        /// IECSymbolProvider interface. This method is meant to support reverse lookup, the classes specified
        /// do not have to be the exact class to replicate these same symbol declarations, they might not include any one
        /// of the code files obtained from the providers CodeGenerator method, they just need to provide some methods with
        /// the same signature or they may not directly provide the functionality necessary for calling but need to super class
        /// that type for symbols to actually be found at evaluation runtime.&#xA;
        /// </summary>
        /// <returns>List of strings naming classes allowable on an exact reverse lookup, an empty List of strings indicates
        /// tthat no direct reverse lookup is available.</returns>
        public virtual IList<string> DeclaringTypeNames
            {
            get
                {
                // The instance is created only to read its type name; the list is rebuilt on each
                // access.
                ItemsSymbolHelper pseudoClass = new ItemsSymbolHelper();
                var stringList = new List<string>();
                stringList.Add(pseudoClass.GetType().FullName);
                return stringList;
                }
            }


        /// <summary>
        /// Return whether the specified method symbol can appear in an expression builder
        /// </summary>
        /// <param name="context">the ecContext that contains the method symbol</param>
        /// <param name="method">the method symbol to show</param>
        /// <param name="accessor">the text of the functions parameter to be shown by expression builder (maybe Null)</param>
        /// <returns>if true, the expression builder will show the function</returns>
        /// <remarks> This method is used to determine which method symbols
        /// are appropriate to show in an expression builder window. For example if a symbol within this symbol set
        /// has a required parameter, then the accessor will be non empty and populated with the first item (only)
        /// of the declared parameter.
        /// </remarks>
        public virtual bool CanShowMethodSymbol(ECContext context, MethodSymbol method, string accessor)
            {
            //This check is to ensure we are passing in the operand as a String else we ignore
            if (string.IsNullOrWhiteSpace(accessor))
                {
                return false;
                }

            if (method == null)
                {
                return false;
                }

            // Only display elements when selected from Model.
            if (!String.Equals(accessor, "this"))
                {
                return false;
                }

            //Do not populate the following types as options for function paramter to show in expression builder
            if (method.Name.Contains(GetRelatedItemMethodName) ||
                method.Name.Contains(GetDisplayValueMethodName) ||
                method.Name.Contains(GetDisplayStringMethodName))
                {
                return false;
                }

            return true;

            }

        /// <summary>
        /// Value indicating if the symbols in this set are properties of the Instance type
        /// which can return an ECInstanceList when evaluated using a TryEvaluate method.
        /// </summary>
        public virtual bool IsInstanceListSymbol() { return false; }
        #endregion

        }
    #endregion

    #region ItemsSymbolHelper class
    internal class ItemsSymbolHelper
        {

        /// <summary>'
        /// Gets the element that the item represents
        /// { or executions which return IECInstances or IECInstanceLists} [Items.GetElement()]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 10/2014 | 01.00.00 | Initial version<br />
        /// </summary>
        /// <param name='this'></param>
        /// <returns></returns>
        /// <Group>Items</Group>
        public static ECInstanceList GetElement(ECInstanceList ecInstanceList)
            {
            if (!IsValid(ecInstanceList)) { return null; }

            Element element = GetHostElement(ecInstanceList);

            if (element == null) { return null; }

            ECInstanceList SeparatedInstances = new ECInstanceList();
            // SearchAllIntrinsic returns every intrinsic property instance on the element, copied
            // into a fresh list so the result is independent of the query enumerable.
            foreach (IDgnECInstance ecInstance in DgnECManager.Manager.GetElementProperties(element, ECQueryProcessFlags.SearchAllIntrinsic))
                    SeparatedInstances.Add(ecInstance);
            return SeparatedInstances;
            }
        /// <summary>'
        /// Gets the file that the item is in<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 08/2015 | 01.00.00 | Initial version<br />
        /// 06/2016 | 01.00.36 | Retrieving File properties from file where the item is contained.<br />
        /// </summary>
        /// <param name='this'></param>
        /// <returns></returns>
        /// <Group>Items</Group>
        public static ECInstanceList GetFile(ECInstanceList ecInstanceList)
            {
            if (!IsValid(ecInstanceList)) { return null; }

            DgnFile file = GetHostFile(ecInstanceList);

            if (file == null) { return null; }

            ECInstanceList SeparatedInstances = new ECInstanceList();
            foreach (IDgnECInstance ecInstance in DgnECManager.Manager.GetFileProperties(file, ECQueryProcessFlags.SearchAllIntrinsic))
                SeparatedInstances.Add(ecInstance);
            return SeparatedInstances;
            }
        /// <summary>
        /// Given an item identification, this method will return
        /// the DgnECInstance that represents that item.
        /// </summary>
        /// <param name="ecInstanceList"></param>
        /// <param name="instanceAccessor"></param>
        /// <returns></returns>
        public static ECInstanceList GetItem(ECInstanceList ecInstanceList, string instanceAccessor)
            {
            if (!IsValid(ecInstanceList)) { return null; }

            string schemaName;
            string typeName;

            // Look for optional "double dot" seperated identification for the actual schema name.
            // This is not typically used because the default active item library will be searched
            // in the case that no schemaname is provided;
            // Example with schemaname:  ElementTickMark:TPT_ELEM_TMARK_BEARING , 
            // ElementTickMark is the schemaname and TPT_ELEM_TMARK_BEARING is the item identifier
            // usually 'TPT_' plus less some minor alterations like periods.

            List<string> lstFailure;
            string failuerString;
            char[] delimiters = new char[] { ',' };
            // instanceAccessor is dereferenced without a null check, so a null accessor throws
            // NullReferenceException here, not the ArgumentError below.
            lstFailure = new List<string>(instanceAccessor.Trim().Split(delimiters));

            // Split always yields at least one entry, so the count is never zero; only three or
            // more commas-separated parts reach this throw, and an empty accessor passes as a
            // single empty type name.
            if (lstFailure.Count == 0 || lstFailure.Count > 2)
                {
                throw new ECObjects.ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "instanceAccessor");
                }
            typeName = lstFailure[0].Trim();
            failuerString = "";

            // The accessor holds at most two comma-separated parts: the item identity, then an
            // optional failure text. For "ElementTickMark:TPT_BEARING, Status:Missing", typeName
            // starts as "ElementTickMark:TPT_BEARING" and failuerString is "Status:Missing".
            if (lstFailure.Count == 2)
                {
                failuerString = lstFailure[1].Trim();
                }
            schemaName = null;

            // The colon test runs on the untrimmed first part, but the split runs on the trimmed
            // typeName. For "Lib:Type", schemaName becomes "Lib" and typeName becomes "Type",
            // taking everything after the first colon.
            if (lstFailure[0].Contains(":"))
                {
                // If instanceAccessor has the double dot schemaname plus, ensure there is a property to mark (handle) as failure.
                // This is used by tick mark and cell library items that will not return a valid item possibly.  They will then
                // set a property containing the failure text.
                schemaName = typeName.Substring(0, typeName.IndexOf(":", System.StringComparison.Ordinal));
                typeName = typeName.Substring(typeName.IndexOf(":", System.StringComparison.Ordinal) + 1,
                                              typeName.Length - 1 - typeName.IndexOf(":", System.StringComparison.Ordinal));
                }
            else
                {
                // The typeName is not fully qualified.
                foreach (var ecInstance in ecInstanceList)
                    {
                    schemaName = ecInstance.ClassDefinition.Schema.Name;
                    }
                }

            DgnFile dgnFile = GetHostFile(ecInstanceList);
            ItemTypeLibrary itemTypeSchema;

            // If the schemaName is an itemType schema we can find it without the version, otherwise we must use the
            // game of hide and seek to obtain it first.
            if (ItemTypeLibrary.IsItemTypeSchema(schemaName))
                itemTypeSchema = ItemTypeLibrary.FindBySchemaName(schemaName, dgnFile);
            else
                itemTypeSchema = ItemTypeLibrary.FindByName(schemaName, dgnFile);


            // If we did not find the itemTypeLibrary by name or schemaname, the schema may be a plain (i.e not item type schema) schema
            // such as TickMarks, or Cells.
            if (null == itemTypeSchema)
                {
                var schema = FindSchema(schemaName, dgnFile);
                if (schema == null)
                    return FailuerInstances(failuerString);
                return FindItemFromSchema(ecInstanceList, schema, typeName, failuerString);
                }

            return FindItemFromItemTypeLib(ecInstanceList, itemTypeSchema, typeName, failuerString);

            }

        /// <summary>
        /// Given a related item definition, fetch for each ecInstanceList member its related element (given the schema, class and type (Forward or Backward))
        /// </summary>
        /// <param name="ecInstanceList">A list of ECInstance to search for a relationship to a specific relationshipClass</param>
        /// <param name="instanceAccessor">An expression which may be just the identity of the relationship class or a comma separated identity plus a type of ("Forward" or "Backward")
        /// that determines whether the relationship is forward or reverse. "Forward" is the default relationship direction. Example: "Schema.ClassName, Forward", 
        /// </param>
        /// <returns>An ecInstanceList containing the related object and it's properties, (assuming there is a related instance)  or Null if there are no related instances found</returns>
        public static ECInstanceList GetRelatedItem(ECInstanceList ecInstanceList, string instanceAccessor)
            {
            return ECObjects.Expressions.ECObjectsSymbolProvider.ECSymbolsHelper.GetRelatedInstance(ecInstanceList, instanceAccessor);
            }

        #region Utilites
        private static bool IsValid(ECInstanceList ecInstanceList)
            {
            // A null list is a caller error and throws. An empty list only yields false, so the
            // public functions return null.
            if (ecInstanceList == null) 
                    throw new ECObjects.ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");

            return ecInstanceList.Count > 0;
            }

        /// <summary>
        /// Returns the element of the first instance that is bound to one; instances not of
        /// IDgnECInstance type are skipped.
        /// </summary>
        private static Element GetHostElement(ECInstanceList ecInstanceList)
            {
            Element element = null;
            foreach (var aInstance in ecInstanceList)
                {
                var dimensionInstance = aInstance as IDgnECInstance;
                if (dimensionInstance != null && dimensionInstance.Element != null)
                    {
                    element = dimensionInstance.Element;
                    break;
                    }
                }

            return element;
            } // GetElement
        
        /// <summary>
        /// The model is preferred over the element's model per instance, and the first instance
        /// supplying either one wins.
        /// </summary>
        private static DgnModel GetHostModel(ECInstanceList ecInstanceList)
            {
            DgnModel model = null;
            foreach (var aInstance in ecInstanceList)
                {
                var dimensionInstance = aInstance as IDgnECInstance;
                if (dimensionInstance != null)
                    {
                    if (dimensionInstance.Model != null)
                        {
                        model = dimensionInstance.Model;
                        break;
                        }
                    else if (dimensionInstance.Element != null)
                        {
                        model = dimensionInstance.Element.DgnModel;
                        break;
                        }
                    }
                }

            return model;
            }

        /// <summary>
        /// Each instance resolves its file from its own file, then its model, then its element, in
        /// that order. The first instance that resolves a file stops the search.
        /// </summary>
        private static DgnFile GetHostFile(ECInstanceList ecInstanceList)
            {
            DgnFile file = null;
            foreach (var aInstance in ecInstanceList)
                {
                var dimensionInstance = aInstance as IDgnECInstance;
                if (dimensionInstance != null)
                    {
                    if (dimensionInstance.File != null)
                        {
                        file = dimensionInstance.File;
                        break;
                        }
                    else if (dimensionInstance.Model != null)
                        {
                        file = dimensionInstance.Model.GetDgnFile();
                        break;
                        }
                    else if (dimensionInstance.Element != null)
                        {
                        file = dimensionInstance.Element.DgnModel.GetDgnFile();
                        break;
                        }
                    }
                }

            return file;
            } // GetFile

        private static ECInstanceList FailuerInstances(string failAccessor)
            {
            // Returns null, not an empty list, when there is no failure text or it lacks a
            // "name:value" form; a leading colon also counts as no name because the index must be
            // above zero.
            if (string.IsNullOrWhiteSpace(failAccessor))
                return null;

            // Ensure item name is in schemaname:propertyname format
            if (failAccessor.IndexOf(":", System.StringComparison.Ordinal) > 0)
                {
                IECClass class1;
                IECInstance instance;
                IECSchema schema;
                string propName;
                string propValue;
                ECInstanceList ecInstances = new ECInstanceList();
                // Done in an attempt to mitigate thread safety issues with adding a new schema.
                schema = new ECSchema("PseudoSchema", 1, 0, "psuedo");
                class1 = new ECClass("pseudo");
                schema.AddClass(class1);
                // Obtain the pseudo schema prpoerty name and value for failure handling in DgnECEditor
                propName = failAccessor.Substring(0, failAccessor.IndexOf(":", System.StringComparison.Ordinal));
                propValue = failAccessor.Substring(failAccessor.IndexOf(":", System.StringComparison.Ordinal) + 1,
                                              failAccessor.Length - 1 - failAccessor.IndexOf(":", System.StringComparison.Ordinal)).Trim();

                class1.Add(new ECProperty(propName, ECObjects.ECObjects.StringType));
                instance = class1.CreateInstance();
                instance[propName].StringValue = propValue;
                ecInstances.Add(instance);

                return ecInstances;
                }
            else
                {
                return null;
                }
            }

        /// <summary>
        /// Helper to extract schemaName from the specified ElementTickMark, ElementCell, TaggedText class
        /// and get the itemTypeSchema from the file.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="dgnFile"></param>
        /// <returns></returns>
        private static ItemTypeLibrary GetItemTypeSchema(string schemaName, DgnFile dgnFile)
            {
            if (ItemTypeLibrary.IsItemTypeSchema(schemaName))
                return ItemTypeLibrary.FindBySchemaName(schemaName, dgnFile);
            else
                return ItemTypeLibrary.FindByName(schemaName, dgnFile);
            }

        /// <summary>
        /// Helper method to find an IECSchema specified in schemaName attribute.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="context"></param>
        private static IECSchema FindSchema(string schemaName, object context)
            {
            // Defaults of 1.0 apply when the name carries no version. For "Cells.02.05" the split
            // gives three parts, so the lookup uses "Cells" with major 2 and minor 5. A name with
            // one or three-plus dots keeps its full text and the defaults.
            int readMajorVersion = 1;
            int readMinorVersion = 0;
            if (schemaName.IndexOf(".", System.StringComparison.Ordinal) > 0)
                {
                // Strip out schema version numbers
                var schemaNameArray = new List<string>(schemaName.Trim().Split(new char[] { '.' }));
                if (schemaNameArray.Count == 3)
                    {
                    // A part that fails to parse leaves the out variable at 0, not at the default,
                    // because TryParse always assigns its out argument.
                    Int32.TryParse(schemaNameArray[1], out readMajorVersion);
                    Int32.TryParse(schemaNameArray[2], out readMinorVersion);
                    schemaName = schemaNameArray[0];
                    }
                }
            // LatestReadCompatible lets a newer read-compatible schema satisfy the requested major
            // and minor versions.
            return DgnECManager.Manager.LocateSchema(schemaName, readMajorVersion, readMinorVersion, ECObjects.Schema.SchemaMatchType.LatestReadCompatible, null, context);
            }

        /// <summary>
        /// Helper to verify if the specifed class name,
        /// exists in the specifed library or schema respectievly.
        /// </summary>
        /// <param name="lib"></param>
        /// <param name="schema"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private static bool ValidItemClass(ItemTypeLibrary lib, IECSchema schema, string className)
            {
            if (null != lib)
                {
                if (null != lib.GetItemTypeByName(className))
                    {
                    return true;
                    }
                }
            if (null != schema)
                {
                if (null != schema.GetClass(className))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Helper method to find an instance of an item type schema by name
        /// </summary>
        /// <param name="instanceList"></param>
        /// <param name="lib"></param>
        /// <param name="className"></param>
        /// <param name="failuerString"></param>
        /// <returns></returns>
        private static ECInstanceList FindItemFromItemTypeLib(ECInstanceList instanceList,
                                                              ItemTypeLibrary lib, string className, string failuerString)
            {
            if (null != lib)
                {
                // Verify that the ItemType class exists in the library.
                if (null == lib.GetItemTypeByName(className) && null == lib.GetItemTypeByInternalName(className))
                    {
                    return FailuerInstances(failuerString);
                    }

                Element elm = GetHostElement(instanceList);
                DgnModel model = GetHostModel(instanceList);
                DgnFile dgnFile = GetHostFile(instanceList);
                CustomItemHost itemHost;
                // The host is chosen in priority order: a valid element, then a valid model, then
                // the file. This order decides which attached item is found when an instance
                // carries more than one of these.
                if (elm != null && elm.IsValid)
                    {
                    itemHost = new CustomItemHost(elm, false); 
                    }
                else if (model != null && model.IsValid())
                    {
                    itemHost = new CustomItemHost(model); 
                    }
                else
                    {
                    itemHost = new CustomItemHost(dgnFile); 
                    }

                // The item is looked up by the library's name, not its schema name, so lib.Name
                // must match what was used when the item was attached.
                var itemInstance = itemHost.GetCustomItem(lib.Name, className);

                if (itemInstance != null)
                    {
                    ECInstanceList resultsInstance = new ECInstanceList();
                    resultsInstance.Add(itemInstance);

                    return resultsInstance;
                    }
                }

            return FailuerInstances(failuerString);
            }

        /// <summary>
        /// Helper to find an instance of a non item type schema by name.
        /// </summary>
        /// <param name="instanceList"></param>
        /// <param name="schema"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private static ECInstanceList FindItemFromSchema(ECInstanceList instanceList, IECSchema schema, string className, string failuerString)
            {
            // Verify that the class exists in the library.
            if (null != schema && null == schema.GetClass(className))
                {
                return FailuerInstances(failuerString);
                }

            // elm may be null when no instance in the list is bound to an element; it is passed on
            // unchecked.
            Element elm = GetHostElement(instanceList);

            var manager = DgnECManager.Manager;
            IDgnECInstance typeInst = DgnECManager.FindECInstanceOnElement(elm, schema.GetClass(className));
            if (typeInst != null)
                {
                ECInstanceList resultsInstance = new ECInstanceList();
                resultsInstance.Add(typeInst);

                return resultsInstance;
                }

            return FailuerInstances(failuerString);
            }

        /// <summary>
        /// Helper method to get an ECPropertyValue from the ECInstanceList member items.
        /// This method has Item specific functionality to ensure that a Group property value of 
        /// a non-native instance does not get assigned to an element tag.
        /// </summary>
        /// <param name="instanceList"></param>
        /// <param name="propertyAccessor"></param>
        /// <param name="failString"></param>
        private static ECObjects.Instance.IECPropertyValue FindPropertyValue(ECInstanceList instanceList,
                                                                     string propertyAccessor, ref string failString)
            {
            ECObjects.Instance.IECPropertyValue propertyValue = null;

            // Look for optional "double dot" seperated identification for the actual schema name.
            string propAccessor = propertyAccessor;
            // For "Prop:true", the property name is "Prop" and failString becomes "true". A
            // trailing colon with nothing after it sets failString to null, meaning any value
            // matches.
            if (propertyAccessor.IndexOf(":", System.StringComparison.Ordinal) > 0)
                {
                //ElementTickMar:TPT_ELEM_TMARK_BEARING, PropName
                propAccessor = propertyAccessor.Substring(0, propertyAccessor.IndexOf(":", System.StringComparison.Ordinal));
                failString = propertyAccessor.Substring(propertyAccessor.IndexOf(":", System.StringComparison.Ordinal) + 1,
                                              propertyAccessor.Length - 1 - propertyAccessor.IndexOf(":", System.StringComparison.Ordinal)).Trim();
                // failString may be true or false.  If failString is empty, then we are looking for any value.
                if (failString == "")
                    failString = null;
                }

            foreach (IECInstance instance in instanceList)
                {
                //Look for ecinstance property with a name that matches the substring of propertyAccessor that preceedes a possible period seperator.
                propertyValue = instance.FindPropertyValue(propAccessor, false, false, false);
                
                //If we found an item with a non null value adnot one with a native ECRUle or is a redirect property  
                if (propertyValue != null && !propertyValue.IsNull)
                    {
                    if (instance.ClassDefinition != null &&
                        ItemTypeLibrary.IsItemTypeSchema(instance.ClassDefinition.Schema.Name))
                        {
                        // There may be a native ECRule here that explains why this is
                        // here
                        propertyValue = null;
                        }
                    break;
                    }
                }

            return propertyValue;
            }

        #endregion
        }

    #endregion
    }
