using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Represents an EC symbol provider
    /// </summary>
    public class ECObjectsSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// These five names double as the helper method names, so each must match a public static
        /// method of ECSymbolsHelper exactly or the symbol binds to nothing.
        /// </summary>
        public const string GetRelatedInstanceMethodName = "GetRelatedInstance";
        public const string GetClassMethodName = "GetClass";
        public const string GetInstanceIdMethodName = "GetInstanceId";
        public const string GetInstanceLabelMethodName = "GetInstanceLabel";
        public const string IsOfClassMethodName = "IsOfClass";
        /// <summary>
        /// PublishSymbols compares this against the requested symbol sets, so renaming it changes
        /// which expressions see these methods.
        /// </summary>
        public const string SymbolSet = "ECObjects";
        private string m_providerName;
        /// <summary>
        /// Shared across every provider instance and built once; each context receives the same
        /// symbol objects.
        /// </summary>
        private static InstanceListMethodSymbol s_getRelatedInstanceMethodSymbol;
        private static InstanceListMethodSymbol s_getInstanceIdMethodSymbol;
        private static InstanceListMethodSymbol s_getClassMethodSymbol;
        private static InstanceListMethodSymbol s_getInstanceLabelMethodSymbol;
        private static InstanceListMethodSymbol s_isOfClassMethodSymbol;

        /// <summary>
        /// Constructs an ECSymbolProvider Object.
        /// </summary>
        /// <param name="providerName">The unique name for the symbol set. This name will be used by the <see cref="ECExpressions.FormatString"/> object to assemble related symbol providers</param>
        public ECObjectsSymbolProvider (string providerName)
            {
            m_providerName = providerName;
            }

        /// <summary>
        /// Constructs an ECSymbolProvider Object.
        /// </summary>
        public ECObjectsSymbolProvider ()
            {
            m_providerName = "ECObjectsSymbolProvider";
            }

        // Used to lock all the method symbols
        private static object s_methodSymbolLock = new object();

        /// <summary>
        /// Part of ECSymbol Provider implementation. You should never need to call this; it is called
        /// internally by ECExpression during Parse.
        /// </summary>
        /// <param name="context">The context to adorn with symbols</param>
        /// <param name="requiredSymbolSets">The symbol sets to provide, if not supplied; provide all sets</param>
        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // To provide help on dot we need to know the type, or at least publish the non-type specific
            // methods that would apply to all properties. At run time we need to know the actual type
            // of the property so that we can provide the appropriate helper methods.

            // Provide the ECSymbols symbol set onto the context if it been requested - this includes the GetRelatedInstance(5) method
            // otherwise the symbol set name will come through as an unrecognized machine type which will cause a compile error.
            if (((null == requiredSymbolSets) || requiredSymbolSets.Contains (SymbolSet)))
                {
                    PublishECSymbols (ref context);
                }
            }

        /// <summary>
        /// Writes the documentation of the symbols provided by this provider.
        /// </summary>
        /// <param name="xwriter">The writer receiving the documentation</param>
        public void DocumentSymbols (XmlTextWriter xwriter)
            {
            Assembly assembly = Assembly.GetExecutingAssembly ();
            xwriter.WriteStartElement ("SymbolProvider");
            xwriter.WriteAttributeString ("name", Path.GetFileName (assembly.Location));
            ECSymbolProviderManager.AddSymbolDocumentationFromResource (xwriter, "ECSymbolsDoc.xml", "Bentley.ECObjects.LocalizableStrings", assembly);
            xwriter.WriteEndElement ();
            }

        /// <summary>
        /// Publishes the five instance-list methods on the caller's context; runs on every publish,
        /// but the symbols themselves are created only once.
        /// </summary>
        private static void PublishECSymbols (ref ECContext context)
            {
            TypeIdentifier helperType = new TypeIdentifier (typeof (ECObjectsSymbolProvider.ECSymbolsHelper));

            // Lock while creating the method symbol
            if (s_isOfClassMethodSymbol == null)
                {
                // The outer test avoids taking the lock once the symbols exist, and the inner test
                // stops a second thread from rebuilding them after waiting on the lock.
                lock (s_methodSymbolLock)
                    {
                    // The outer test and this one both check the last symbol assigned, so a
                    // thread that sees a non-null IsOfClass symbol knows the four before it were
                    // already set inside the lock.
                    if (s_isOfClassMethodSymbol == null)
                        {
                        s_getRelatedInstanceMethodSymbol = new InstanceListMethodSymbol (GetRelatedInstanceMethodName, helperType, GetRelatedInstanceMethodName);
                        s_getInstanceIdMethodSymbol = new InstanceListMethodSymbol (GetInstanceIdMethodName, helperType, GetInstanceIdMethodName);
                        s_getClassMethodSymbol = new InstanceListMethodSymbol (GetClassMethodName, helperType, GetClassMethodName);
                        s_getInstanceLabelMethodSymbol = new InstanceListMethodSymbol (GetInstanceLabelMethodName, helperType, GetInstanceLabelMethodName);
                        s_isOfClassMethodSymbol = new InstanceListMethodSymbol (IsOfClassMethodName, helperType, IsOfClassMethodName);
                        }
                    }
                }
            // Added outside the lock on every call, because each parse brings a fresh context that
            // must receive the symbols.
            context.AddSymbol (s_getRelatedInstanceMethodSymbol);
            context.AddSymbol (s_getInstanceIdMethodSymbol);
            context.AddSymbol (s_getClassMethodSymbol);
            context.AddSymbol (s_getInstanceLabelMethodSymbol);
            context.AddSymbol (s_isOfClassMethodSymbol);
            }

        /// <summary>
        /// Part of ECSymbol Provider implementation. You should never need to call this.
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        /// <remarks>
        /// Called when expression parsing is complete and the named symbol sets being built by the provider have been requested, 
        /// possibly returning control from the provider to the expression evaluator.
        /// </remarks>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets)
            {
            }

        /// <summary>
        /// Provides the name of the SymbolProvider
        /// symbol set.
        /// </summary>
        public string Name
            {
            get
                {
                return m_providerName;
                }
            }

        /// <summary>
        /// Static methods here are bound by name from the method symbols above; their names and
        /// parameter lists are what expressions call.
        /// </summary>
        public static class ECSymbolsHelper
            {


            /// <summary>
            /// Built lazily on the first GetClass call and then reused for every later call.
            /// </summary>
            private static LightweightClass m_ecClassLightweightRepresentation;

            /// <summary>
            /// Returns the InstanceId of the first instance in the list that has a schema and a non-empty InstanceId.
            /// </summary>
            /// <param name="ecInstanceList"></param>
            /// <returns>The InstanceId, or null if no instance has one</returns>
            public static string GetInstanceId (ECInstanceList ecInstanceList)
                {
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                // An empty list returns null rather than throwing, because an unresolved
                // relationship path legitimately yields no instances.
                if (ecInstanceList.Count == 0)
                    {
                    // showing warning breaks icon rendering in ECRelationshipPathNodeProvider
                    // It a wrong case to display warning for this - it just means that the path wasn't resolved in the icon.
                    return null;
                    }
                string s;
                // Instances without a schema or with a null or empty id are skipped; the first
                // that qualifies wins, so list order decides the result.
                foreach (IECInstance myInstance in ecInstanceList)
                    {
                    if (null != myInstance.ClassDefinition.Schema && !(String.IsNullOrEmpty (myInstance.InstanceId)))
                        {
                        s = myInstance.InstanceId;
                        return s;
                        }
                    }
                return null; // < this is a valid case, we can have an instance list that doesn't have an InstanceId
                }

            public static string GetInstanceLabel (ECInstanceList ecInstanceList)
                {
                if (ecInstanceList == null)
                    {
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    // showing warning breaks icon rendering in ECRelationshipPathNodeProvider
                    // It a wrong case to display warning for this - it just means that the path wasn't resolved in the icon.
                    return null;
                    }
                string s;
                foreach (IECInstance myInstance in ecInstanceList)
                    {
                    // Unlike GetInstanceId, an empty instance id does not disqualify an instance
                    // here; only a missing schema does.
                    if (null != myInstance.ClassDefinition.Schema)
                        {
                        s = InstanceLabel.Get (myInstance);
                        return s;
                        }
                    }
                return null;
                }

            /// <summary>
            /// Returns, for each given instance, an instance describing its ECClass.
            /// </summary>
            /// <param name="ecInstanceList"></param>
            /// <returns>A List of ECClass descriptions as an ECInstanceList</returns>
            public static ECInstanceList GetClass (ECInstanceList ecInstanceList)
                {
                if (null == ecInstanceList)
                    {
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    // showing warning breaks icon rendering in ECRelationshipPathNodeProvider
                    // It a wrong case to display warning for this - it just means that the path wasn't resolved in the icon.
                    return null;
                    }

                // Create our dynamic ECClass instances (uses the lightweight stuff)
                if (null == m_ecClassLightweightRepresentation)
                    {
                    m_ecClassLightweightRepresentation = GetLightweightRepresentation ();
                    }

                ECInstanceList returnList = new ECInstanceList ();
                foreach (IECInstance myInstance in ecInstanceList)
                    {
                    // The class definition itself becomes the instance data, so Name and
                    // DisplayLabel read straight from the instance's ECClass.
                    IECInstance newInstance = m_ecClassLightweightRepresentation.CreateInstance (myInstance.ClassDefinition);

                    returnList.Add (newInstance);
                    }

                return returnList;
                }

            /// <summary>
            /// Returns true iff the given instances are of the specified class from the specified schema.
            /// </summary>
            /// <param name="ecInstanceList"></param>
            /// <param name="className">The name of the class against which to compare</param>
            /// <param name="schemaName">The name of the schema to use in resolving the specified class</param>
            /// <returns>True iff the given instances are of the specified class from the specified schema.</returns>
            /// <remarks>Any failures, such as if the schema cannot be found, will result in a false return.</remarks>
            public static bool IsOfClass (ECInstanceList ecInstanceList, string className, string schemaName)
                {
                if (null == ecInstanceList)
                    {
                    throw ThrowingPolicy.Apply (new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecInstanceList"));
                    }

                // Empty input answers false before the class and schema names are checked, so null
                // names are not reported for an empty list.
                if (ecInstanceList.Count == 0)
                    {
                    // showing warning breaks icon rendering in ECRelationshipPathNodeProvider
                    // It a wrong case to display warning for this - it just means that the path wasn't resolved in the icon.
                    return false;
                    }

                if (null == className)
                    {
                    throw ThrowingPolicy.Apply (new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "className"));
                    }

                if (null == schemaName)
                    {
                    throw ThrowingPolicy.Apply (new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "schemaName"));
                    }

                foreach (IECInstance myInstance in ecInstanceList)
                    {
                    // True as soon as any instance with a schema matches; the others are not
                    // examined.
                    if (null != myInstance.ClassDefinition.Schema && myInstance.ClassDefinition.IsOfClass (className, schemaName))
                        {
                        return true;
                        }
                    }
                return false;
                }


            /// <summary>
            /// The symbol that exposes the ability for a user to utilize ECRelationships within the
            /// expressions that are provided to the <see cref="ECExpressions"/> object
            /// </summary>
            /// <returns>A List of Related Instances as an ECInstanceList</returns>
            /// <param name="ecInstanceList">Source ECInstanceList</param>
            /// <param name="instanceAccessor">Outputs in the form of [RelationshipClassSchemaName].[RelationshipClassName]:[RelationshipClassDirection]:[DestinationClassName]. Alternatively, can use the classname and id of a related instance via the form [RelationshipClassSchemaName].[RelationshipClassName]:[RelationshipClassDirection]:[DestinationClassName],[SearchClassName]:[SearchClassId]</param>
            /// <returns>An ECInstanceList containing the relatedinstances</returns>
            public static ECInstanceList GetRelatedInstance (ECInstanceList ecInstanceList, string instanceAccessor)
                {
                if (null == ecInstanceList)
                    {
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecInstanceList");
                    }

                if (ecInstanceList.Count == 0)
                    {
                    // showing warning breaks icon rendering in ECRelationshipPathNodeProvider
                    // It a wrong case to display warning for this - it just means that the path wasn't resolved in the icon.
                    return null;
                    }

                if (String.IsNullOrEmpty (instanceAccessor))
                    {
                    throw new ECObjectsException.ArgumentError ("EmptyStringParameter", "instanceAccessor");
                    }

                string instanceAccessorToUse;
                // Only the part before the first comma names the relationship; the remainder is
                // used only by the pseudo-instance fallback below.
                if (instanceAccessor.Contains (","))
                    {
                    instanceAccessorToUse = instanceAccessor.Substring (0, instanceAccessor.IndexOf (",", StringComparison.Ordinal));
                    }
                else
                    {
                    instanceAccessorToUse = instanceAccessor;
                    }
                // Use the first valid element as the basis for the selection
                IECInstance parentInstance = null;
                // Like GetInstanceId, only the first instance with a schema and non-empty id is
                // followed; the rest of the list is ignored.
                foreach (IECInstance myInstance in ecInstanceList)
                    {
                    if (null != myInstance.ClassDefinition.Schema && !(String.IsNullOrEmpty (myInstance.InstanceId)))
                        {
                        parentInstance = myInstance;
                        break;
                        }
                    }
                if (null == parentInstance) // < no instances
                    {
                    return null;
                    }

                ECInstanceList relatedInstanceList = new ECInstanceList ();

                System.Collections.IEnumerator relInstanceEnumerator = null;
                IECClass relatedClass = null;
                string searchClass;
                string searchId;

                // Does this accessor use the new format?
                //    specifies using the form [RelationshipClassSchemaName.RelationshipClassName]:[RelationshipClassDirection]:[PseudonymForRelatedClass]
                IECSchema schema = parentInstance.ClassDefinition.Schema;
                // The lookup needs at least two colons, e.g. "S.Rel:1:Target"; with fewer, only
                // the pseudo-instance fallback below applies.
                string[] relClass = instanceAccessorToUse.Split (':');
                string relationshipClassName = relClass[0];
                string relationshipDirection = relClass.Length > 1 ? relClass[1] : null;
                string relatedClassName = relClass.Length > 2 ? relClass[2] : null;
                // When both names resolve in the parent's own schema, the specifier handles the
                // lookup and only the first related instance is returned.
                if ((null != relatedClassName) && (null != schema[relationshipClassName]) && (null != schema[relatedClassName]))
                    {
                    RelatedClassSpecifier relClassSpec = new RelatedClassSpecifier (schema, null, instanceAccessorToUse);
                    relInstanceEnumerator = parentInstance.GetRelationshipInstances ().GetRelatedInstances (relClassSpec.RelationshipClass, relClassSpec.RelatedDirection, relClassSpec.RelatedClass).GetEnumerator ();
                    relatedClass = relClassSpec.RelatedClass;
                    if (relInstanceEnumerator.MoveNext ())
                        {
                        relatedInstanceList.Add ((IECInstance) relInstanceEnumerator.Current);
                        return relatedInstanceList;
                        }
                    }
                else
                    {
                    // Okay, we are not using the new format so try to resolve the relationship manually
                    // Verify ("leftside","rightside")
                    foreach (IECRelationshipInstance relInstance in parentInstance.GetRelationshipInstances ())
                        {
                        //    that the left side matches the RelationshipClass, 'relInstance'
                        if (relInstance.ClassDefinition.Name.Equals (relationshipClassName))
                            {
                            // A relationship of the right class whose related class cannot be
                            // resolved is skipped and the search moves on to the next one.
                            relatedClass = GetRelatedClassDefinition (relInstance, relationshipDirection, relatedClassName);
                            if (null == relatedClass) //If unable to retrieve related class definition, relInstance is not the record of interest.
                                {
                                continue;
                                }
                            //    that the right side matches the className. (Right-side: direction 'Forward' from left to right)
                            if (relationshipDirection == "1")
                                {
                                // Direction "1" returns the relationship's source end; a subclass
                                // of the wanted class matches only when the relationship's source
                                // constraint is polymorphic.
                                if (relInstance.Source.ClassDefinition == relatedClass ||
                                    (((IECRelationshipClass)relInstance.ClassDefinition).Source.IsPolymorphic && relInstance.Source.ClassDefinition.Is (relatedClass)))
                                    {
                                    relatedInstanceList.Add (relInstance.Source);
                                    return relatedInstanceList;
                                    }
                                }
                            //    Left-side: direction 'Backward' from right to left
                            if (relationshipDirection == "0")
                                {
                                // Direction "0" returns the target end, under the same
                                // exact-or-polymorphic rule applied to the target constraint.
                                if (relInstance.Target.ClassDefinition == relatedClass ||
                                    (((IECRelationshipClass)relInstance.ClassDefinition).Target.IsPolymorphic && relInstance.Target.ClassDefinition.Is (relatedClass)))
                                    {
                                    relatedInstanceList.Add (relInstance.Target);
                                    return relatedInstanceList;
                                    }
                                }
                            }
                        }
                    }

                // Okay, we didn't find a related instance, but maybe they wanted a pseudo instance avaialble?
                if (instanceAccessor.Contains (","))
                    {
                    // For an accessor ending ",Pipe:42" this yields searchClass "Pipe" and
                    // searchId "42"; the text after the comma must contain a colon.
                    searchClass = instanceAccessor.Substring(instanceAccessor.IndexOf(",", StringComparison.Ordinal) + 1, instanceAccessor.Length - instanceAccessor.IndexOf(",", StringComparison.Ordinal) - 1).Trim();
                    searchId = searchClass.Substring (searchClass.IndexOf (":", StringComparison.Ordinal) + 1, searchClass.Length - searchClass.IndexOf (":", StringComparison.Ordinal) - 1).Trim();
                    searchClass = searchClass.Substring (0, searchClass.IndexOf (":", StringComparison.Ordinal));

                    // A throwaway schema and class are built on every call, holding one string
                    // property named after the search class and set to the search id.
                    IECSchema pseudoSchema = new ECSchema ("PseudoSchema", 1, 0, "psuedo");

                    IECClass pseudoClass = new ECClass ("pseudo");
                    pseudoSchema.AddClass (pseudoClass);
                    pseudoClass.Add (new ECProperty (searchClass, ECObjects.StringType));

                    IECInstance pseudoInstance = pseudoClass.CreateInstance ();
                    pseudoInstance[searchClass].StringValue = searchId;
                    relatedInstanceList.Add (pseudoInstance);
                    return relatedInstanceList;
                    }

                // All failure cases go here.
                return null;
                }

            /// <summary>
            /// Returns null on an unknown direction or on any exception during lookup, which the
            /// caller treats as no match.
            /// </summary>
            private static IECClass GetRelatedClassDefinition (IECRelationshipInstance relInstance, string direction, string accessorRelatedClass)
                {
                IECClass classDef;
                try
                    {
                    classDef = null;
                    if (direction == "1")
                        {
                        classDef = relInstance.Source.ClassDefinition.Schema.GetClass (accessorRelatedClass, SchemaReferenceSearchType.BaseClasses);
                        }
                    else if (direction == "0")
                        {
                        classDef = relInstance.Target.ClassDefinition.Schema.GetClass (accessorRelatedClass, SchemaReferenceSearchType.BaseClasses);
                        }
                    return classDef;
                    }
                catch
                    {
                    return null;
                    }
                }

            /// <summary>
            /// Describes ECClass itself as a class with Name and DisplayLabel string properties,
            /// read and written through the delegates below.
            /// </summary>
            private static LightweightClass GetLightweightRepresentation ()
                {
                //Create a metaschema on the fly that describes ECClasses
                LightweightClass ecClassClass = new LightweightClass ("ECClass");

                LightweightStringType stringType = new LightweightStringType (GetStringDelegate, SetStringDelegate);
                LightweightProperty property = new LightweightProperty ("Name", stringType, ECClassPropertySelector.Name);
                property.IsReadOnly = true;
                ecClassClass.Add (property);
                ecClassClass.Add (new LightweightProperty ("DisplayLabel", stringType, ECClassPropertySelector.DisplayLabel));

                return ecClassClass;
                }

            private static string GetStringDelegate (object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn)
                {
                IECClass ecClass;

                // Property data is the selector enum only for the two properties defined above;
                // anything else yields an empty string.
                if (propertyDataIn.GetType().IsEnum)
                    {
                    ECClassPropertySelector selector = (ECClassPropertySelector) propertyDataIn;

                    ecClass = (IECClass) instanceDataIn;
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

            private static void SetStringDelegate (object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn, string valueIn)
                {
                if (propertyDataIn.GetType().IsEnum)
                    {
                    ECClassPropertySelector selector = (ECClassPropertySelector) propertyDataIn;

                    IECClass ecClass = (IECClass) instanceDataIn;
                    switch (selector)
                        {
                        // Only DisplayLabel can be written, and it changes the underlying ECClass;
                        // Name is read-only and ignored here.
                        case ECClassPropertySelector.DisplayLabel:
                            ecClass.DisplayLabel = valueIn;
                            break;
                        }
                    }
                }

            private enum ECClassPropertySelector
                {
                /// <summary>
                /// Starts at 100, so DisplayLabel is 101.
                /// </summary>
                Name = 100,
                DisplayLabel,
                }

            }
        }
    }
