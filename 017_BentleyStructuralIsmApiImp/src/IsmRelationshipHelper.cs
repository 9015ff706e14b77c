/*
 * Manages one-to-one and one-to-many relationships between ECObjects instances, keeping both ends'
 * relationship collections in step and telling the wrapped IsmObjects when a relationship change
 * alters one of their properties. Every lookup goes through FindRelationshipInstances, which uses
 * the static delegate when one is set and otherwise searches the key instance's own relationship
 * collection. The setters work out source and target from the direction, then reuse, create or
 * remove relationship instances, rewiring the ends through RawResetSource and RawResetTarget. Each
 * rewiring follows the same order: PrepToNotifyOfIndirectPropertyChange reads the end properties
 * first, then the raw change is made, then NotifyOfIndirectPropertyChange reads them again and
 * raises PropertyChangedIndirectly. One instance, usually the key, can be left out of that
 * notification. The delegate is the only state the class keeps.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
    // This class centralizes all handling of relationships for both ECObjects and IsmImpl.
    // We make the following assumption (source (one) is on the left; target (many) is on the right):
    //      * At most, there will be one one-to-many relationship instance between any two
    //        instances top-level instances.
    //      * All embedded instances (collections or single property items) will only ever have
    //        one one-to-one relationship instance to any other instance - and the same goes
    //        for top-level instances.
    //
    public static class IsmRelationshipHelper
    {
        // This is a means for IsmTypes to own IsmInfoModel. That class sets this
        // property to a delegate to do the actual find relationship instance from its
        // "relateds" collection.
        private static ExternalFindRelationshipDelegate m_findRelationshipInstanceDelegate;
        /// <summary>
        /// When this is non-null, every relationship lookup in this class goes to it instead of the
        /// instance's own relationship collection. It is static, so one assignment affects all
        /// later calls from any model.
        /// </summary>
        public static ExternalFindRelationshipDelegate FindRelationshipInstanceDelegate
        {
            get { return m_findRelationshipInstanceDelegate; }
            set { m_findRelationshipInstanceDelegate = value; }
        }

        // Creates the name of the underlying IECRelationshipClass.
        public static string CreateRelationshipClassName(string ismTypeName, string ismPropertyName)
        {
            // Use any desired strategy to create a name for the relationship class from the
            // IsmType name and the property name.
            string name = "Ism" + ismTypeName + "_" + ismPropertyName;
            // Example: type "Beam" and property "Supports" give "IsmBeam_Supports".
            // GetRelationshipClass can only find the result if the ISM schema has a class with
            // exactly this name.
            return name;
        }

        #region one-to-one and one-to-many get/set relationship

        /// <summary>
        /// Looks up the class by name in the ISM schema and casts it. A name that resolves to an
        /// ECClass that is not a relationship class makes the cast throw InvalidCastException.
        /// </summary>
        private static IECRelationshipClass GetRelationshipClass(string relationshipClassName)
        {
            IECSchema ecSchema = IsmSchema.GetSchema();
            IECRelationshipClass relationshipClass = (IECRelationshipClass)ecSchema[relationshipClassName];
            return relationshipClass;
        }

        // Finds the relationship instance and returns the source or target instance,
        // according to the direction enum.
        // Caller passes relationship class name and key direction.
        public static IECInstance GetRelationship(string relationshipClassName, RelatedInstanceDirection keyDirection,
            IECInstance keyInstance, IsmModel ismModel)
        {
            // FindRelationshipInstance raises an internal error when more than one relationship
            // matches. This getter therefore only suits ends that hold at most one relationship of
            // the class.
            IECRelationshipInstance relationship = FindRelationshipInstance(relationshipClassName, keyInstance, keyDirection, ismModel);
            if (relationship == null)
                return null;
            // Forward means the key instance is the source, so the other end is the target.
            // Backward means the key is the target, so the source is returned.
            if (keyDirection == RelatedInstanceDirection.Forward)
                return relationship.Target;
            // else backward - return the source 
            return relationship.Source;
        }

        /// <summary>
        /// Reuses the single relationship found for the key instance. When only the partner
        /// changes, the same relationship object and its InstanceId are kept and just rewired. A
        /// null partner removes it, and an unchanged pair returns at once.
        /// </summary>
        public static void SetRelationship(string relationshipClassName, RelatedInstanceDirection keyDirection,
            IECInstance keyInstance, IECInstance otherInstance, IsmModel ismModel)
        {
            IECInstance sourceInstance;
            IECInstance targetInstance;
            if (keyDirection == RelatedInstanceDirection.Forward)
            {
                sourceInstance = keyInstance;
                targetInstance = otherInstance;
            }
            else
            {
                sourceInstance = otherInstance;
                targetInstance = keyInstance;
            }

            // The lookup uses the key instance alone, so a relationship that still points at a
            // different partner is found here and rewired below rather than duplicated.
            IECRelationshipInstance relationship = FindRelationshipInstance(relationshipClassName, keyInstance, keyDirection, ismModel);

            // Reference equality: another instance object for the same element counts as a change
            // and goes on to ResetRelationship.
            if ( relationship != null && relationship.Source == sourceInstance 
                                      && relationship.Target == targetInstance)
                return; // no change necessary

            if (sourceInstance == null || targetInstance == null)
            {
                // remove the relationship (if any)
                RemoveRelationship(relationship, keyInstance);
                return;
            }

            if (relationship == null)
            {
                // create the relationship instance
                IECRelationshipClass relationshipClass = GetRelationshipClass(relationshipClassName);
                // A freshly created relationship has no ends yet. ResetRelationship sees null old
                // ends, treats both ends as changed and skips the before-read for them.
                relationship = (IECRelationshipInstance)relationshipClass.CreateInstance();
                // A relationship is identified as every instance of the model is, so it can be written to a TXR.
                ((IECInstance)relationship).InstanceId = System.Guid.NewGuid().ToString();
            }

            // set the relationship
            ResetRelationship(relationship, sourceInstance, targetInstance, keyInstance);
            return;
        }

        //  Required for:
        //  Assembly/Part one parent to many children. Need all to refresh properly.
        //  Also need to selectively notify all but the column being changed.
        //  Ex:
        //  Dragging a column from one member to another must notify each member, but
        //  be careful to not notify the group of anything (no sense). And not notify
        //  the column that is being reset because it is "already" connected as visible in
        //  its own property grid.

        public static List<IECInstance> GetRelationships(string relationshipClassName, 
            RelatedInstanceDirection keyDirection, IECInstance keyInstance, IsmModel ismModel)
        {
            // Returns null, not an empty list, when nothing is found, so callers must check for
            // null. The order of the returned ends follows the order of the relationships found.
            IList<IECRelationshipInstance> relationships = FindRelationshipInstances(
                relationshipClassName, keyInstance, keyDirection, ismModel);
            if (relationships == null || relationships.Count == 0)
                return null;

            List<IECInstance> otherInstances = new List<IECInstance>( relationships.Count );
            foreach (IECRelationshipInstance relationship in relationships)
            {
                if ( keyDirection == RelatedInstanceDirection.Forward )
                    otherInstances.Add( relationship.Target );
                else
                    otherInstances.Add( relationship.Source );
            }
            return otherInstances;
        }

        public static void SetRelationships(string relationshipClassName,
            RelatedInstanceDirection keyDirection, IECInstance keyInstance, 
            IList<IECInstance> otherInstances, IsmModel ismModel)
        {
            // The key instance becomes the source of every relationship kept or created below, and
            // otherInstances replaces the whole current set. Targets already linked keep their
            // relationship objects.
            IList<IECRelationshipInstance> oldRelationships = FindRelationshipInstances(
                relationshipClassName, keyInstance, keyDirection, ismModel);

            IECInstance sourceInstance = keyInstance;
            // After this, ResetRelationshipInstances always gets a list whose Count it can read.
            // With an empty list, every old relationship is detached.
            IsmUtilities.CreateListIfNull(ref otherInstances);
            ResetRelationshipInstances(relationshipClassName, oldRelationships, 
                sourceInstance, otherInstances, ismModel);
        }

        // Finds the IECRelationshipInstance that corresponds to the keyInstance, direction,
        // and relationshipClass. Will throw if there are more than one matching relationship instance.
        private static IECRelationshipInstance FindRelationshipInstance( string relationshipClassName,
            IECInstance instance, RelatedInstanceDirection direction, IsmModel ismModel)
        {
            IList<IECRelationshipInstance> relationships = FindRelationshipInstances(
                relationshipClassName, instance, direction, ismModel);
            if (relationships == null || relationships.Count == 0)
                return null;
            // More than one match breaks the class's assumption of a single relationship per pair.
            // The error message names the class, the instance and the direction to help find the
            // duplicate.
            if (relationships.Count > 1)
                IsmExceptionHelper.ThrowInternalError("Multiple relationship instances - "
                    + "expected only one (" + relationshipClassName + " for " + instance.ToString()
                    + " direction = " + direction.ToString() + ")");
            return relationships[0];
        }

        private static IList<IECRelationshipInstance> FindRelationshipInstances(string relationshipClassName,
            IECInstance instance, RelatedInstanceDirection direction, IsmModel ismModel)
        {
            IECRelationshipClass relationshipClass = GetRelationshipClass(relationshipClassName);

            // The delegate gets the resolved relationship class, not its name, plus the key
            // instance, the direction and the model. Whatever it returns is used unchanged,
            // including null.
            if (FindRelationshipInstanceDelegate != null)
                return FindRelationshipInstanceDelegate(relationshipClass, instance, direction, ismModel);

            IECRelationshipInstanceCollection relatedInstances = instance.GetRelationshipInstances();
            IECClass relatedClass = null;
            // The search is narrowed only by relationship class and direction; relatedClass is
            // passed as null.
            IEnumerable<IECRelationshipInstance> list = relatedInstances.GetRelationshipInstances(relationshipClass, direction, relatedClass);

            // The lazy result is copied into a list. This makes the result countable and
            // indexable, and it stays fixed while ResetRelationshipInstances later removes entries
            // from these same collections in its loop.
            System.Collections.IEnumerator iter = list.GetEnumerator();
            List<IECRelationshipInstance> foundList = new List<IECRelationshipInstance>();
            while (iter.MoveNext())
            {
                IECRelationshipInstance instanceOther = (IECRelationshipInstance)iter.Current;
                foundList.Add( instanceOther );
            }
            return foundList;
        }

        #endregion one-to-one and one-to-many get/set relationship

        #region "shared" helpers

        /// <summary>
        /// Detaches the relationship from both ends' collections and notifies every end except
        /// dontNotifyInstance. RawReset with null only removes the relationship from the
        /// collections; it does not assign Source or Target, so the relationship object still
        /// refers to its old ends afterward.
        /// </summary>
        private static void RemoveRelationship(IECRelationshipInstance relationship, IECInstance dontNotifyInstance)
        {
            if (relationship == null)
                return;
            IECInstance source = relationship.Source;
            IECInstance target = relationship.Target;
            object oldSourceValue;
            object oldTargetValue;
            // The values must be read before the raw reset, so that NotifyOfIndirectPropertyChange
            // can pass an old value to compare with the value it reads afterward.
            PrepToNotifyOfIndirectPropertyChange(relationship, source, out oldSourceValue, target, out oldTargetValue, dontNotifyInstance);
            RawResetSource(relationship, null);
            RawResetTarget(relationship, null);
            NotifyOfIndirectPropertyChange(relationship, source, oldSourceValue, target, oldTargetValue, dontNotifyInstance);
        }

        /// <summary>
        /// Both out values start as null. An end is read only when it is non-null, is not
        /// dontNotifyInstance, and the relationship class attributes name a property for that side.
        /// Otherwise its value stays null and is never used.
        /// </summary>
        private static void PrepToNotifyOfIndirectPropertyChange(IECRelationshipInstance relationship, 
            IECInstance source, out  object currentSourceValue, 
            IECInstance target, out object currentTargetValue, 
            IECInstance dontNotifyInstance)
        {
            currentSourceValue = null;
            currentTargetValue = null;
            String sourceProperty;
            String targetProperty;
            string sourcePropertyDisplayLabel;
            string targetPropertyDisplayLabel;
            GetRelationshipProperties(relationship, out sourceProperty, out targetProperty, 
                out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);
            // These guards must match those in NotifyOfIndirectPropertyChange, so that each end
            // read here is the same end notified later with this value as its old value.
            if (source != null && source != dontNotifyInstance && sourceProperty != null)
            {
                IsmObject ismSource = IsmWrapper.IsmObjectFromEcInstance(source);
                IsmPropertyInfo propertyInfo = ismSource.GetPropertyInfo(sourceProperty);
                // ForceGetProperty is called on the wrapped IsmObject, so the value comes from the
                // ISM property that shows this relationship end.
                currentSourceValue = propertyInfo.ForceGetProperty(ismSource as IsmPropertyHolder);
            }
            if (target != null && target != dontNotifyInstance && targetProperty != null)
            {
                IsmObject ismTarget = IsmWrapper.IsmObjectFromEcInstance(target);
                IsmPropertyInfo propertyInfo = ismTarget.GetPropertyInfo(targetProperty);
                currentTargetValue = propertyInfo.ForceGetProperty(ismTarget as IsmPropertyHolder);
            }
        }

        /// <summary>
        /// Reads each end's property again after the raw change and raises
        /// PropertyChangedIndirectly with the saved old value and the new one. The guards are the
        /// same as in PrepToNotifyOfIndirectPropertyChange, using the property names of this
        /// relationship's class.
        /// </summary>
        private static void NotifyOfIndirectPropertyChange(IECRelationshipInstance relationship,
            IECInstance source, object oldSourceValue,
            IECInstance target, object oldTargetValue,
            IECInstance dontNotifyInstance)
        {
            String sourceProperty;
            String targetProperty;
            string sourcePropertyDisplayLabel;
            string targetPropertyDisplayLabel;
            GetRelationshipProperties(relationship, out sourceProperty, out targetProperty, 
                out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);
            if (source != null && source != dontNotifyInstance && sourceProperty != null)
            {
                IsmObject ismSource = IsmWrapper.IsmObjectFromEcInstance(source);
                IsmPropertyInfo propertyInfo = ismSource.GetPropertyInfo(sourceProperty);
                object newSourceValue = propertyInfo.ForceGetProperty(ismSource as IsmPropertyHolder);
                // Called without comparing the old and new values, so an unchanged value is still
                // reported. Any filtering is up to PropertyChangedIndirectly.
                ismSource.PropertyChangedIndirectly(propertyInfo, oldSourceValue, newSourceValue);
            }
            if (target != null && target != dontNotifyInstance && targetProperty != null)
            {
                IsmObject ismTarget = IsmWrapper.IsmObjectFromEcInstance(target);
                IsmPropertyInfo propertyInfo = ismTarget.GetPropertyInfo(targetProperty);
                object newTargetValue = propertyInfo.ForceGetProperty(ismTarget as IsmPropertyHolder);
                ismTarget.PropertyChangedIndirectly(propertyInfo, oldTargetValue, newTargetValue);
            }
        }

        /// <summary>
        /// Rewires an existing relationship to new ends in a fixed order. All ends are wrapped, old
        /// and new values are read, both ends are rewired, then old ends are notified before new
        /// ends. An end that stays the same is read and notified twice, once as old and once as
        /// new, unless it is dontNotify.
        /// </summary>
        private static void ResetRelationship(IECRelationshipInstance relationship, IECInstance newSource, IECInstance newTarget, IECInstance dontNotify)
        {
            if (newSource == null || newTarget == null)
            {
                RemoveRelationship(relationship, dontNotify);
                return;
            }
            // just in case the ism object is not constructed yet, construct it now so the following
            // events work when needed
            IsmObject ismNewSource = IsmWrapper.IsmObjectFromEcInstance(newSource);
            IsmObject ismNewTarget = IsmWrapper.IsmObjectFromEcInstance(newTarget);

            IECInstance oldSource = relationship.Source;
            IECInstance oldTarget = relationship.Target;
            // A relationship with no source, such as one just created, skips wrapping its old
            // ends. Its old target is not wrapped here either.
            if (oldSource != null)
            {
                // just in case the ism object is not constructed yet, construct it now so the following
                // events work when needed
                IsmObject ismOldSource = IsmWrapper.IsmObjectFromEcInstance(oldSource);
                IsmObject ismOldTarget = IsmWrapper.IsmObjectFromEcInstance(oldTarget);
            }

            // Reference comparisons, matching the ones RawResetSource and RawResetTarget make.
            bool sourceChanged = (oldSource != newSource);
            bool targetChanged = (oldTarget != newTarget);

            // is there really a change?
            if (!sourceChanged && !targetChanged)
                return; // no work to be done - no changes to valid oldSource and newSource

            object oldSourceValue;
            object oldTargetValue;
            PrepToNotifyOfIndirectPropertyChange(relationship, oldSource, out  oldSourceValue, oldTarget, out oldTargetValue, dontNotify);
            object newSourceValue;
            object newTargetValue;
            // Both reads must finish before either raw reset. Otherwise the values recorded as old
            // for the new ends would already reflect the new link.
            PrepToNotifyOfIndirectPropertyChange(relationship, newSource, out newSourceValue, newTarget, out newTargetValue, dontNotify);
            RawResetSource(relationship, newSource);
            RawResetTarget(relationship, newTarget);
            NotifyOfIndirectPropertyChange(relationship, oldSource, oldSourceValue, oldTarget, oldTargetValue, dontNotify);
            NotifyOfIndirectPropertyChange(relationship, newSource, newSourceValue, newTarget, newTargetValue, dontNotify);
        }

        /// <summary>
        /// Does nothing when the source is the same reference. Otherwise it removes the
        /// relationship from the old source's collection and, for a non-null new source, assigns
        /// Source and adds the relationship to that source's collection. No notification is raised
        /// here.
        /// </summary>
        private static void RawResetSource(IECRelationshipInstance relationship, IECInstance newSource)
        {
            IECInstance oldSource = relationship.Source;
            if (oldSource == newSource)
                return;

            if (oldSource != null)
                oldSource.GetRelationshipInstances().Remove(relationship);

            if (newSource != null)
            {
                relationship.Source = newSource;
                newSource.GetRelationshipInstances().Add(relationship);
            }
        }

        private static void RawResetTarget(IECRelationshipInstance relationship, IECInstance newTarget)
        {
            IECInstance oldTarget = relationship.Target;
            if (oldTarget == newTarget)
                return;

            if (oldTarget != null)
                oldTarget.GetRelationshipInstances().Remove(relationship);

            if (newTarget != null)
            {
                relationship.Target = newTarget;
                newTarget.GetRelationshipInstances().Add(relationship);
            }
        }

        /// <summary>
        /// Moves the relationship to a new source without any PropertyChangedIndirectly
        /// notification. First it looks in newSource's collection for a relationship of the same
        /// class whose ends carry the same Id values as the old source and target. If one is found,
        /// it is taken out of both its ends' collections and its Source is set to oldSource, but it
        /// is not added back to any collection.
        /// </summary>
        public static void RawSwapRelationshipViaSource(IECRelationshipInstance relationship, IECInstance newSource, IsmModel ismModel)
        {
            IECInstance oldSource = relationship.Source;
            IECInstance target = relationship.Target;

            // handle match
            IECRelationshipInstance matchingRelationship = FindMatchingRelationship(
                newSource.GetRelationshipInstances(), relationship.ClassDefinition as IECRelationshipClass, oldSource, target);
            if (matchingRelationship != null)
            {
                IECInstance matchingSource = matchingRelationship.Source;
                IECInstance matchingTarget = matchingRelationship.Target;
                matchingSource.GetRelationshipInstances().Remove(matchingRelationship);
                matchingTarget.GetRelationshipInstances().Remove(matchingRelationship);
                matchingRelationship.Source = oldSource;
            }

            // reset
            oldSource.GetRelationshipInstances().Remove(relationship);
            target.GetRelationshipInstances().Remove(relationship);
            relationship.Source = newSource;
            newSource.GetRelationshipInstances().Add(relationship);
            target.GetRelationshipInstances().Add(relationship);
        }

        /// <summary>
        /// Same as RawSwapRelationshipViaSource, with the roles swapped. Any matching relationship
        /// of the same class in newTarget's collection is taken out of both its ends' collections
        /// and pointed at oldTarget, then this relationship is moved to newTarget without
        /// notifications.
        /// </summary>
        public static void RawSwapRelationshipViaTarget(IECRelationshipInstance relationship, IECInstance newTarget, IsmModel ismModel)
        {
            IECInstance source = relationship.Source;
            IECInstance oldTarget = relationship.Target;

            // handle match
            IECRelationshipInstance matchingRelationship = FindMatchingRelationship(
                newTarget.GetRelationshipInstances(), relationship.ClassDefinition as IECRelationshipClass, source, oldTarget);
            if (matchingRelationship != null)
            {
                IECInstance matchingSource = matchingRelationship.Source;
                IECInstance matchingTarget = matchingRelationship.Target;
                matchingSource.GetRelationshipInstances().Remove(matchingRelationship);
                matchingTarget.GetRelationshipInstances().Remove(matchingRelationship);
                matchingRelationship.Target = oldTarget;
            }

            // reset
            source.GetRelationshipInstances().Remove(relationship);
            oldTarget.GetRelationshipInstances().Remove(relationship);
            relationship.Target = newTarget;
            source.GetRelationshipInstances().Add(relationship);
            newTarget.GetRelationshipInstances().Add(relationship);
        }

        /// <summary>
        /// Matches by the string value of each end's "Id" property, not by reference, so different
        /// instance objects for the same element still match. The source Id is checked first, then
        /// the target Id, then the class name, and the first relationship that passes all three is
        /// returned.
        /// </summary>
        private static IECRelationshipInstance FindMatchingRelationship(IECRelationshipInstanceCollection relationships,
            IECRelationshipClass relationshipClass, IECInstance source, IECInstance target)
        {
            string sourceId = source["Id"].StringValue;
            string targetId = target["Id"].StringValue;
            foreach (IECRelationshipInstance relationship in relationships)
            {
                string rSourceId = relationship.Source["Id"].StringValue;
                if (rSourceId != sourceId)
                    continue;
                string rTargetId = relationship.Target["Id"].StringValue;
                if (rTargetId != targetId)
                    continue;
                if (relationship.ClassDefinition.Name != relationshipClass.Name)
                    continue;
                return relationship;
            }
            return null;
        }

        // We want to
        //      1. re-use existing relationships that change their target
        //      2. remove relationships that no longer live
        //      3. add new relationships where needed
        private static void ResetRelationshipInstances(string relationshipClassName,
            IList<IECRelationshipInstance> oldRelationships, 
            IECInstance sourceInstance, IList<IECInstance> targetInstances, IsmModel ismModel)
        {
            // The source is the instance whose property is being set, so only target ends get
            // gained or lost notifications.
            IECInstance dontNotifyInstance = sourceInstance;

            // handle swap "property has changed indirectly" issues
            string sourceProperty;
            string targetProperty;
            string sourcePropertyDisplayLabel;
            string targetPropertyDisplayLabel;
            GetRelationshipProperties(GetRelationshipClass(relationshipClassName),
                out sourceProperty, out targetProperty, 
                out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);

            // all instances must be wrapped.
            // test has shown that trying to fix things when source is not wrapped will fail.
            IsmObject ismSource = IsmWrapper.IsmObjectFromEcInstance(sourceInstance);

            IECRelationshipClass relationshipClass = GetRelationshipClass(relationshipClassName);

            // index matches up target instances with new relationship instances
            // needed to eventually add new relationship instances.
            // needed to notify after add.
            int count = targetInstances.Count;
            // One slot per position in targetInstances. Example: old targets [B, C], new list [C,
            // D]. B's relationship is detached with a notification, C's is kept in slot 0 without
            // one, and slot 1 stays empty, so a new relationship to D is created below.
            List<IECRelationshipInstance> indexedRelationships = new List<IECRelationshipInstance>( count );
            for (int i = 0; i < count; i++)
                indexedRelationships.Add(null);

            foreach (IECRelationshipInstance oldRelationship in oldRelationships)
            {
                IECInstance oldSourceInstance = oldRelationship.Source;
                IECInstance oldTargetInstance = oldRelationship.Target;

                // IndexOf returns the first position with an equal target. Old relationships to
                // the same target all land in that one slot, each replacing the last. A target
                // listed twice in the new list leaves its second slot empty, so a second
                // relationship is created for it.
                int index = targetInstances.IndexOf(oldTargetInstance);
                if (index == -1)
                {
                    object oldSourceValue;
                    object oldTargetValue;
                    PrepToNotifyOfIndirectPropertyChange(oldRelationship, 
                        sourceInstance, out oldSourceValue, oldTargetInstance, out oldTargetValue, dontNotifyInstance);
                    RawResetSource(oldRelationship, null);
                    RawResetTarget(oldRelationship, null);
                    NotifyOfIndirectPropertyChange(oldRelationship, oldSourceInstance, oldSourceValue, 
                        oldTargetInstance, oldTargetValue, dontNotifyInstance);
                    // A detached relationship gets no slot, so it is not counted as reused below.
                    continue;
                }
                indexedRelationships[index] = oldRelationship;
            }

            // now re-use and add
            for (int i = 0, count2 = targetInstances.Count; i < count2; i++)
            {
                // A filled slot holds a kept relationship whose target is unchanged, so it needs
                // no rewiring or notification.
                if (indexedRelationships[i] != null)
                    continue;

                // "re-"use failed - we must add a new one
                IECInstance newSource = sourceInstance;
                IECInstance newTarget = targetInstances[i];
                // Each new relationship gets a fresh Guid InstanceId, just like those created in
                // SetRelationship.
                IECRelationshipInstance newRelationship = (IECRelationshipInstance)relationshipClass.CreateInstance();
                ((IECInstance)newRelationship).InstanceId = System.Guid.NewGuid().ToString();
                object oldSourceValue;
                object oldTargetValue;
                // The target's value is read before the link exists, so its notification reports
                // the value from before the new relationship. The source is skipped as the
                // don't-notify instance.
                PrepToNotifyOfIndirectPropertyChange(newRelationship, 
                    newSource, out oldSourceValue, newTarget, out oldTargetValue, dontNotifyInstance);
                RawResetSource(newRelationship, newSource);
                RawResetTarget(newRelationship, newTarget);
                NotifyOfIndirectPropertyChange(newRelationship, 
                    newSource, oldSourceValue, newTarget, oldTargetValue, dontNotifyInstance);
                indexedRelationships[i] = newRelationship;
            }
        }

        #endregion "shared" helpers

        #region exported helpers

        // Converts a relationship to an IsmInstance - finds the
        // source or target instance based on where the instance is
        // located in that relationship
        public static IECInstance GetOtherInstance(IECRelationshipInstance relationship, IECInstance instance)
        {
            // Reference comparisons. For a relationship whose source and target are the same
            // instance, the target is returned, which is that same instance. An instance that is
            // neither end goes to IsmExceptionHelper.Throw.
            if (relationship.Source == instance)
                return relationship.Target;
            if (relationship.Target == instance)
                return relationship.Source;
            IsmExceptionHelper.Throw( new Exception("instance is neither Source nor Target in GetOtherInstance"));
            return null;
        }

        public static void RemoveAllRelationshipsAndNotifyAll(IECInstance instance)
        {
            // The relationships are copied into a list first, because RemoveRelationship removes
            // entries from this instance's collection while the loop runs.
            List<IECRelationshipInstance> list = GetAllRelationships(instance);
            foreach (IECRelationshipInstance relationship in list)
            {
                // Null means nothing is skipped, so the instance itself and every partner get
                // indirect property change notifications.
                RemoveRelationship(relationship, null);
            }
        }

        public static List<IECRelationshipInstance> GetAllRelationships(IECInstance instance)
        {
            // Returns a list copy of the instance's relationship collection, so callers can change
            // the collection while looping over the result.
            IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();
            List<IECRelationshipInstance> list = new List<IECRelationshipInstance>();
            foreach (IECRelationshipInstance relationship in relationships)
            {
                list.Add(relationship);
            }
            return list;
        }

        public static void GetRelationshipProperties(IECRelationshipInstance relationship, 
            out string sourceProperty, out string targetProperty,
            out string sourcePropertyDisplayLabel, out string targetPropertyDisplayLabel)
        {
            // Uses the relationship's own class, cast with as. A class that is not a relationship
            // class passes null on.
            IECRelationshipClass relationshipClass = relationship.ClassDefinition as IECRelationshipClass;
            GetRelationshipProperties(relationshipClass, 
                out sourceProperty, out targetProperty,
                out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);
        }

        public static void GetRelationshipProperties(string relationshipClassName, 
            out string sourceProperty, out string targetProperty,
            out string sourcePropertyDisplayLabel, out string targetPropertyDisplayLabel)
        {
            IECSchema ecSchema = IsmSchema.GetSchema();
            // The class is cast with as, so a class that is not a relationship class passes null
            // to the private overload.
            IECClass ecClass = (IECClass)ecSchema[relationshipClassName];
            IECRelationshipClass relationshipClass = ecClass as IECRelationshipClass;
            GetRelationshipProperties(relationshipClass, out sourceProperty, 
                out targetProperty, out sourcePropertyDisplayLabel, out targetPropertyDisplayLabel);
        }

        private static void GetRelationshipProperties(IECRelationshipClass relationshipClass,
            out string sourceProperty, out string targetProperty,
            out string sourcePropertyDisplayLabel, out string targetPropertyDisplayLabel)
        {
            // The names come from the relationship class's ISM attributes through
            // IsmEcAttributeFactory. A null property name makes
            // PrepToNotifyOfIndirectPropertyChange and NotifyOfIndirectPropertyChange skip that
            // end.
            IIsmRelationshipAttributes relationshipAttributes = IsmEcAttributeFactory.Get(relationshipClass);
            sourceProperty = relationshipAttributes.SourcePropertyName;
            targetProperty = relationshipAttributes.TargetPropertyName;
            sourcePropertyDisplayLabel = relationshipAttributes.SourcePropertyDisplayLabel;
            targetPropertyDisplayLabel = relationshipAttributes.TargetPropertyDisplayLabel;
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method and their argument expressions are
        /// dropped from builds without the DEBUG symbol. It asserts that every relationship's
        /// Source is the same reference as source.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_ConfirmRelationshipsSource(IList<IECRelationshipInstance> relationships, IECInstance source)
        {
            foreach (IECRelationshipInstance relationship in relationships)
                Debug.Assert(relationship.Source == source);
        }

        [Conditional("DEBUG")]
        public static void Debug_ValidateRelationship(IECRelationshipInstance relationship)
        {
        }

        [Conditional("DEBUG")]
        private static void Debug_ValidateRelationships(IList<IECRelationshipInstance> relationships)
        {
            foreach (IECRelationshipInstance relationship in relationships)
            {
            }
        }

        [Conditional("DEBUG")]
        private static void Debug_ValidateRelationship(IECRelationshipClass relationshipClass)
        {
        }

        // this check may fail if the instances are not wrapped enough to detect wraps.
        [Conditional("DEBUG")]
        private static void Debug_ValidateRelationship(IECRelationshipClass relationshipClass,
            IECRelationshipInstance relationship)
        {
            // Reads the IsmRelationshipAttributes custom attribute before the null check on the
            // relationship. For each end that is already wrapped and whose property name attribute
            // is set, it then asks for the wrapped IsmObject.
            IECInstance attributes = relationshipClass.GetCustomAttributes("IsmRelationshipAttributes");
            IECPropertyValue pv_sourcePropertyName = attributes["SourcePropertyName"];
            IECPropertyValue pv_targetPropertyName = attributes["TargetPropertyName"];

            if (relationship == null)
                return;

            IECInstance source = relationship.Source;
            IECInstance target = relationship.Target;
            if (source != null
                && IsmWrapper.IsInstanceWrapped(source)
                && pv_sourcePropertyName != null && !pv_sourcePropertyName.IsNull)
            {
                IsmObject testSource = IsmWrapper.IsmObjectFromEcInstance(source);
            }
            if (target != null
                && IsmWrapper.IsInstanceWrapped(target)
                && pv_targetPropertyName != null && !pv_targetPropertyName.IsNull)
            {
                IsmObject testTarget = IsmWrapper.IsmObjectFromEcInstance(target);
            }
        }

        #endregion exported helpers
    }
}
