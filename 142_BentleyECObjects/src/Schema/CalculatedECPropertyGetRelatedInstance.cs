/*
 * Resolves an accessor string such as "Rel:0:ClassB,Code:42" against the first instance of a list
 * and returns a one-element list holding the first match. When the schema indexer finds both the
 * relationship name and the class name, RelatedClassSpecifier drives relationship navigation.
 * Otherwise the instance's relationship instances are scanned by class name, taking Source for end
 * "1" or Target for end "0". If nothing matches and a comma part exists, a pseudo instance with
 * one string property is returned; otherwise the result is null.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema
    {
    /// <summary> Returns either a related instance or a pseudo instance. </summary>
    public class CalculatedECPropertyGetRelatedInstance
    {
        /// <summary>
        /// Returns the first related instance of the given instanceAccessor on the given ECInstanceList. If instanceAccessor contains a comma it will also create a pseudo-instance
        /// </summary>        
        /// <returns>Returns the related instance requested, a new pseudoInstance, or null</returns>
        public static ECInstanceList GetRelatedInstance(ECInstanceList ecInstanceList, string instanceAccessor)
            {
            if ( ecInstanceList == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");
            // An empty list returns null before the accessor is validated, so an empty accessor
            // throws only for a non-empty list.
            if (ecInstanceList.Count == 0)
                return null;
            if (String.IsNullOrEmpty(instanceAccessor))
                throw new ECObjectsException.ArgumentError("EmptyStringParameter", "instanceAccessor");

            string relationshipName;
            // Only the text before the first comma names the relationship; the rest feeds the
            // pseudo instance.
            if (instanceAccessor.Contains(","))
                relationshipName = instanceAccessor.Substring(0, instanceAccessor.IndexOf(","));
            else
                relationshipName = instanceAccessor;

            IECInstance ecInstance = ecInstanceList[0];
            ECInstanceList relatedInstanceList = new ECInstanceList ();
            System.Collections.IEnumerator enumerable = null;
            IECClass keyedClass = null;

            IECSchema schema = ecInstance.ClassDefinition.Schema;
            // At least three ':'-separated parts are required, or indexing throws; "Rel:0:ClassB"
            // gives relationship "Rel", end "0" and class "ClassB".
            string[] relInfo = relationshipName.Split(new char[] { ':' });
            string fullyQualifiedRelationshipName = relInfo[0];
            string endPoint = relInfo[1];
            string relatedClassName = relInfo[2];
            
            //Try to find whether it can directly fined the related relationshipName and the related classname
            if (schema[fullyQualifiedRelationshipName] != null && schema[relatedClassName] != null)
                {
                // The whole specifier, not only its first part, is passed to
                // RelatedClassSpecifier.
                RelatedClassSpecifier relationshipSpec = new RelatedClassSpecifier(schema, null, relationshipName);
                enumerable = ecInstance.GetRelationshipInstances().GetRelatedInstances(relationshipSpec.RelationshipClass, relationshipSpec.RelatedDirection, relationshipSpec.RelatedClass).GetEnumerator();
                keyedClass = relationshipSpec.RelatedClass;
                // Only the first related instance is taken; if there is none, the pseudo-instance
                // step below still runs.
                if (enumerable.MoveNext())
                    {
                    relatedInstanceList.Add((IECInstance)enumerable.Current);
                    return relatedInstanceList;
                    }
                }
            else
                {
                IECRelationshipInstanceCollection relationshipInstanceCollection = ecInstance.GetRelationshipInstances();
                foreach (IECRelationshipInstance relatedInstance in relationshipInstanceCollection)
                    {
                    // Compares the relationship class Name only, without schema qualification.
                    if (relatedInstance.ClassDefinition.Name == fullyQualifiedRelationshipName)
                        {
                        keyedClass = keyedClass = ecInstance.ClassDefinition.Schema.GetClass(relatedClassName, SchemaReferenceSearchType.BaseClasses);
                        // A missing related class returns null at once, even when a
                        // pseudo-instance part was given.
                        if (keyedClass == null)
                            return null;
                        // End "1" accepts the source when its class is exactly the keyed class, or
                        // when the relationship's source is polymorphic and the class derives from
                        // it.
                        if (endPoint == "1")
                            {
                            if (relatedInstance.Source.ClassDefinition == keyedClass ||
                                ((IECRelationshipClass)(relatedInstance.ClassDefinition)).Source.IsPolymorphic && relatedInstance.Source.ClassDefinition.Is(keyedClass))
                                {
                                relatedInstanceList.Add(relatedInstance.Source);
                                return relatedInstanceList;
                                }
                            }
                        // End "0" applies the same test to the target; any other end value never
                        // matches.
                        if (endPoint == "0")
                            {
                            if (relatedInstance.Target.ClassDefinition == keyedClass ||
                                ((IECRelationshipClass)(relatedInstance.ClassDefinition)).Target.IsPolymorphic && relatedInstance.Target.ClassDefinition.Is(keyedClass))
                                {
                                relatedInstanceList.Add(relatedInstance.Target);
                                return relatedInstanceList;
                                }
                            }
                        }
                    }
                }

            if (instanceAccessor.Contains(","))
                {
                // The text after the first comma is trimmed and split at its first ':' into name
                // and value, and only the value is trimmed again. For example, "Code:42" gives
                // name "Code" and value "42". A part without ':' makes Substring throw.
                string pseudoInstancePropertyName = instanceAccessor.Substring(instanceAccessor.IndexOf(",") + 1, instanceAccessor.Length - instanceAccessor.IndexOf(",") - 1).Trim(); // pseudoInstnace
                string relationshipPropertyName = pseudoInstancePropertyName.Substring(0, pseudoInstancePropertyName.IndexOf(":"));
                string relationshipPropertyValue = pseudoInstancePropertyName.Substring(pseudoInstancePropertyName.IndexOf(":") + 1, pseudoInstancePropertyName.Length - pseudoInstancePropertyName.IndexOf(":") - 1).Trim();
                // A fresh schema and class are built on every call, so pseudo instances share no
                // class definition with the source instance or with each other.
                IECSchema pseudoInstanceSchema = new ECSchema("PseudoSchema", 1, 0, "psuedo");
                IECClass pseudoInstanceClass = new ECClass("pseudo");
                pseudoInstanceSchema.AddClass(pseudoInstanceClass);
                pseudoInstanceClass.Add(new ECProperty(relationshipPropertyName, ECObjects.StringType));
                IECInstance pseudoInstance = pseudoInstanceClass.CreateInstance();
                pseudoInstance[relationshipPropertyName].StringValue = relationshipPropertyValue;
                relatedInstanceList.Add (pseudoInstance);
                return relatedInstanceList;
                }
            // Reached when no related instance was found and the accessor has no comma part.
            return null;
            }
        }
    }
