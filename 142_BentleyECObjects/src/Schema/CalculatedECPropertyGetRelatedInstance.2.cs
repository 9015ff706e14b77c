using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Implements CalculatedECProperty's supported GetRelatedInstance() call
    /// </summary>
    public class CalculatedECPropertyGetRelatedInstance
        {
        /// <summary>
        /// Given an ECClassName (possibly scoped/aliased or just the straight name), returns any instances of that class related to <code>ecInstance</code>.
        /// </summary>
        /// <param name="ecInstanceList">The explictly supplied ECInstanceList that is an integral part of the ECExpressions InstanceExplicitListSymbol processing.</param>
        /// <param name="instanceAccessor">A class specification, potentially of the form: <code>ECClassName:ToOrFromClassNumber:RelationshipECClassName</code> which helps narrow what is returned.  For example,
        /// <code>Schema:ClassName:1:RelationshipClassName</code> specifies a relationship end number (1 or 2).</param>
        /// <returns>Instances of the given ECClass (or a derived ECClass), related as expressed by <code>relationshipClassName</code>.</returns>
        /// <exception cref="ArgumentNullException">When <code>ecInstanceList</code> is null</exception>
        public static ECInstanceList GetRelatedInstance(ECInstanceList ecInstanceList, string instanceAccessor)
            {
            
            if (null == ecInstanceList)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "ecInstanceList");

            // An empty list gives null, the same as finding no related instance.
            if (0 == ecInstanceList.Count)
                return null;

            if (string.IsNullOrEmpty(instanceAccessor))
                throw new ECObjectsException.ArgumentError ("EmptyStringParameter", "instanceAccessor");

            // parse out the argument
            string relateCriteria;
            // find the first comma, which can be a
            // seperator between the relationshipClassName and the prioerty name
            if (instanceAccessor.Contains(","))
                relateCriteria = instanceAccessor.Substring(0, instanceAccessor.IndexOf(","));
            else
                relateCriteria = instanceAccessor;

            //We really only need the first instance, other instances are bogus & ignored
            IECInstance firstInstance = ecInstanceList[0];

            ECInstanceList instanceList = new ECInstanceList();

            // as an inner choice, it may not be a RelationshipClass that we wish
            IEnumerator relatedInstanceEnumerator = null;
            IECClass constraintClass = null;

            IECSchema schema = firstInstance.ClassDefinition.Schema;
            // Expects at least three colon-separated segments, for example "Pipe:1:PipeConnects".
            // With fewer segments, indexing info[1] or info[2] throws IndexOutOfRangeException,
            // which the evaluator's catch turns into the failure value.
            string[] info = relateCriteria.Split(':');
            string constraintClassName = info[0];
            string relatedEndInfo = info[1];
            string relationshipClassName = info[2];
            

            // Only when both the class and the relationship name resolve in the instance's own
            // schema is the whole criteria string handed to RelatedClassSpecifier; otherwise the
            // manual scan below is used.
            if (null != schema[constraintClassName] && (null != schema[relationshipClassName]))
                {
                RelatedClassSpecifier relatedClassSpecifier = new RelatedClassSpecifier (schema, null, relateCriteria);
                relatedInstanceEnumerator = firstInstance.GetRelationshipInstances().GetRelatedInstances (relatedClassSpecifier.RelationshipClass,
                                                                                relatedClassSpecifier.RelatedDirection,
                                                                                relatedClassSpecifier.RelatedClass).GetEnumerator ();

                constraintClass = relatedClassSpecifier.RelatedClass;
                // Only the first related instance is returned, even when several match.
                if (relatedInstanceEnumerator.MoveNext())
                    {
                    // bingo!  we've got a single one
                    instanceList.Add((IECInstance) relatedInstanceEnumerator.Current);
                    return instanceList;
                    }
                }
            else // assume the first segment actually is the relationship class name
                {
                // get the direct relationships for this instance
                IECRelationshipInstanceCollection relationshipInstances = firstInstance.GetRelationshipInstances();
                foreach (IECRelationshipInstance relInstance in relationshipInstances)
                    {
                    // In this branch the first segment is compared against relationship class
                    // names, and the third segment is looked up as the end class.
                    if (relInstance.ClassDefinition.Name == constraintClassName) // matches our filter
                        {
                        constraintClass = constraintClass = firstInstance.ClassDefinition.Schema.GetClass(relationshipClassName, SchemaReferenceSearchType.BaseClasses); // if multiple instances of the same name, we're goofed
                        if (null == constraintClass)
                            return null;
                        
                        // End "1" checks the relationship source; an exact class match or a
                        // polymorphic source constraint with a derived class is accepted.
                        if ((relatedEndInfo == "1") && // Check the target class 
                            ((relInstance.Source.ClassDefinition == constraintClass) || // end 1 would be where the relationship was instantiated FROM
                             (relInstance.ClassDefinition as IECRelationshipClass).Source.IsPolymorphic && relInstance.Source.ClassDefinition.Is(constraintClass)))
                            {
                            instanceList.Add (relInstance.Source);
                            return instanceList;
                            }

                        // End "0" checks the relationship target; any other end value matches
                        // neither test, and the loop goes on.
                        if ((relatedEndInfo == "0") && // Check the target class 
                            ((relInstance.Target.ClassDefinition == constraintClass) || // end 0 would be where the relationship was instantiated TO
                             (relInstance.ClassDefinition as IECRelationshipClass).Target.IsPolymorphic && relInstance.Target.ClassDefinition.Is(constraintClass)))
                            {
                            instanceList.Add (relInstance.Target);
                            return instanceList;
                            }
                        }
                    }
                }

            // at this point in the process we've gotten no information back from a related instance.    We could in theory
            // have our own properties return us some default information;

            if (instanceAccessor.Contains(","))
                {
                // from the third segment onward, it's the property itself
                string property = instanceAccessor.Substring(instanceAccessor.IndexOf(",") + 1,
                                                             instanceAccessor.Length - instanceAccessor.IndexOf(",") - 1).Trim();

                // The text after the comma must contain a colon, for example "Pipe:1:Rel,
                // Diameter: 10" gives the name "Diameter" and the value "10". Without a colon,
                // IndexOf returns -1 and Substring throws.
                string propertyName = property.Substring(0, property.IndexOf(":"));
                string propertyValue = property.Substring(property.IndexOf(":") + 1, property.Length - property.IndexOf(":") - 1).Trim();

                // very important:  we need to emulate a structure here
                IECSchema dummySchema = new ECSchema("PseudoSchema", 1, 0, "psuedo");
                // A throwaway schema and class holding one string property, so the fallback value
                // can be returned as an instance that the expression can read like a related one.
                IECClass dummyConstraintClass = new ECClass("pseudo");
                dummySchema.AddClass(dummyConstraintClass);
                dummyConstraintClass.Add(new ECProperty(propertyName, ECObjects.StringType));

                IECInstance dummyInstance = dummyConstraintClass.CreateInstance();
                dummyInstance[propertyName].StringValue = propertyValue;
                instanceList.Add(dummyInstance);
                return instanceList;
                }

            // Method call that results in no instances ==> return null
            return null;
            }
        }
    }
