using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;

namespace Bentley.Structural.Ism.DgnRepository.Support
   {
   //----------------------------------------------------------------------+
   // This class supports asking a ChangeSet about new, modified
   // and deleted instances and relationships.
   //----------------------------------------------------------------------+
   internal class ChangeSetHelper
      {
      /// <summary>
      /// Parts of a model element. Used in asking ChangeSet if a specific instance of
      /// a model element has these parts modified.
      /// </summary>
      public enum InstanceChangeState
         {
         /// <summary>
         /// Checks for either a new element that is, a staged element added or a
         /// persistent element that has been modified; either way, modified in ECSchema/DGN sense.
         /// </summary>
         NewOrModified = 2,
         /// <summary>
         /// Check for a persistent element that has been modified in ECSchema/DGN sense.
         /// </summary>
         Modified = 1,
         /// <summary>
         /// Check for a new element that is, a staged element that has been added in ECSchema/DGN sense.
         /// </summary>
         New = 0,
         }
 
      //---------------------------------------------------------------+
      // InstancesToFind class implements request object to reference 
      // when FindInstances function to ask if a ChangeSet
      // has instances meeting certain pre-determined conditions.
      //---------------------------------------------------------------+
      public class InstancesToFind
         {
         //---------------------------------------------------------------+
         // Private fields
         //---------------------------------------------------------------+
         private InstanceChangeState m_instanceState;
         /// <summary>
         /// Every list is created in the constructor, so callers can add to these lists without
         /// null checks.
         /// </summary>
         private List<string> m_classNames;
         private bool m_anyModifiedProperty;
         private List<string> m_propertyNames;
         private List<string> m_propertyNamesToIgnore;
         private List<string> m_relationshipNames;

         //---------------------------------------------------------------+
         // Public members
         //---------------------------------------------------------------+
         public InstancesToFind(InstanceChangeState instanceState)
            {
            m_instanceState = instanceState;
            // AnyModifiedProperty starts true, so any changed property of a matching class
            // qualifies unless a caller clears it.
            m_anyModifiedProperty = true;
            m_classNames = new List<string>();
            m_propertyNames = new List<string>();
            m_propertyNamesToIgnore = new List<string>();
            m_relationshipNames = new List<string>();
            }

         public InstanceChangeState InstanceState
            {
            get
               {
               return m_instanceState;
               }
            }

         public List<string> ClassNames
            {
            get
               {
               return m_classNames;
               }
            }

         public bool AnyModifiedProperty
            {
            get
               {
               return m_anyModifiedProperty;
               }

            set
               {
               m_anyModifiedProperty = value;
               }
            }

         public List<string> PropertyNames
            {
            get
               {
               return m_propertyNames;
               }
            }

         public List<string> PropertyNamesToIgnore
            {
            get
               {
               return m_propertyNamesToIgnore;
               }
            }

         public List<string> RelationshipNames
            {
            get
               {
               return m_relationshipNames;
               }
            }
         } // class InstancesToFind

      //---------------------------------------------------------------+
      // PropertiesToExamine class implements request object to reference 
      // when asking ChangeSet If a wanted instance has a certain specific part 
      // that is, certain specific properties modified.
      //---------------------------------------------------------------+
      public class PropertiesToExamine
         {
         //---------------------------------------------------------------+
         // Private fields
         //---------------------------------------------------------------+
         private bool m_allProperties;
         /// <summary>
         /// These lists stay null until first read, so the Are... properties can tell an unused
         /// list from one that was read.
         /// </summary>
         private List<string> m_propertyNames;
         private List<string> m_propertyNamesToIgnore;
         private List<string> m_relationshipNames;

         //---------------------------------------------------------------+
         // Public members
         //---------------------------------------------------------------+
         public PropertiesToExamine()
            {
            // AllProperties starts true, so the name lists are ignored until a caller sets it to
            // false.
            m_allProperties = true;
            m_propertyNames = null;
            m_propertyNamesToIgnore = null;
            m_relationshipNames = null;
            }

         public bool AllProperties
            {
            get
               {
               return m_allProperties;
               }

            set
               {
               m_allProperties = value;
               }
            }

         public List<string> PropertyNames
            {
            get
               {
               // Reading this property creates the list, so after even one read ArePropertyNames
               // reports true although the list may be empty.
               if (null == m_propertyNames)
                  m_propertyNames = new List<string>();
               return m_propertyNames;
               }
            }

         public List<string> PropertyNamesToIgnore
            {
            get
               {
               if (null == m_propertyNamesToIgnore)
                  m_propertyNamesToIgnore = new List<string>();
               return m_propertyNamesToIgnore;
               }
            }

         public List<string> RelationshipNames
            {
            get
               {
               if (null == m_relationshipNames)
                  m_relationshipNames = new List<string>();
               return m_relationshipNames;
               }
            }

         public bool ArePropertyNames
            {
            get
               {
               return (null != m_propertyNames);
               }
            }

         public bool ArePropertyNamesToIgnore
            {
            get
               {
               return (null != m_propertyNamesToIgnore);
               }
            }

         public bool AreRelationshipNames
            {
            get
               {
               return (null != m_relationshipNames);
               }
            }
         } // class PropertiesToExamine

      //---------------------------------------------------------------+
      // This function ask Change whether the ChangeSet meets
      // the criteria in the request (whatToFind of InstanceToFind) and,
      // if it does, collects the instances satisfying these criteria and returns
      // them.
      //---------------------------------------------------------------+
      public static List<string> FindInstances(ChangeSet changeSet, InstancesToFind whatToFind)
         {
         List<string> instanceIds;

         // A null change set yields null. A null whatToFind is not checked and would throw on the
         // line below.
         if (null == changeSet)
            return null;
         // An empty class list returns null, not an empty list, so callers must handle both null
         // and empty results.
         if (0 == whatToFind.ClassNames.Count)
            return null;

         // Check whether wanted thing is a new/staged instance.
         if (InstanceChangeState.New == whatToFind.InstanceState)
            {
            // New and Modified each run a single search; every other value falls through to run
            // both.
            instanceIds = FindInstancesMarkedNew(changeSet, whatToFind);
            return instanceIds;
            }

         // Check whether wanted thing is a modified instance.
         if (InstanceChangeState.Modified == whatToFind.InstanceState)
            {
            instanceIds = FindModifiedInstances(changeSet, whatToFind);
            return instanceIds;
            }

         // The state is either modified or new instance thing.
         System.Collections.Generic.List<string> modifiedInstanceIds;
         // Search for both.
         // Search for instance marked new.
         instanceIds = FindInstancesMarkedNew (changeSet, whatToFind);
         // Search for modified instances.
         modifiedInstanceIds = FindModifiedInstances (changeSet, whatToFind);

         // Append found instances together, if both are found.
         if (null != modifiedInstanceIds && 0 != modifiedInstanceIds.Count)
            if (null != instanceIds && 0 != instanceIds.Count)
               return System.Linq.Enumerable.ToList (System.Linq.Enumerable.Concat (instanceIds, modifiedInstanceIds));
            // Or return modified instances.
            else
               return modifiedInstanceIds;
         // Or return instances marked new.
         else
            return instanceIds;
         }


      /// <summary>
      /// All five outputs are overwritten, so their incoming values never matter; changeSet must
      /// not be null.
      /// </summary>
      public static void CountInstances (ref int newInstanceCount,
                                         ref int modifiedInstanceCount,
                                         ref int deletedInstanceCount,
                                         ref int newRelationshipCount,
                                         ref int deletedRelationshipCount,
                                         ChangeSet changeSet)
         {
         newRelationshipCount = 0;
         newInstanceCount = 0;
         // Relationship instances in each enumeration are counted apart from plain instances.
         foreach (IECInstance instance in changeSet.GetEnumerable (IsmChangeSetFlags.All_StagedNew))
            {
            IECRelationshipInstance instance_ = instance as IECRelationshipInstance;
            if (null != instance_)
               newRelationshipCount += 1;
            else
               newInstanceCount += 1;
            }
         modifiedInstanceCount = 0;
         int relationship_Count = 0;
         // Modified relationships have no output parameter and are kept only for the total check
         // below.
         foreach (IECInstance instance in changeSet.GetEnumerable (IsmChangeSetFlags.All_StagedModified))
            {
            IECRelationshipInstance instance1 = instance as IECRelationshipInstance;
            if (null != instance1)
               relationship_Count += 1;
            else
               modifiedInstanceCount += 1;
            }
         deletedRelationshipCount = 0;
         deletedInstanceCount = 0;
         foreach (IECInstance instance in changeSet.GetEnumerable (IsmChangeSetFlags.All_Deleted))
            {
            IECRelationshipInstance instance2 = instance as IECRelationshipInstance;
            if (null != instance2)
               deletedRelationshipCount +=1;
            else
               deletedInstanceCount += 1;
            }
         int others_Count = 0;
         // Staged-deleted entries are counted only so that the total below can be compared with
         // changeSet.Count.
         foreach (IECInstance instance in changeSet.GetEnumerable (IsmChangeSetFlags.All_StagedDeleted))
            {
            others_Count = others_Count + 1;
            }
         byte others_Count_should_be_zero = (byte) (0 == relationship_Count ? 1 : 0);
         System.Diagnostics.Debug.Assert ((bool) (others_Count_should_be_zero != 0));
         int count = newInstanceCount + modifiedInstanceCount + deletedInstanceCount + 
                     newRelationshipCount + deletedRelationshipCount + others_Count + 
                     relationship_Count;
         // In debug builds this asserts that the separate enumerations together account for every
         // entry in the change set, with none left over.
         byte a_decent_count = (byte) (changeSet.Count == count ? 1 : 0);
         System.Diagnostics.Debug.Assert ((bool) (a_decent_count != 0));
         }

      public static bool IsModifiedInstance (ChangeSet changeSet,
                                             string instanceId,
                                             PropertiesToExamine whatToCheck)
         {
         if (null == changeSet) return false;
         // A null id gives false rather than throwing; whatToCheck itself must not be null.
         if ((string) null == instanceId) return false;

         List<string> propertyNames, propertyNamesToIgnore;
         // The Are... flags are checked first so that reading the getters does not create empty
         // lists as a side effect.
         if (whatToCheck.ArePropertyNamesToIgnore)
            propertyNamesToIgnore = whatToCheck.PropertyNamesToIgnore;
         else
            propertyNamesToIgnore = null;
         if (whatToCheck.ArePropertyNames)
            propertyNames = whatToCheck.PropertyNames;
         else
            propertyNames = null;
         // With AllProperties true, any changed property returns true, whatever names were
         // supplied.
         if (HasModifiedProperty (changeSet,
                                  instanceId,
                                  whatToCheck.AllProperties,
                                  propertyNames, propertyNamesToIgnore))
            return true;

         // Relationships are checked only when no qualifying property change was found, and only
         // when the caller has touched RelationshipNames.
         if (whatToCheck.AreRelationshipNames)
            if (HasChangedRelationship (changeSet, instanceId,
                                        whatToCheck.RelationshipNames))
               return true;
         return false;
         }


      //---------------------------------------------------------------+
      // FindInstances function calls this function when asked if ChangeSet has
      // instances marked as new/staged or added.
      //---------------------------------------------------------------+
      private static List<string> FindInstancesMarkedNew(ChangeSet changeSet, InstancesToFind whatToFind)
         {
         // Always returns a list, empty when nothing matches.
         List<string> instanceIds = new List<string>();
         
         foreach (IECInstance instance in changeSet.GetEnumerable(IsmChangeSetFlags.All_StagedNew))
            {
            IECRelationshipInstance relationship = instance as IECRelationshipInstance;
            // Relationship instances are skipped, so only plain instances of the listed classes
            // are returned.
            if (null != relationship)
               continue;

            // The cast to IECNamedValueContainer gives access to ClassDefinition, whose Name is
            // compared exactly against ClassNames.
            string className = ((IECNamedValueContainer) instance).ClassDefinition.Name;
            if (whatToFind.ClassNames.Contains (className))
               {
               string instanceId = instance.InstanceId;
               instanceIds.Add (instanceId);
               }
            }

         return instanceIds;
         }

      //---------------------------------------------------------------+
      // FindInstances function calls this function when asked if ChangeSet has
      // instances marked as modified.
      //---------------------------------------------------------------+
      private static List<string> FindModifiedInstances(ChangeSet changeSet, InstancesToFind whatToFind)
         {
         List<string> instanceIds1;  // Found instances, one search at a time.
         // The result always starts as an empty list, so this method never returns null.
         List<string> instanceIds = new List<string>(); // Found instances.

         // A modified instance has at least one modified property.

         // Do search for this?
         if (whatToFind.AnyModifiedProperty ||
             (0 < whatToFind.PropertyNames.Count) ||
             (0 < whatToFind.PropertyNamesToIgnore.Count))
            {
            instanceIds1 = FindInstancesMarkedModified(changeSet, whatToFind);
            if (null != instanceIds1)
               if (0 < instanceIds1.Count)
                  instanceIds.AddRange(instanceIds1);
            }

         // A modified instance has at least one relationship where
         // the modified instance is either the relationship's source or target.
         if (0 < whatToFind.RelationshipNames.Count)
            {
            // Check both added and removed relationship instances.
            instanceIds1 = FindInstancesWithChangedRelationship(changeSet, whatToFind, ChangeSetElementState.New);
            // Union drops duplicate ids, so an instance found through several relationships, or
            // through both a property and a relationship, is listed once.
            if (null != instanceIds1)
               if (0 < instanceIds1.Count)
                  instanceIds = instanceIds.Union(instanceIds1).ToList();
            // Removed relationships are searched as well as added ones, so dropping a link also
            // marks its end instance as modified.
            instanceIds1 = FindInstancesWithChangedRelationship(changeSet, whatToFind, ChangeSetElementState.Deleted);
            if (null != instanceIds1)
               if (0 < instanceIds1.Count)
                  instanceIds = instanceIds.Union(instanceIds1).ToList();
            }

         return instanceIds;
         }

      //---------------------------------------------------------------+
      // FindModifiedInstances function calls this function when asked if ChangeSet has
      // instances marked as modified.
      //---------------------------------------------------------------+
      private static List<string> FindInstancesMarkedModified(ChangeSet changeSet, InstancesToFind whatToFind)
         {
         List<string> instanceIds = new List<string>();

         foreach (IECInstance instance in changeSet.GetEnumerable(IsmChangeSetFlags.All_StagedModified))
            {
            IECRelationshipInstance relationship = instance as IECRelationshipInstance;
            // Relationships are skipped here; relationship changes are handled by
            // FindInstancesWithChangedRelationship.
            if (null != relationship)
               continue;

            string className = ((IECNamedValueContainer) instance).ClassDefinition.Name;
            // The class filter runs before the property check so that changed properties are read
            // only for wanted classes.
            if (!whatToFind.ClassNames.Contains (className))
               continue;

            if (HasModifiedProperty(changeSet, instance,
                                    whatToFind.AnyModifiedProperty,
                                    whatToFind.PropertyNames,
                                    whatToFind.PropertyNamesToIgnore))
               {
               instanceIds.Add (instance.InstanceId);
               }
            }

         return instanceIds;
         }

      //---------------------------------------------------------------+
      // FindModifiedInstances function calls this function when asked if ChangeSet has
      // instances marked having changed relationship.
      //---------------------------------------------------------------+
      private static List<string> FindInstancesWithChangedRelationship(ChangeSet changeSet, InstancesToFind whatToFind, ChangeSetElementState relationshipState)
         {
         IECRelationshipInstance relationship;
         List<string> instanceIds;

         ChangeSetEnumeratorFlags changeSetEnumeratorFlags;

         switch (relationshipState)
            {
            case ChangeSetElementState.New:
               changeSetEnumeratorFlags = IsmChangeSetFlags.All_StagedNew;
               break;
            case ChangeSetElementState.Deleted:
               changeSetEnumeratorFlags = IsmChangeSetFlags.All_Deleted;
               break;
            default:
               // Only New and Deleted map to an enumeration; any other state gives null, which the
               // caller checks for.
               return null;
            }

         List<string> instanceIds1 = new List<string>();
         List<string> instanceIds2 = new List<string>();

         // Find wanted instances!
         foreach (IECInstance instance in changeSet.GetEnumerable(changeSetEnumeratorFlags))
            {
            relationship = instance as IECRelationshipInstance;
            if (null != relationship)
               {
               // Find out if this is a relationship instance
               // that is wanted
               if(!whatToFind.RelationshipNames.Contains(((IECNamedValueContainer) relationship).ClassDefinition.Name))
                  continue;

               // Check whether wanted instance is
               // either the relationship source.
               if (whatToFind.ClassNames.Contains(((IECNamedValueContainer) relationship.Source).ClassDefinition.Name))
                  {
                  string instanceId_ = relationship.Source.InstanceId;
                  // Contains keeps each id once in instanceIds1, so the Except below works on a
                  // duplicate-free list.
                  if (!instanceIds1.Contains(instanceId_))
                     instanceIds1.Add(instanceId_);
                  }
               // Or wanted instance is
               // the relationship target.
               else
                  if (whatToFind.ClassNames.Contains(((IECNamedValueContainer) relationship.Target).ClassDefinition.Name))
                     {
                     string instanceId_ = relationship.Target.InstanceId;
                     if (!instanceIds1.Contains(instanceId_))
                        instanceIds1.Add(instanceId_);
                     }
               // After a matching relationship, skip the class-name checks below, which apply only
               // to non-relationship instances.
               continue;
                }

            // Stop if all possibilities are exhausted.
            if (0 == instanceIds1.Count)
               break;

            // Does this instance match one of the class names
            // to look for. Collect it as candidate to removed.
            if (whatToFind.ClassNames.Contains (((IECNamedValueContainer) instance).ClassDefinition.Name))
               instanceIds2.Add(instance.InstanceId);
            }

         // If wanted instance was found and it has also been removed,
         // leave it out.
         if ((0 != instanceIds1.Count) && (0 != instanceIds2.Count))
            instanceIds = instanceIds1.Except(instanceIds2).ToList<string>();
         // Or If wanted instance was found and it has been added, 
         // leave it  in and return it.
         else
            instanceIds = instanceIds1;

         return instanceIds;
         }

      //---------------------------------------------------------------+
      // IsModifiedInstance function calls this function when asked if ChangeSet has
      // the given instance marked as modified.
      //---------------------------------------------------------------+
      private static bool HasModifiedProperty(ChangeSet changeSet,
                                              string instanceId,
                                              bool useAnyProperty,
                                              IList<string> propertyNames,
                                              IList<string> propertyNamesToIgnore)
         {
         foreach (IECInstance instance in changeSet.GetEnumerable(IsmChangeSetFlags.All_StagedModified))
            {
            IECRelationshipInstance relationship = instance as IECRelationshipInstance;
            if (null != relationship)
               continue;

            // The id comparison is ordinal and case-sensitive.
            if (!instanceId.Equals(instance.InstanceId))
               continue;

            // Only the first staged-modified entry with this id is examined; its result is
            // returned directly.
            return HasModifiedProperty (changeSet, instance, useAnyProperty,
                                        propertyNames, propertyNamesToIgnore);
            }

         // An id that is not staged as modified, including a new or deleted one, gives false.
         return false;
         }

      //---------------------------------------------------------------+
      // FindInstancesMarkedModified function calls this function when asked if ChangeSet has
      // instances marked as modified.
      //---------------------------------------------------------------+
      private static bool HasModifiedProperty(ChangeSet changeSet,
                                              IECInstance modifiedInstance,
                                              bool useAnyProperty,
                                              IList<string> propertyNames,
                                              IList<string> propertyNamesToIgnore)
         {
         bool examine;
         string propertyName; // May have a structure.member[index] form.

         // An empty list is treated the same as a null one, so it never matches anything.
         if (null != propertyNames && 0 < propertyNames.Count)
            examine = true;
         else
            examine = false;

         bool examineIgnore;
         if ((null != propertyNamesToIgnore) && (0 < propertyNamesToIgnore.Count))
            examineIgnore = true;
         else
            examineIgnore = false;


         IEnumerator<IECPropertyValue> wantedProperties;
         wantedProperties = changeSet.GetChangedPropertiesEnumerator(modifiedInstance);
         while (wantedProperties.MoveNext())
            {
            IECPropertyValue wantedProperty;
            wantedProperty = wantedProperties.Current;

            // With useAnyProperty set, the first changed property settles the answer and both name
            // lists are never consulted; with no changed properties the result is false.
            if (useAnyProperty)
               return true;
            

            propertyName = wantedProperty.AccessString;
            // Only the leading property name is compared, so "Dims.Width" becomes "Dims" and
            // "Points[2]" becomes "Points", and list entries must name the top-level property.
            int offset = propertyName.IndexOfAny (new char[] { '[', '.' } );
            if (-1 != offset )
               propertyName = propertyName.Substring(0, offset);

            // The wanted-name list is tried before the ignore list, so a property named in both
            // still counts as a change.
            if (examine && propertyNames.Contains (propertyName))
               return true;

            // A non-empty ignore list makes any changed property that is not listed count as a
            // change, even if it is not in propertyNames.
            if (examineIgnore && !propertyNamesToIgnore.Contains (propertyName))
               return true;
            }

         return false;
         }

      //---------------------------------------------------------------+
      // IsModifiedInstance function calls this function when asked if ChangeSet has
      // the given instance with a changed relationship.
      //---------------------------------------------------------------+
      private static bool HasChangedRelationship(ChangeSet changeSet,
                                                 string instanceId,
                                                 IList<string> relationshipNames)
         {
         // Modified instance is
         // either the relationship's source or target
         // as said in relationship names to look for.
         if (null != relationshipNames && 0 != relationshipNames.Count)
            foreach (IECInstance instance in changeSet.GetEnumerable(IsmChangeSetFlags.All_Added_And_Removed))
               {
               IECRelationshipInstance relationship = instance as IECRelationshipInstance;
               if (null == relationship)
                  continue;

               if (!relationshipNames.Contains(((IECNamedValueContainer) relationship).ClassDefinition.Name))
                  continue;

               // The instance counts as changed whether it is the source or the target end of an
               // added or removed relationship of a listed class.
               if (instanceId.Equals(relationship.Source.InstanceId))
                  return true;

               if (instanceId.Equals(relationship.Target.InstanceId))
                  return true;
               }

         return false;
         }

      }  // class ChangeSetHelper
   } // namespace Bentley.Structural.Ism.DgnRepository.Support
