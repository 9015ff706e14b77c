using System;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;

using Bentley.Units;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Xml;
using Bentley.ECObjects.Lightweight;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// A built-in symbol provider that creates an instance of the symbols based on the current object being evaluated by the caller.
    /// </summary>    
    public class ECThisSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// The expression used to retrieve a reference to the object being evaluated.
        /// </summary>
        public const string ThisExpression = "this";

        /// <summary>
        /// The name of the symbol set provided by this provider.
        /// </summary>
        public const string SymbolSet = "this";
        /// <summary>
        /// Optional: when null, PublishSymbols falls back to the context's instance list or the
        /// context object, and DocumentSymbols writes only a bare "this" symbol.
        /// </summary>
        private GetThisInstanceContext      m_instanceContextDelegate;

        /// <summary>
        /// Constructs a parent instance symbol provider using the specified delegate as a handler pointing to the context.
        /// </summary>
        /// <param name="instanceContextDelegate">Delegate to handle retrieving the context object from the evaluation engine.</param>
        public ECThisSymbolProvider(GetThisInstanceContext instanceContextDelegate)
            {
            this.m_instanceContextDelegate = instanceContextDelegate;
            }

        /// <summary>
        /// Constructs a parent instance symbol provider without a context delegate.
        /// </summary>
        public ECThisSymbolProvider()
            {
            }

        #region IECSymbolProvider Members

        /// <summary>
        /// Publish symbols using the caller specified context and evaluation type.
        /// </summary>        
        /// <param name="context">The expression context.</param>
        /// <param name="contextObject">An optional IECInstance or ECInstanceList that will be this object.</param>
        /// <param name="requiredSymbolSets">Collection of SymbolSets that are required, or <b>null</b> if none.</param>
        public void PublishSymbols(ref ECContext context, Object contextObject, StringCollection requiredSymbolSets)
            {
            // A null set of required symbol sets means every set is wanted, so "this" is published
            // whenever the caller has no requirement.
            if (null == requiredSymbolSets || requiredSymbolSets.Contains(SymbolSet))
                {           
                ECInstanceList instanceList = null;

                if (null != m_instanceContextDelegate)
                    {
                    // The delegate is asked on each publish, so "this" follows whatever the
                    // evaluation engine is on at that moment.
                    instanceList = m_instanceContextDelegate();

                    if (null != instanceList)
                        {
                        // A non-null list from the delegate takes precedence over everything the
                        // caller passed; the return keeps a second "this" symbol from being added.
                        context.AddSymbol(new InstanceListSymbol(SymbolSet, instanceList));
                        return;
                        }
                    }
                    
                // Order of precedence after the delegate: the context's own instance list, then a
                // context object that is itself a list, then a single instance.
                if (context.InstanceList != null)
                    {
                    context.AddSymbol(new InstanceListSymbol (SymbolSet, context.InstanceList));
                    return;
                    }
                else if ((contextObject as ECInstanceList) != null)
                    {
                    context.AddSymbol (new InstanceListSymbol (SymbolSet, (ECInstanceList)contextObject));
                    return;
                    }
                else if ((contextObject as IECInstance) != null)
                    {
                    // A lone instance is wrapped in a list of capacity one so that "this" is
                    // always an instance list symbol, whatever the caller supplied.
                    ECInstanceList newList = new ECInstanceList (1);
                    newList.Add ((IECInstance)contextObject);
                    // No symbol is added when the context object is null or of any other type, so
                    // expressions using "this" then have nothing to bind to.
                    context.AddSymbol (new InstanceListSymbol (SymbolSet, newList));                    
                    }
                }
            }

        /// <summary>
        /// Called to inform host symbol provider that it is done gathering symbols for a symbolset.
        /// </summary>
        /// <param name="requiredSymbolSets">Collection of SymbolSets that were required.</param>
        public void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            }

        /// <summary>
        /// Retrieves the name of the symbol provider.
        /// </summary>             
        public string Name
            {
            // Fixed, unlike ECObjectsSymbolProvider, whose name is given by the caller.
            get { return "ECThisSymbolProvider"; }
            }

        /// <summary>
        /// Documents the symbols that are available to the caller.
        /// </summary>
        /// <param name="xwriter">The XML writer to write to.</param>
        public void DocumentSymbols(XmlTextWriter xwriter)
            {
            // The provider is identified in the output by the file name of the assembly holding
            // this code, not by its Name property.
            Assembly ass = Assembly.GetExecutingAssembly();

            xwriter.WriteStartElement("SymbolProvider");
            xwriter.WriteAttributeString("name", System.IO.Path.GetFileName(ass.Location));

            // With a delegate, the symbols documented are the properties of the instances it
            // returns now; an empty or null list yields a SymbolProvider element with no symbols.
            if (null != this.m_instanceContextDelegate)
                {
                ECInstanceList instList = this.m_instanceContextDelegate();

                if ((null != instList) && (instList.Count > 0))
                    {
                    DocumentECPropertyList(xwriter, SymbolSet, instList);
                    }
                }
            else
                {
                // Without a delegate there are no instances to inspect, so only the set name
                // "this" is written.
                xwriter.WriteStartElement("Symbol");
                xwriter.WriteStartElement("Set");
                xwriter.WriteValue("this");
                xwriter.WriteEndElement(); // Set
                xwriter.WriteEndElement(); // Symbol                                        
                }
            // Closes SymbolProvider on every path, so the writer stays balanced even when no
            // symbols were written.
            xwriter.WriteEndElement(); // SymbolProvider element
            }

        #endregion


        /// <summary>
        /// Describes the ECInstance in the ECInstanceList and all its properties as ECPropertyValues in the provided symbolset.        
        /// </summary>
        /// <param name="writer">The xml writer.</param>
        /// <param name="setName">The symbol set name.</param>
        /// <param name="instanceList">The instances whose properties are documented.</param>
        public static void DocumentECPropertyList (XmlTextWriter writer, string setName, ECInstanceList instanceList)
            {
            // Each instance's properties are listed in turn, so two instances of the same class
            // produce duplicate Symbol entries.
            foreach (IECInstance entry in instanceList)
                {
                // The true argument is passed on every enumerator request in this file; nested
                // values are then walked by explicit recursion below.
                GetPropertyListFromEnumerator (writer, setName, ((IECValueContainer)entry).GetEnumerator (true));
                }
            }

        /// <summary>
        /// Writes one Symbol per non-null primitive value, descending into structs and into the
        /// first member of arrays.
        /// </summary>
        private static void GetPropertyListFromEnumerator(XmlTextWriter writer, string setName, System.Collections.IEnumerator enumerator)
            {
            while (enumerator.MoveNext())
                {
                IECPropertyValue vp = enumerator.Current as IECPropertyValue;
                if(null != vp)
                    { 
                    // For arrays, only the first member is documented.
                    if (vp.IsArray)
                        {
                        // Only the first member is read, so an array documents as if it held a
                        // single element; an empty array or a null first member writes nothing.
                        System.Collections.IEnumerator childEnumerator = vp.ContainedValues.GetEnumerator(true);

                        if (childEnumerator.MoveNext())
                            {
                            IECPropertyValue childValue = (IECPropertyValue) childEnumerator.Current;
                            if (!childValue.IsNull)
                                {
                                if (childValue.IsStruct || childValue.IsArray)
                                    {
                                    // A struct or array as first member is walked recursively with
                                    // the same set name.
                                    GetPropertyListFromEnumerator(writer, setName, childValue.ContainedValues.GetEnumerator (true));
                                    }
                                else
                                    {
                                    DocumentProperty (writer, setName, childValue);                                    
                                    }
                                }
                            }
                        }
                    else if(vp.IsStruct)
                        {
                        GetPropertyListFromEnumerator(writer, setName, vp.ContainedValues.GetEnumerator(true));
                        }
                    else if(!vp.IsNull)
                        { 
                        // Null primitive values are skipped, so a property that has no value in
                        // the sampled instance does not appear in the documentation.
                        DocumentProperty (writer, setName, vp);
                        }
                    }
                }
            }

        /// <summary>
        /// Reached only for non-struct, non-array values, so the value type is expected to be
        /// primitive.
        /// </summary>
        private static void DocumentProperty(XmlTextWriter writer, string setName, IECPropertyValue propertyValue)
            {
            IECProperty prop = propertyValue.Property;
            // The as-cast yields null for a non-primitive type, and the next line would then throw
            // a NullReferenceException.
            IECPrimitiveType primType = propertyValue.Type as IECPrimitiveType;
            Type type = primType.NativeCLRType;

            writer.WriteStartElement("Symbol");
            writer.WriteElementString("Set", setName);
            // The access string, not the bare property name, is used so that members reached
            // through structs keep their full path.
            writer.WriteElementString("Name", propertyValue.AccessString);
            writer.WriteElementString("Returns", type.ToString());
            // Falls back to the display label when the description is null or empty.
            if (null != prop.Description && prop.Description.Length > 0)
                writer.WriteElementString("Description", prop.Description);
            else
                writer.WriteElementString("Description", prop.DisplayLabel);
            writer.WriteEndElement();
            }
        }

    /// <summary>
    /// A built-in symbol provider that provides ECObjects API to EC expressions.
    /// </summary>    
    public class ECObjectsSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// Name of the method that retrieves a related instance.
        /// </summary>
        public const string    GetRelatedInstanceMethodName = "GetRelatedInstance";
        /// <summary>
        /// Name of the method that retrieves the class of an instance.
        /// </summary>
        public const string    GetClassMethodName = "GetClass";
        /// <summary>
        /// Name of the method that retrieves the instance id.
        /// </summary>
        public const string    GetInstanceIdMethodName = "GetInstanceId";        
        /// <summary>
        /// Name of the method that retrieves the instance label.
        /// </summary>
        public const string    GetInstanceLabelMethodName = "GetInstanceLabel";
        /// <summary>
        /// Name of the method that tests whether an instance is of a given class.
        /// </summary>
        public const string    IsOfClassMethodName = "IsOfClass";

        /// <summary>
        /// Shared by every provider instance and every context; built once under s_methodSymbolLock
        /// in PublishECSymbols.
        /// </summary>
        private static InstanceListMethodSymbol s_getRelatedInstanceMethodSymbol;
        private static InstanceListMethodSymbol s_getInstanceIdMethodSymbol;        
        private static InstanceListMethodSymbol s_getClassMethodSymbol;
        private static InstanceListMethodSymbol s_getInstanceLabelMethodSymbol;
        private static object s_methodSymbolLock = new object();
        private static InstanceListMethodSymbol s_isOfClassMethodSymbol;
        /// <summary>
        /// Returned by Name; the parameterless constructor sets it to "ECObjectsSymbolProvider".
        /// </summary>
        private string m_providerName;
        
        /// <summary>
        /// ECSymbols helper class
        /// </summary>
        public static class ECSymbolsHelper
            {
            /// <summary>
            /// Returns the instance id of the first instance in the list that has a schema and an id.
            /// </summary>
            /// <param name="ecInstanceList">The instances.</param>
            /// <returns>The instance id, or <b>null</b> if none was found.</returns>
            public static string GetInstanceId(ECInstanceList ecInstanceList)
                {
                // A null list is an error, whereas an empty list below yields null; callers must
                // tell the two apart.
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    return null;
                    }

                foreach (IECInstance instance in ecInstanceList)
                    {
                    // Instances whose class has no schema are skipped.
                    if(instance.ClassDefinition.Schema != null )
                        {
                        // An instance with a null or empty id is passed over, so the first
                        // instance with a real id wins even if it is not first in the list.
                        if (!string.IsNullOrEmpty(instance.InstanceId))
                            {
                            return instance.InstanceId;
                            }
                        }
                    }
                
                // Also reached when every instance lacks a schema or an id.
                return null;
                }

            /// <summary>
            /// Returns the label of the first instance in the list that has a schema.
            /// </summary>
            /// <param name="ecInstanceList">The instances.</param>
            /// <returns>The instance label, or <b>null</b> if none was found.</returns>
            public static string GetInstanceLabel(ECInstanceList ecInstanceList)
                {
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    return null;
                    }

                foreach (IECInstance instance in ecInstanceList)
                    {
                    if (instance.ClassDefinition.Schema != null )
                        {
                            // Only the first instance with a schema is used; the label's content
                            // is left to InstanceLabel.Get.
                            return InstanceLabel.Get(instance);
                        }
                    }
                
                return null;                
                }

            // In our lightweight instance, stucts are represented by ECInstanceLists.
            private static Lightweight.LightweightClass m_ecClassLightweightRepresentation;
            /// <summary>
            /// Returns a lightweight representation of the class of each instance in the list.
            /// </summary>
            /// <param name="ecInstanceList">The instances.</param>
            /// <returns>The class representations, or <b>null</b> if the list is empty.</returns>
            public static ECInstanceList GetClass(ECInstanceList ecInstanceList)
                {
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    return null;
                    }

                if (m_ecClassLightweightRepresentation == null)
                    {
                    m_ecClassLightweightRepresentation = GetLightweightRepresentation();                            
                    }

                // One class representation per input instance, in input order, including instances
                // whose class has no schema.
                ECInstanceList rvec = new ECInstanceList();
                
                foreach (IECInstance instance in ecInstanceList)
                    {                    
                    // The class definition itself becomes the instance data, which
                    // GetStringDelegate and SetStringDelegate later cast back to IECClass.
                    IECInstance ecClassRepresentation =  m_ecClassLightweightRepresentation.CreateInstance(instance.ClassDefinition);
                    rvec.Add(ecClassRepresentation);
                    }

                return rvec;
                }

            /// <summary>
            /// Tests whether any instance in the list is of the given class.
            /// </summary>
            /// <param name="ecInstanceList">The instances.</param>
            /// <param name="className">The class name.</param>
            /// <param name="schemaName">The schema name.</param>
            /// <returns>True if an instance is of the given class.</returns>
            public static bool IsOfClass(ECInstanceList ecInstanceList, string className, string schemaName)
                {
                if (ecInstanceList == null)
                    {
                    // Unlike the other helpers, this method passes its errors through
                    // ThrowingPolicy.Apply.
                    throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList"));
                    }

                // An empty list returns false before className and schemaName are checked, so
                // nulls there go unreported in that case.
                if (ecInstanceList.Count == 0)
                    {
                    return false;
                    }
               
                if (className == null)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "className"));
                    }

                if (schemaName == null)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "schemaName")); 
                    }

                foreach (IECInstance instance in ecInstanceList)
                    {
                    // True if any instance matches, not only the first; instances without a schema
                    // never match.
                    if ((instance.ClassDefinition.Schema != null) && ECClassHelper.IsOfClass(instance.ClassDefinition, className, schemaName))
                        {
                        return true;
                        }
                    }

                return false;
                }
                
            // e.g. GetRelatedInstance ("ViewAttachment:RefersToView:2")
            // e.g. GetRelatedInstance ("View:1") and now  GetRelatedInstance ("View:*,Source.Left:300")
            // If 'Source' or 'Target' exist on the relationship class, it trumps relationship navigational properties.
            // Relationship navigational properties are for expression use, '#' prefix indicates the property is a related instance in an instance query.
            /// <summary>
            /// Retrieves the instance related to the first instance in the list through the given accessor.
            /// </summary>
            /// <param name="ecInstanceList">The instances.</param>
            /// <param name="instanceAccessor">The related instance accessor.</param>
            /// <returns>The related instance in a list, or <b>null</b> if none was found.</returns>
            public static ECInstanceList GetRelatedInstance(ECInstanceList ecInstanceList, string instanceAccessor)
                {
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    return null;
                    }

                // Checked only after the list is known to be non-empty, so an empty list returns
                // null even with an empty accessor.
                if (string.IsNullOrEmpty(instanceAccessor))
                    {
                    throw new ECObjectsException.ArgumentError("EmptyStringParameter", "instanceAccessor");
                    }

                // The accessor is the part before the first comma.
                string accessor;
                // Text after the first comma is used only in the fallback at the end, when no
                // related instance is found.
                if (instanceAccessor.Contains(","))
                    {
                    // e.g. "Source.Left:300, Target.Header: Some header label string."
                    accessor = instanceAccessor.Substring (0, instanceAccessor.IndexOf(",", System.StringComparison.Ordinal));
                    }
                else
                    {
                    accessor = instanceAccessor;
                    }

                IECInstance ecInstance = null;
                // The source is the first instance with a schema and a non-empty id; any later
                // instances are ignored.
                foreach (IECInstance ltemp in ecInstanceList)
                    {
                    if (ltemp.ClassDefinition.Schema != null)
                        {
                        if (!string.IsNullOrEmpty(ltemp.InstanceId))
                            {
                            ecInstance = ltemp;
                            break;
                            }                        
                        }
                    }

                if (ecInstance == null)
                    {
                    return null;
                    }

                ECInstanceList ecList = new ECInstanceList ();
                System.Collections.IEnumerator inst = null;
                IECClass relatedClassDefinition = null;
                IECSchema ecSchema = ecInstance.ClassDefinition.Schema;

                // The lookup needs at least two colons, e.g. "ViewAttachment:RefersToView:2"
                // gives parts "ViewAttachment", "RefersToView" and "2"; with fewer parts only
                // the comma fallback below applies.
                string[] parts = accessor.Split (new char[] { ':' });
                string ecRelationshipClass = parts [0];
                string relatedInstanceDirection = parts.Length > 1 ? parts [1] : null;
                string accessorRelatedClass = parts.Length > 2 ? parts [2] : null;

                // Backwards compatibility for GetRelatedInstance on relationship classes.
                // The ECProperty name could be identical to the related accessor relationship string,
                //  which would be incorrect since they are two difference concepts.
                if (accessorRelatedClass != null && ecSchema [ecRelationshipClass] != null && ecSchema [accessorRelatedClass] != null)
                    {
                    RelatedClassSpecifier relatedPair = new RelatedClassSpecifier(ecSchema, null, accessor);
                    inst = ecInstance.GetRelationshipInstances().GetRelatedInstances (relatedPair.RelationshipClass, relatedPair.RelatedDirection, relatedPair.RelatedClass).GetEnumerator ();
                    relatedClassDefinition = relatedPair.RelatedClass;
                    // Only the first related instance is returned; when none exists, control falls
                    // through to the comma fallback rather than to the navigation-property search.
                    if (inst.MoveNext ())
                        {
                        ecList.Add((IECInstance)inst.Current);
                        return ecList;
                        }
                    }
                else if (accessorRelatedClass != null)
                    {
                    // Navigation properties handled here, '#' prefix indicates the property is a related instance in an instance query.
                    IECRelationshipInstanceCollection  inRelCollection = ecInstance.GetRelationshipInstances ();
                    foreach (IECRelationshipInstance rel in inRelCollection)
                        {
                        // Relationships are matched by class name only, not by schema.
                        if (rel.ClassDefinition.Name != ecRelationshipClass)
                            {
                            continue;
                            }
                        
                        relatedClassDefinition = GetRelatedClassDefinition(rel, relatedInstanceDirection, accessorRelatedClass);
                        // A relationship whose related class cannot be resolved is skipped, and the
                        // search moves on to the next one.
                        if (relatedClassDefinition == null)
                            {
                            continue;
                            }
                
                        // The accessor string direction tells us which direction we are navigating the relationship.                                                        
                        if (relatedInstanceDirection == "1")
                            {
                            // An exact class match always counts; a derived class counts only when
                            // the relationship's source constraint is polymorphic.
                            if (rel.Source.ClassDefinition == relatedClassDefinition ||
                                (((IECRelationshipClass)rel.ClassDefinition).Source.IsPolymorphic && rel.Source.ClassDefinition.Is(relatedClassDefinition)))
                                {
                                ecList.Add(rel.Source);
                                return ecList;
                                }
                            }

                        if (relatedInstanceDirection == "0")
                            {
                            if (rel.Target.ClassDefinition == relatedClassDefinition ||
                                (((IECRelationshipClass)rel.ClassDefinition).Target.IsPolymorphic && rel.Target.ClassDefinition.Is(relatedClassDefinition)))
                                {
                                ecList.Add(rel.Target);
                                return ecList;
                                }
                            }
                        }
                    }
                
                
                if (instanceAccessor.Contains(","))
                    {
                    string remainder = instanceAccessor.Substring (instanceAccessor.IndexOf(",", System.StringComparison.Ordinal) + 1, instanceAccessor.Length - instanceAccessor.IndexOf (",", System.StringComparison.Ordinal) - 1).Trim ();
                    // The remainder must contain a colon, otherwise IndexOf returns -1 and
                    // Substring throws.
                    string pairString = remainder.Substring (0, remainder.IndexOf (":", System.StringComparison.Ordinal));
                    // Only the first colon splits name from value, so the value may itself contain
                    // colons; it is trimmed of surrounding spaces.
                    string pairStringpairString = remainder.Substring (remainder.IndexOf (":", System.StringComparison.Ordinal) + 1, remainder.Length - remainder.IndexOf(":", System.StringComparison.Ordinal) - 1).Trim ();
                    ECSchema schemaRep = new ECSchema ("PseudoSchema", 1, 0, "psuedo");
                    ECClass classRep = new ECClass ("pseudo");
                    schemaRep.AddClass (classRep);
                    classRep.Add (new ECProperty (pairString, ECObjects.StringType));
                    IECInstance instRep = classRep.CreateInstance ();
                    instRep[pairString].StringValue = pairStringpairString;
                    ecList.Add (instRep);
                    return ecList;
                    }

                return null;                                                                    
                }

            /// <summary>
            /// Looks the class up in the schema of the relationship's source for "1" or its target
            /// for "0"; any other direction gives null.
            /// </summary>
            private static IECClass GetRelatedClassDefinition (IECRelationshipInstance relInstance, string direction, string accessorRelatedClass)
                {
                try
                    {
                    IECClass relatedClassDefinition = null;
                    if (direction == "1")
                        {
                       relatedClassDefinition = relInstance.Source.ClassDefinition.Schema.GetClass(accessorRelatedClass, SchemaReferenceSearchType.BaseClasses);
                        }
                    else if (direction == "0")
                        {
                        relatedClassDefinition = relInstance.Target.ClassDefinition.Schema.GetClass(accessorRelatedClass, SchemaReferenceSearchType.BaseClasses);                            
                        }
                    return relatedClassDefinition;
                    }
                catch
                    {
                    return null;
                    }
                }
            
            /// <summary>
            /// Exposes an ECClass as an instance with two string properties, Name and DisplayLabel.
            /// </summary>
            private static Lightweight.LightweightClass GetLightweightRepresentation()
                {
                Lightweight.LightweightClass lwType =  new Lightweight.LightweightClass ("ECClass");
                
                Lightweight.LightweightType strType = new LightweightStringType(
                                                        new LightweightStringType.ValueDelegate (GetStringDelegate),
                                                        new LightweightStringType.SetDelegate (SetStringDelegate));

                // The selector value is the property data handed back to the string delegates to
                // choose which class member to read or write.
                Lightweight.LightweightProperty prop = new LightweightProperty ("Name", strType, ECClassPropertySelector.Name);

                // Name is read-only; DisplayLabel stays writable and SetStringDelegate writes it
                // through to the class definition.
                prop.IsReadOnly = true;
                lwType.Add (prop);
                lwType.Add (new LightweightProperty ("DisplayLabel", strType, ECClassPropertySelector.DisplayLabel));
                return lwType;
                }
                                
            private enum ECClassPropertySelector
                {
                // Base Type properties
                Name = 100,
                /// <summary>
                /// These values are only distinguishing keys for the delegates; nothing in this
                /// file reads them as numbers.
                /// </summary>
                DisplayLabel = 101
                };

            /// <summary>
            /// Any property data that is not an enum, or an unknown selector, reads as an empty
            /// string.
            /// </summary>
            private static string GetStringDelegate (object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn)
                {
                if (propertyDataIn.GetType().IsEnum)
                    {
                    ECClassPropertySelector selector = (ECClassPropertySelector)propertyDataIn;

                    IECClass ecClass = (IECClass)instanceDataIn;
                    switch (selector)
                        {             
                        case ECClassPropertySelector.Name:
                            return ecClass.Name;
                        
                        case ECClassPropertySelector.DisplayLabel:
                            return ecClass.DisplayLabel;
                        }
                    }
                return "";
                }

            /// <summary>
            /// Only DisplayLabel is handled; writes to any other selector are ignored without
            /// error.
            /// </summary>
            private static void SetStringDelegate (object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn, string valueIn)
                {
                if (propertyDataIn.GetType().IsEnum)
                    {
                    ECClassPropertySelector selector = (ECClassPropertySelector)propertyDataIn;

                    IECClass ecClass = (IECClass)instanceDataIn;
                    switch (selector)
                        {
                        case ECClassPropertySelector.DisplayLabel:
                            // Writes to the class definition itself, so the change shows wherever
                            // that class is used, not only on this instance.
                            ecClass.DisplayLabel = valueIn;
                            break;
                        }
                    }
                }
            }

        /// <summary>
        /// The name of the symbol set provided by this provider.
        /// </summary>
        public const string SymbolSet = "ECObjects";

        /// <summary>
        /// Constructs a simple built-in symbol provider.
        /// </summary>
        /// <param name="providerName">A name for this instance of the symbol provider</param>
        public ECObjectsSymbolProvider(string providerName)
            {
            this.m_providerName = providerName;
            }

        /// <summary>
        /// Constructs a simple built-in symbol provider.        
        /// </summary>
        public ECObjectsSymbolProvider()
            {
            this.m_providerName = "ECObjectsSymbolProvider";
            }

        #region IECSymbolProvider Members

        /// <summary>
        /// Publish symbols using the caller specified context and evaluation type.
        /// </summary> 
        /// <remarks>Content depends on EvaluationType, EvaluationMode, and other factors known only to the calling code.</remarks>       
        /// <param name="context">The expression context.</param>
        /// <param name="contextObject">An optional context object.</param>
        /// <param name="requiredSymbolSets">Collection of SymbolSets that are required, or <b>null</b> if none.</param>
        public void PublishSymbols(ref ECContext context, Object contextObject, StringCollection requiredSymbolSets)
            {
            // As in ECThisSymbolProvider, a null set of required sets publishes everything.
            if (null == requiredSymbolSets || requiredSymbolSets.Contains(SymbolSet))
                {
                PublishECSymbols(ref context);
                }
            }

        /// <summary>
        /// Called to inform host symbol provider that it is done gathering symbols for a symbolset.
        /// </summary>
        /// <param name="requiredSymbolSets">Collection of SymbolSets that were required.</param>
        public void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            }

        /// <summary>
        /// Retrieves the name of the symbol provider.
        /// </summary>                                                        
        public string Name
            {
            get { return m_providerName; }
            }

        /// <summary>
        /// Documents the symbols that are available to the caller.
        /// </summary>
        /// <param name="xwriter">The XML writer to write to.</param>
        public void DocumentSymbols(System.Xml.XmlTextWriter xwriter)
            {
            Assembly ass = Assembly.GetExecutingAssembly();

            xwriter.WriteStartElement("SymbolProvider");
            xwriter.WriteAttributeString("name", System.IO.Path.GetFileName(ass.Location));
            
            // Documentation comes from an embedded resource of this assembly rather than from the
            // symbols actually published.
            ECSymbolProviderManager.AddSymbolDocumentationFromResource(xwriter, "ECSymbolsDoc.xml", "LocalizableStrings", ass);
            
            xwriter.WriteEndElement();
            }

        /// <summary>
        /// Adds the five method symbols, all bound to static methods of ECSymbolsHelper by name.
        /// </summary>
        private static void PublishECSymbols(ref ECContext context)
            {
            // Symbol used by all methods
            TypeIdentifier typeId = new TypeIdentifier(typeof(ECSymbolsHelper));
                                            
            // Unlocked fast path; once built, the symbols are only read.
            if (null == s_getRelatedInstanceMethodSymbol)
                {
                lock(s_methodSymbolLock)
                    {
                    // The symbols are shared, no thread issues, but make sure the symbols are initialized consistently
                    if (null == s_getInstanceLabelMethodSymbol )
                        {
                        s_getRelatedInstanceMethodSymbol = new InstanceListMethodSymbol (GetRelatedInstanceMethodName, typeId, GetRelatedInstanceMethodName );
                        s_getInstanceIdMethodSymbol = new InstanceListMethodSymbol (GetInstanceIdMethodName, typeId, GetInstanceIdMethodName);
                        s_getClassMethodSymbol = new InstanceListMethodSymbol (GetClassMethodName, typeId, GetClassMethodName);
                        s_getInstanceLabelMethodSymbol = new InstanceListMethodSymbol (GetInstanceLabelMethodName, typeId, GetInstanceLabelMethodName);
                        // Each symbol's name and target method name are the same constant, so
                        // renaming a helper method needs a matching constant change.
                        s_isOfClassMethodSymbol = new InstanceListMethodSymbol (IsOfClassMethodName, typeId, IsOfClassMethodName);
                        }
                    }
                }
            // The same shared symbol objects are added to every context.
            context.AddSymbol (s_getRelatedInstanceMethodSymbol);
            context.AddSymbol (s_getInstanceIdMethodSymbol);        
            context.AddSymbol (s_getClassMethodSymbol);
            context.AddSymbol (s_getInstanceLabelMethodSymbol);
            context.AddSymbol (s_isOfClassMethodSymbol);
            }
        #endregion
        }
    }
