/*
 * Keeps a cache of relationship instances that also files each one under its source instance and
 * under its target instance, so the relationships at either end of an instance can be found by
 * key. Add stores the instance in the base cache and then appends it to the sourceIndex and
 * targetIndex lists. Remove takes the cached copy back out of both lists and then out of the base
 * cache. For relationship classes with order id properties, each per-end list is kept ascending by
 * that integer id. AddOrderedRelationship places the instance either just before a recorded next
 * instance or by binary search on its id, and AdjustOrderIds then repairs ids from the placed
 * entry onward, renumbering the whole list when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.MyComputerECPlugin;
using Bentley.ECObjects.Schema;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Cache descriptor for EC relationship classes.
    /// </summary>
    internal class RelationshipClassCacheDescriptor : CacheDescriptor
        {
        /// <summary>
        /// Maps the qualified string of a source instance to the relationships that have it as
        /// source; for ordered classes the list is ascending by source order id. A key is dropped
        /// when its list empties.
        /// </summary>
        public Dictionary<string, List<IECInstance>> sourceIndex = new Dictionary<string, List<IECInstance>>();

        /// <summary>
        /// Counterpart of sourceIndex keyed by target instance; for ordered classes the list is
        /// ascending by target order id.
        /// </summary>
        public Dictionary<string, List<IECInstance>> targetIndex = new Dictionary<string, List<IECInstance>>();

        /// <summary>
        /// Gap between neighbouring order ids, which leaves room to insert between them without
        /// renumbering: between 1000 and 2000 an entry can take 1500.
        /// </summary>
        private const int OrderIdIncrement = 1000;

        /// <summary>
        /// Construct a unique identifier based on the specified relationship instance's class
        /// name and instance Id.
        /// </summary>
        /// <param name="instance">EC instance</param>
        /// <returns>A unique identifier</returns>
        public static string GetQualifiedInstanceString(IECInstance instance)
            {
            // The result is the key for sourceIndex and targetIndex; because the class name is
            // part of it, instances with equal InstanceId in differently named classes get
            // different keys.
            return InstanceCache.GetQualifiedName(instance.ClassDefinition) + ":" +
                instance.InstanceId;
            }
        /// <summary>
        ///  Add an ECRelationshipInstance to the cache.
        /// </summary>
        public override void Add(IECInstance relInstance)
            {
            // Add the relationship instance itself.
            base.Add(relInstance);

            // Add both source and target instance as indexed list.
            var instance = (IECRelationshipInstance)relInstance;
            String orderIdSourceProperty, orderIdTargetProperty;
            // Both calls must succeed; a class that supports ordering but yields no order id
            // property names is indexed unordered below.
            if (OrderedECRelationshipHelper.SupportsOrderedRelationships((IECRelationshipClass) instance.ClassDefinition) &&
                OrderedECRelationshipHelper.GetOrderIdProperties((IECRelationshipClass) instance.ClassDefinition, out orderIdSourceProperty, out orderIdTargetProperty))
                {
                AddOrderedRelationship(instance, orderIdSourceProperty, orderIdTargetProperty);
                }
            else
                {
                string sourceId = GetQualifiedInstanceString(instance.Source);
                // A repeated Add of an instance the list already contains, judged by List.Contains
                // and so by Equals, does not list it twice.
                if (sourceIndex.ContainsKey(sourceId))
                    {
                    if (!sourceIndex[sourceId].Contains(instance))
                        {
                        sourceIndex[sourceId].Add(instance);
                        }
                    }
                else
                    {
                    // The first relationship seen for this source creates its list.
                    List<IECInstance> list = new List<IECInstance>();
                    list.Add(instance);
                    sourceIndex[sourceId] = list;
                    }

                string targetId = GetQualifiedInstanceString(instance.Target);
                if (targetIndex.ContainsKey(targetId))
                    {
                    if (!targetIndex[targetId].Contains(instance))
                        {
                        targetIndex[targetId].Add(instance);
                        }
                    }
                else
                    {
                    List<IECInstance> list = new List<IECInstance>();
                    list.Add(instance);
                    targetIndex[targetId] = list;
                    }
                }
            }
        /// <summary>
        /// Remove an ECRelationshipInstance from the cache.
        /// </summary>
        public override void Remove(IECInstance instanceToRemove)
            {
            IECInstance removedInstance;
            // The cached instance found by InstanceId is used rather than the argument, so the
            // index keys come from the endpoints stored at add time; an id not in the cache makes
            // the call do nothing.
            if (!instanceList.TryGetValue(instanceToRemove.InstanceId, out removedInstance))
                return;

            IECRelationshipInstance inst = removedInstance as IECRelationshipInstance;

            string id = GetQualifiedInstanceString(inst.Source);
            if (sourceIndex.ContainsKey(id))
                {
                sourceIndex[id].Remove(removedInstance);
                // Empty lists are removed so an instance with no remaining relationships has no
                // key.
                if (sourceIndex[id].Count == 0)
                    {
                    sourceIndex.Remove(id);
                    }
                }

            id = GetQualifiedInstanceString(inst.Target);
            if (targetIndex.ContainsKey(id))
                {
                targetIndex[id].Remove(removedInstance);
                if (targetIndex[id].Count == 0)
                    {
                    targetIndex.Remove(id);
                    }
                }

            base.Remove(inst);
            }

        
        /// <summary>
        /// Places an ordered relationship in its source list and its target list, each ordered by
        /// its own order id property.
        /// </summary>
        private void AddOrderedRelationship(IECRelationshipInstance instance, String orderIdSourceProperty, String orderIdTargetProperty)
            {
            IECRelationshipInstance sourceNextInstance = null;
            IECRelationshipInstance targetNextInstance = null;
            // The next-instance markers are read before being removed from the instance, so they
            // can still steer placement below.
            if (instance.ExtendedData.Count > 0)
                {
                // This is an update operation. Get rid of NextSourceInstance and NextTargetInstance properties and reinsert at correct location.
                sourceNextInstance = OrderedECRelationshipHelper.GetNextRelationshipInstance(instance, OrderedECRelationshipHelper.OrderEnd.Source);
                targetNextInstance = OrderedECRelationshipHelper.GetNextRelationshipInstance(instance, OrderedECRelationshipHelper.OrderEnd.Target);
                OrderedECRelationshipHelper.RemoveNextRelationshipInstance(instance, OrderedECRelationshipHelper.OrderEnd.Source);
                OrderedECRelationshipHelper.RemoveNextRelationshipInstance(instance, OrderedECRelationshipHelper.OrderEnd.Target);
                }
            // Without markers both passes get null and place the instance by its order id value.
            OrderRelationshipInstance(instance, sourceNextInstance, orderIdSourceProperty, true);
            OrderRelationshipInstance(instance, targetNextInstance, orderIdTargetProperty, false);
            }
        /// <summary>
        /// Puts instance into the list for one end (source when processSource is true, else target)
        /// and keeps that list ascending by orderIdProperty.
        /// </summary>
        private void OrderRelationshipInstance(IECRelationshipInstance instance, IECRelationshipInstance nextInstance, String orderIdProperty, Boolean processSource)
            {
            String containerId;
            Dictionary<string, List<IECInstance>> index;
            if (processSource)
                {
                containerId = GetQualifiedInstanceString(instance.Source);
                index = sourceIndex;
                }
            else
                {
                containerId = GetQualifiedInstanceString(instance.Target);
                index = targetIndex;
                }

            if (index.ContainsKey(containerId))
                {
                // The list with the related instances already exists.
                List<IECInstance> instanceList = index[containerId];
                
                // Check if updated version of instance already exists in list and remove it.
                if (instanceList.Contains(instance))
                    {
                    // Dropping the old entry first keeps an update from leaving the instance
                    // listed twice.
                    instanceList.Remove(instance);
                    }

                // With no next marker the instance's own id decides its slot and AdjustOrderIds is
                // not run on this path.
                if (nextInstance == null)
                    {
                    // Position instance according to the value of its OrderId-property
                    InsertAccordingToOrderId(instanceList, instance, orderIdProperty);
                    }
                else
                    {
                    // Find position of next instance and re-insert our instance at next position.
                    int pos = 0;
                    Boolean nextFound = false;
                    // The break right after Insert is needed: the List enumerator throws if the
                    // loop advanced after the list changed.
                    foreach (var inst in instanceList)
                        {
                        // Matching is by InstanceId, so a different object carrying the same id
                        // still counts as the next instance.
                        if (inst.InstanceId == nextInstance.InstanceId)
                            {
                            instanceList.Insert(pos, instance);
                            nextFound = true;
                            break;
                            }
                        ++pos;
                        }
                    // If the next instance is not in this list, the instance goes last and pos is
                    // set to that slot.
                    if (!nextFound)
                        {
                        instanceList.Add(instance);
                        pos = instanceList.Count - 1;
                        }
                    // Ids are repaired from the new slot onward so the list stays ascending.
                    AdjustOrderIds(instanceList, pos, orderIdProperty);
                    }

                }
            else
                {
                // A first relationship for this end starts a one-entry list; AdjustOrderIds keeps
                // its id if it has one, otherwise gives it 1000.
                List<IECInstance> list = new List<IECInstance>();
                list.Add(instance);
                index[containerId] = list;

                AdjustOrderIds(index[containerId], 0, orderIdProperty);
                }
            }
        /// <summary>
        /// Makes order ids strictly ascending from posInstance onward while changing as few entries
        /// as it can; only id values change, never the list order.
        /// </summary>
        private static void AdjustOrderIds(List<IECInstance> instanceList, int posInstance, String orderIdProperty)
            {
            IECPropertyValue propValue;
            int currentOrderId;
            // Early exits apply only when the entry already has an id that lies strictly between
            // its neighbours' ids, or below the next id at the head, or above the previous id at
            // the tail.
            if ((propValue = instanceList[posInstance].GetPropertyValue(orderIdProperty)) != null)
                {
                // This is an update so we need to check if there is a change needed..
                currentOrderId = propValue.IntValue;
                if (instanceList.Count == 1)
                    return;
                if (posInstance == 0)
                    {
                    int nextOrderId = instanceList[1][orderIdProperty].IntValue;
                    if (currentOrderId < nextOrderId)
                        return;
                    }
                if (posInstance > 0 && posInstance < instanceList.Count - 1)
                    {
                    int prevOrderId = instanceList[posInstance-1][orderIdProperty].IntValue;
                    int nextOrderId = instanceList[posInstance+1][orderIdProperty].IntValue;
                    if (prevOrderId < currentOrderId && currentOrderId < nextOrderId)
                        return; // nothing needs to be done about this.. order ok!
                    }
                if (posInstance == instanceList.Count - 1)
                    {
                    int prevOrderId = instanceList[posInstance - 1][orderIdProperty].IntValue;
                    if (prevOrderId < currentOrderId)
                        return;
                    }
                }

            // prevElemId is the value the walked entry must exceed; at the head it is 0.
            int prevElemId;
            if (posInstance == 0)
                {
                prevElemId = 0;
                }
            else
                {
                prevElemId = instanceList[posInstance - 1].GetPropertyValue(orderIdProperty).IntValue;
                }

            // collisionCount counts consecutive entries already above their predecessor; two in a
            // row end the walk, as later entries are taken to be in order.
            int collisionCount = 0; // How often collision of Id's has happened.
            Boolean mustRenumber = false;
            // Ceiling kept below Int32.MaxValue so predecessor-plus-one bumps stay in range;
            // reaching it forces a full renumber.
            int MaxOrderNumber = Int32.MaxValue - 1000;
            int i;
            for (i = posInstance; i < instanceList.Count; ++i)
                {
                int currentElemId;
                if ((propValue = instanceList[i].GetPropertyValue(orderIdProperty)) != null)
                    {
                    currentElemId = propValue.IntValue;
                    }
                else
                    {
                    // An entry without an id gets predecessor plus 1000, e.g. 3000 after 2000.
                    currentElemId = prevElemId + OrderIdIncrement;
                    instanceList[i][orderIdProperty].IntValue = currentElemId;
                    }
                if (i == 0)
                    {
                    if (instanceList.Count == 1)
                        {
                        instanceList[i][orderIdProperty].IntValue = currentElemId;
                        break;
                        }
                    // A head entry with room under its successor takes half the successor's id,
                    // e.g. 1000 gives 500, and the walk stops.
                    if (instanceList[i+1][orderIdProperty].IntValue > 1)
                        {
                        instanceList[i][orderIdProperty].IntValue = instanceList[i+1][orderIdProperty].IntValue / 2;
                        break;
                        }
                    else
                        {
                        // With a successor id of 1 or less there is no room below, so the head
                        // becomes 1000 and the walk goes on to lift later entries: ids [x, 1,
                        // 2000] end as [1000, 1500, 2000].
                        instanceList[i][orderIdProperty].IntValue = OrderIdIncrement;
                        currentElemId = OrderIdIncrement;
                        collisionCount = 0;
                        prevElemId = currentElemId;
                        }

                    }
                else
                    {
                    if (i > 0 && i < instanceList.Count - 1)
                        {
                        // Intermediate node. Check if it fits between neighbors
                        int nextElemId = instanceList[i+1][orderIdProperty].IntValue;
                        // A middle entry takes the midpoint of its neighbours whenever they differ
                        // by more than one, even if its own value already fit: prev 1000, next
                        // 2000 gives 1500, and the walk stops.
                        if (nextElemId - prevElemId > 1)
                            {
                            instanceList[i][orderIdProperty].IntValue = prevElemId + (nextElemId - prevElemId) / 2;
                            break;
                            }
                        }
                    // Don't allow to become smaller than the predecessor in order Id.
                    if (currentElemId <= prevElemId)
                        {
                        // An entry not above its predecessor is set just above it, e.g. prev 1500
                        // and current 1200 gives 1501; the last entry can only be bumped or
                        // counted, since it skips the midpoint test.
                        currentElemId = prevElemId + 1;
                        instanceList[i][orderIdProperty].IntValue = currentElemId;
                        collisionCount = 0;
                        }
                    else
                        {
                        // Try to fix local messy situation with order Id's.
                        // If this happens too often then do a re-index.
                        ++collisionCount;
                        if (collisionCount >= 2)
                            {
                            break;
                            }
                        }
                    prevElemId = currentElemId;
                    // An id this close to the ceiling stops the walk and marks the list for
                    // renumbering.
                    if (currentElemId + 1 > MaxOrderNumber)
                        {
                        mustRenumber = true;
                        break;
                        }
                    }
                }
            // A walk over more than 500 entries, or a near-overflow, replaces every id with 1000,
            // 2000, 3000 and so on in list order.
            if (i - posInstance > 500 || mustRenumber)
                {
                // Do a complete re-index
                for (i = 0; i < instanceList.Count; ++i)
                    {
                    instanceList[i][orderIdProperty].IntValue = (i + 1) * OrderIdIncrement;
                    }
                }
            return;
            }

        /// <summary>
        /// Insert instance into instanceList according to its OrderId-property value.
        /// 
        /// Assumption: List is sorted by order Id.
        /// </summary>
        private static void InsertAccordingToOrderId(List<IECInstance> instanceList, IECRelationshipInstance instance, String orderIdProperty)
            {
            // This is a new instance or an instance that moved from a different container so it must be placed according to its OrderId property value
            int orderId;
            IECPropertyValue propValue;
            // An instance without an order id is given the last id plus 1000 (1000 for an empty
            // list) and appended, skipping the search.
            if ((propValue = instance.GetPropertyValue(orderIdProperty)) != null)
                {
                orderId = propValue.IntValue;
                }
            else
                {
                // This really shouldn't happen... if the orderID could not be read properly from the relationship instance.
                if (instanceList.Count == 0)
                    {
                    orderId = OrderIdIncrement;
                    }
                else
                    {
                    orderId = ((IECRelationshipInstance)instanceList[instanceList.Count - 1]).GetPropertyValue(orderIdProperty).IntValue + OrderIdIncrement;
                    }
                instance[orderIdProperty].IntValue = orderId;
                instanceList.Add(instance);
                return;
                }
            // Perform binary search to find correct position to insert enabling relationship..
            int left = 0;
            // Binary search over the ascending ids with inclusive bounds left and right.
            int right = instanceList.Count - 1;
            while (left <= right)
                {
                int pos = left + ((right - left) / 2);
                int found = ((IECRelationshipInstance)instanceList[pos]).GetPropertyValue(orderIdProperty).IntValue;
                if (found > orderId)
                    {
                    right = pos - 1;
                    }
                else if (found < orderId)
                    {
                    left = pos + 1;
                    }
                else
                    {
                    // We found a collision when comparing to the new relationship order Id.
                    // So we assign the relationship one beyond the largest id...
                    instance[orderIdProperty].IntValue = ((IECRelationshipInstance)instanceList[instanceList.Count - 1]).GetPropertyValue(orderIdProperty).IntValue + OrderIdIncrement;
                    // An equal id is not shared: the instance gets the last id plus 1000 and goes
                    // at the end, so 2000 in [1000, 2000, 3000] becomes 4000.
                    instanceList.Add(instance);
                    return;
                    }
                }
            // After the loop right + 1 equals left, the first slot whose id exceeds orderId: 2500
            // in [1000, 2000, 3000] goes to index 2.
            if (right + 1 < instanceList.Count)
                instanceList.Insert(right + 1, instance);
            else
                instanceList.Add(instance);
            }
        }
    }
