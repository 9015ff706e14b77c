using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.Reflection;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// An IECSymbolProvider that supplies symbols for the "this" set.
    /// </summary>
    public class ECThisSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// symbol for the entire list of ECInstances in this symbol set.
        /// </summary>
        public const string      ThisExpression = "this";

        /// <summary>
        /// the name of the symbol set defined by this ECSymbolProvider.
        /// </summary>
        public const string     SymbolSet = "this";

        private GetThisInstanceContext m_instanceContextDelegate;

        /// <summary>
        /// Construct a symbol provider.
        /// </summary>
        /// <param name="instanceContextDelegate">Delegate function that will return an ECInstance list.</param>
        public          ECThisSymbolProvider (GetThisInstanceContext instanceContextDelegate)
            {
            m_instanceContextDelegate   = instanceContextDelegate;
            }

        /// <summary>
        /// Construct a symbol provider.
        /// </summary>
        public ECThisSymbolProvider ()
            {
            }
        #region IECSymbolProvider Members

        /// <summary>
        /// Publishes symbols , given the specified provided information. Performs the following:
        /// <list type="number">
        /// <item>If a callback delegate function had been supplied in the constructor, the delegate is called to obtain the IECInstanceList. If the delegate returns an IECInstanceList, it is added
        /// to ec protoSymbol provider and slot.</item>
        /// <item>Otherwise, if the ec protoSymbol provider and slot did not contain an instance list, the context object is checked. If the context object does contain an instance list it
        ///   is added to ec protoSymbol provider and slot.</item>
        /// <item>Otherwise, if the context object implements IECInstance, a new instance list is created with just that instance and stored in ec protoSymbol provider and slot.</item>
        /// </list>
        /// </summary>
        /// <param name="context">ECObjects callers repsonsibilty to pass in any existing ECContext or null. </param>
        /// <param name="contextObject">Optional object from which symbols may be derived. </param>
        /// <param name="requiredSymbolSets">The symbols set names which are required by the expression to be parsed.</param>
        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null requiredSymbolSets means the expression's needs are unknown, so "this" is
            // published anyway.
            if (null == requiredSymbolSets || (requiredSymbolSets != null && requiredSymbolSets.Contains (SymbolSet)))
                {
                ECInstanceList   list = null;
                IECInstance      instance = null;

                if (null == context)
                    context = new ECContext ();

                // The sources are tried in a fixed priority order: delegate, existing context
                // list, context object as a list, then context object as a single instance. The
                // first non-null source wins, and only one symbol is added. If none applies,
                // nothing is published.
                if (null != m_instanceContextDelegate)
                    {
                    // The delegate runs on every publish, so it can return a different list each
                    // time.
                    list = m_instanceContextDelegate ();
                    if (null != list)
                        {
                        context.AddSymbol (new InstanceListSymbol (SymbolSet, list));
                        return;
                        }
                    }

                if (null != context.InstanceList)
                    {
                    context.AddSymbol (new InstanceListSymbol (SymbolSet, context.InstanceList));
                    return;
                    }

                if (null != (list = (contextObject as ECInstanceList)))
                    {
                    context.AddSymbol (new InstanceListSymbol (SymbolSet, list));
                    return;
                    }
                
                if (null != (instance = (contextObject as IECInstance)))
                    {
                    // A lone instance is wrapped in a one-element list so that "this" is always
                    // published as a list.
                    list = new ECInstanceList (1);
                    list.Add (instance);

                    context.AddSymbol (new InstanceListSymbol (SymbolSet, list));
                    return;
                    }
                }
            }

        /// <summary>
        /// Not used in teh ECThisSymbolProvider.
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets)
            {
            }

        /// <summary>
        /// Accessor for the name of the ECSymbolProvider.
        /// </summary>
        /// <value>Name of the class.</value>
        public string Name
            {
            get {return "ECThisSymbolProvider";}
            }

        /// <summary>
        /// Document the symbols that this symbol provider will provide
        /// </summary>
        /// <param name="xwriter">XmlWriter stream to write to.</param>
        public void DocumentSymbols (XmlTextWriter xwriter)
            {
            Assembly codeAssembly = Assembly.GetExecutingAssembly ();

            xwriter.WriteStartElement ("SymbolProvider");
            xwriter.WriteAttributeString ("name", Path.GetFileName (codeAssembly.Location));

            // With a delegate, the list is fetched now and its properties are documented. An empty
            // or null list writes an empty SymbolProvider element. Without a delegate, only the
            // bare set name is written.
            if (null != m_instanceContextDelegate)
                {
                ECInstanceList list = m_instanceContextDelegate ();

                if (null != list && list.Count > 0)
                    {
                    DocumentECPropertyList (xwriter, SymbolSet, list);
                    }
                }
            else
                {
                xwriter.WriteStartElement ("Symbol");
                xwriter.WriteStartElement ("Set");
                xwriter.WriteValue (SymbolSet);
                xwriter.WriteEndElement ();
                xwriter.WriteEndElement ();
                }

            xwriter.WriteEndElement ();
            }

        /// <summary>
        /// obtains the xml documentation for all of the properties in an ECInstanceList.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="setName">The set name in which to register this.</param>
        /// <param name="instanceList">The instance list.</param>
        public static void DocumentECPropertyList (XmlTextWriter writer, string setName, ECInstanceList instanceList)
            {
            // Properties are documented once per instance. Instances that share properties will
            // emit duplicate Symbol entries.
            foreach (IECInstance instance in instanceList)
                {
                IECNamedValueContainer container = instance;
                GetPropertyListFromEnumerator (writer, setName, container.GetEnumerator (true));
                }    
            }

        private static void GetPropertyListFromEnumerator (XmlTextWriter writer, string setName, IEnumerator enumerator)
            {
            while (enumerator.MoveNext ())
                {
                IECPropertyValue obj = enumerator.Current as IECPropertyValue;

                if (null != obj)
                    {
                    // Only the first array element is inspected, as a representative of the whole
                    // array. If that element is null or the array is empty, the array is not
                    // documented at all.
                    if (obj.IsArray)
                        {
                        IECPropertyValue containedValue;
                        IEnumerator containedEnum = obj.ContainedValues.GetEnumerator (true);
                        // if the array has at least 1 element.
                        if (containedEnum.MoveNext ())
                            {				
                            containedValue = (IECPropertyValue)containedEnum.Current;
                            // if the array has at least 1 element is not null element.
                            if (!containedValue.IsNull)
                                {
                                if (containedValue.IsStruct || containedValue.IsArray)
                                    {
                                    GetPropertyListFromEnumerator (writer, setName, containedValue.ContainedValues.GetEnumerator (true));
                                    }
                                else
                                    {
                                    DocumentProperty (writer, setName, containedValue);
                                    }
                                }
                            }
                        }
                    else
                        {
                        if (obj.IsStruct)
                            {
                            // Struct members are flattened into the same set by recursion. Null
                            // primitive values are skipped.
                            GetPropertyListFromEnumerator (writer, setName, obj.ContainedValues.GetEnumerator (true));
                            }
                        else
                            {
                            if (!obj.IsNull)
                                {
                                DocumentProperty (writer, setName, obj);
                                }
                            }
                        }
                    }
                }
            }


        private static void DocumentProperty (XmlTextWriter writer, string setName, IECPropertyValue propertyValue)
            {
            IECProperty property = propertyValue.Property;

            Type    clrType;
            // The value type is assumed to be primitive here. Callers reach this method only for
            // non-struct, non-array values.
            IECPrimitiveType       primProperty = propertyValue.Type as IECPrimitiveType;

            clrType = primProperty.NativeCLRType;
            writer.WriteStartElement ("Symbol");
            writer.WriteElementString ("Set", setName);
            writer.WriteElementString ("Name", propertyValue.AccessString);
            writer.WriteElementString ("Returns", clrType.ToString ());
            // When the description is null or empty, the display label is written in its place.
            if (property.Description != null && property.Description.Length > 0)
                writer.WriteElementString ("Description", property.Description);
            else
                writer.WriteElementString ("Description", property.DisplayLabel);
            writer.WriteEndElement ();
            
            }

        #endregion
        }
    }
