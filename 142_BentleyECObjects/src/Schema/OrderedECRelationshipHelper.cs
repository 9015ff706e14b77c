using Bentley.Collections;
using Bentley.ECObjects.Instance;
using System;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
{
	/// <summary>
	/// Helper class for ordered relationships.
	/// </summary>
	public class OrderedECRelationshipHelper
	{
		/// <summary>
		/// Name of the custom attribute that marks a relationship as ordered.
		/// </summary>
		public const string CustomAttributeOrderedRelationships = "SupportsOrderedRelationships";

		/// <summary>
		/// Name of the custom attribute property holding the source order id property.
		/// </summary>
		public const string OrderIdSourceProperty = "OrderIdSourceProperty";

		/// <summary>
		/// Name of the custom attribute property holding the target order id property.
		/// </summary>
		public const string OrderIdTargetProperty = "OrderIdTargetProperty";

		/// <summary>
		/// Keys are positions given in walk order from 0 upward. SortedList keeps them ascending,
		/// so the entry at Count - 1 is the tail of the ordered run.
		/// </summary>
		private class RelationshipOrderList : SortedList<uint, IECRelationshipInstance> { }

		/// <summary>
		/// Each accessor stores one named value on a relationship instance. The Source set and the
		/// Target set below are independent, so one instance can be ordered at both ends.
		/// </summary>
		private class RelationshipInstanceSourceOrderIdAccessor : NamedValueAccessor<RelationshipInstanceSourceOrderIdAccessor, object> { }
		private class NextSourceRelationshipInstanceAccessor : NamedValueAccessor<NextSourceRelationshipInstanceAccessor, IECRelationshipInstance> { }
		private class PreviousSourceRelationshipInstanceAccessor : NamedValueAccessor<PreviousSourceRelationshipInstanceAccessor, IECRelationshipInstance> { }
		private class RelationshipInstanceSourceNextOrderListAccessor : Bentley.Collections.NamedValueAccessor<RelationshipInstanceSourceNextOrderListAccessor, RelationshipOrderList> { }
		private class RelationshipInstanceSourceNextOrderListKeyAccessor : Bentley.Collections.NamedValueAccessor<RelationshipInstanceSourceNextOrderListKeyAccessor, uint> { }

		private class RelationshipInstanceTargetOrderIdAccessor : NamedValueAccessor<RelationshipInstanceTargetOrderIdAccessor, object> { }
		private class NextTargetRelationshipInstanceAccessor : NamedValueAccessor<NextTargetRelationshipInstanceAccessor, IECRelationshipInstance> { }
		private class PreviousTargetRelationshipInstanceAccessor : NamedValueAccessor<PreviousTargetRelationshipInstanceAccessor, IECRelationshipInstance> { }
		private class RelationshipInstanceTargetNextOrderListAccessor : NamedValueAccessor<RelationshipInstanceTargetNextOrderListAccessor, RelationshipOrderList> { }
		private class RelationshipInstanceTargetNextOrderListKeyAccessor : NamedValueAccessor<RelationshipInstanceTargetNextOrderListKeyAccessor, uint> { }

		/// <summary>
		/// Specify which end of the relationship is subject to the requested operation
		/// </summary>
		public enum OrderEnd
		{
			/// <summary>
			/// Specifies the source end of the relationship
			/// </summary>
			Source,

			/// <summary>
			/// Specifies the target end of the relationship
			/// </summary>
			Target
		}

		/// <summary>
		/// Gets the next relationship instance
		/// </summary>
		/// <param name="relationshipInstance">The relationship instance to get the next instance for.</param>
		/// <param name="orderEnd">The direction to look for the next relationship instance.</param>
		/// <returns>The next IECRelationshipInstance, or null if it has never been set.</returns>
		/// <exception cref="ArgumentNullException">relationshipInstance is null</exception>
		public static IECRelationshipInstance GetNextRelationshipInstance(IECRelationshipInstance relationshipInstance, OrderEnd orderEnd)
		{
			// ThrowingPolicy.Apply decides how the exception is thrown.
			if (relationshipInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));

			IECRelationshipInstance nextRelationshipInstance = null;
			bool retVal = false;

			if (orderEnd == OrderEnd.Source)
			{
				retVal = NextSourceRelationshipInstanceAccessor.TryGetFrom(relationshipInstance, out nextRelationshipInstance);
			}
			else
			{
				retVal = NextTargetRelationshipInstanceAccessor.TryGetFrom(relationshipInstance, out nextRelationshipInstance);
			}

			// A failed lookup leaves no reliable out value, so null is forced.
			if (!retVal)
			{
				nextRelationshipInstance = null;
			}

			return nextRelationshipInstance;
		}

		/// <summary>
		/// Determines whether or not the relationship has the SupportsOrderedRelationship custom attribute
		/// </summary>
		/// <param name="relationshipClass">
		/// The relationship class to check for the CustomAttribute.
		/// </param>
		/// <returns>
		/// true - if the ECRelationshipClass is an Ordered Relationship.
		/// false - if it is not an Ordered Relationship.
		/// </returns>
		public static bool SupportsOrderedRelationships(IECRelationshipClass relationshipClass)
		{
			if (relationshipClass == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipClass"));

			// The marker class is looked up in the standard custom-attribute schema and compared
			// as a class. GetOrderIdProperties matches by name only.
			IECSchema ecStandardCustomAttributeSchema = Standards.StandardSchemas.Bentley_Standard_CustomAttributes;
			IECClass orderedRelationshipAttribute = ecStandardCustomAttributeSchema.GetClass(OrderedECRelationshipHelper.CustomAttributeOrderedRelationships);
			IECInstance[] customAttributes = relationshipClass.GetCustomAttributes();
			
			if (customAttributes != null)
			{
				foreach (IECInstance attribute in customAttributes)
				{
					if (ECClassHelper.AreEqual(attribute.ClassDefinition, orderedRelationshipAttribute))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the Source Order Id and the Target Order Id for the specified ECRelationshipClass
		/// </summary>
		/// <param name="relationshipClass">The relationship class to get the Order Ids for.</param>
		/// <param name="orderIdSourceProperty">The source order id property that was retrieved: This is a string value.</param>
		/// <param name="orderIdTargetProperty">The target order id property that was retrieved: This is a string value.</param>
		/// <returns>
		/// true - The relationship has a valid SupportsOrderedRelationships custom attribute and Order Id properties were set and retrieved
		/// false - The relationship does not have a valid SupportsOrderedRelationships custom attribute or Order Id properties were not found.
		/// </returns>
		/// <exception cref="ArgumentNullException">relationshipClass is null</exception>
		public static bool GetOrderIdProperties(IECRelationshipClass relationshipClass, out string orderIdSourceProperty, out string orderIdTargetProperty)
		{
			if (relationshipClass == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipClass"));

			IECInstance[] orderedRelationshipAttributes = relationshipClass.GetCustomAttributes();

			orderIdSourceProperty = null;
			orderIdTargetProperty = null;

			if (orderedRelationshipAttributes != null)
			{
				foreach (IECInstance ai in orderedRelationshipAttributes)
				{
					// Attributes are matched by class name only, so a same-named class from any
					// schema also qualifies.
					if (ai.ClassDefinition.Name == CustomAttributeOrderedRelationships)
					{
						foreach (IECPropertyValue pv in ai)
						{
							if (pv.AccessString == OrderedECRelationshipHelper.OrderIdSourceProperty)
							{
								// The attribute value names a property on the relationship class.
								// It is accepted only if that property exists and is string-typed.
								IECProperty property = relationshipClass[pv.StringValue];

								if (property != null && property.Type == ECObjects.StringType)
								{
									orderIdSourceProperty = pv.StringValue;
								}
							}
							else if (pv.AccessString == OrderedECRelationshipHelper.OrderIdTargetProperty)
							{
								IECProperty property = relationshipClass[pv.StringValue];

								if (property != null && property.Type == ECObjects.StringType)
								{
									orderIdTargetProperty = pv.StringValue;
								}
							}	
						}
					}
				}
			}

			// Both ends must resolve. A single valid property still returns false, though its out
			// value stays set.
			if (orderIdSourceProperty != null  && orderIdTargetProperty != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the next relationship instance.
		/// </summary>
		/// <param name="relationshipInstance">The relationship instance to set the next instance for.</param>
		/// <param name="nextRelationShipInstance">The relationship instance that is next in order (after relationshipInstance)</param>
		/// <param name="orderEnd">Denotes the direction to set the next relationship instance.</param>
		public static void SetNextRelationshipInstance(IECRelationshipInstance relationshipInstance, IECRelationshipInstance nextRelationShipInstance, OrderEnd orderEnd)
		{
			// Links both ways: relationshipInstance gets a "next" and the other instance gets a
			// "previous". Existing links on either side are overwritten, not unlinked.
			if (orderEnd == OrderEnd.Source)
			{
				NextSourceRelationshipInstanceAccessor.SetIn(relationshipInstance, nextRelationShipInstance);
				PreviousSourceRelationshipInstanceAccessor.SetIn(nextRelationShipInstance, relationshipInstance);
			}
			else
			{
				NextTargetRelationshipInstanceAccessor.SetIn(relationshipInstance, nextRelationShipInstance);
				PreviousTargetRelationshipInstanceAccessor.SetIn(nextRelationShipInstance, relationshipInstance);
			}
		}

		/// <summary>
		/// Removes the next relationship instance.
		/// </summary>
		/// <param name="relationshipInstance">The relationship instance to remove the next relationship instance from.</param>
		/// <param name="orderEnd">The relationship end that the next instance should be removed from.</param>
		public static void RemoveNextRelationshipInstance(IECRelationshipInstance relationshipInstance, OrderEnd orderEnd)
		{
			// Clears the next link, the previous link, the order list and its key from this
			// instance only. Neighbours keep any links that point to it.
			if (orderEnd == OrderEnd.Source)
			{
				NextSourceRelationshipInstanceAccessor.RemoveFrom(relationshipInstance);
				PreviousSourceRelationshipInstanceAccessor.RemoveFrom(relationshipInstance);
				RelationshipInstanceSourceNextOrderListAccessor.RemoveFrom(relationshipInstance);
				RelationshipInstanceSourceNextOrderListKeyAccessor.RemoveFrom(relationshipInstance);
			}
			else
			{
				NextTargetRelationshipInstanceAccessor.RemoveFrom(relationshipInstance);
				PreviousTargetRelationshipInstanceAccessor.RemoveFrom(relationshipInstance);
				RelationshipInstanceTargetNextOrderListAccessor.RemoveFrom(relationshipInstance);
				RelationshipInstanceTargetNextOrderListKeyAccessor.RemoveFrom(relationshipInstance);
			}
		}

		/// <summary>
		/// Gets the previous relationship instance.
		/// </summary>
		/// <param name="relationshipInstance">The relationship instance to get the previous instance for.</param>
		/// <param name="orderEnd">The direction to look for the previous relationship instance.</param>
		/// <returns>The relationship instance previous to relationshipInstance</returns>
		private static IECRelationshipInstance GetPreviousRelationshipInstance(IECRelationshipInstance relationshipInstance, OrderEnd orderEnd)
		{
			IECRelationshipInstance previousRelationshipInstance = null;
			bool retVal = false;

			if (orderEnd == OrderEnd.Source)
			{
				retVal = PreviousSourceRelationshipInstanceAccessor.TryGetFrom(relationshipInstance, out previousRelationshipInstance);
			}
			else
			{
				retVal = PreviousTargetRelationshipInstanceAccessor.TryGetFrom(relationshipInstance, out previousRelationshipInstance);
			}

			if (!retVal)
			{
				previousRelationshipInstance = null;
			}

			return previousRelationshipInstance;
		}

		/// <summary>
		/// Gets the OrderId for a given RelationshipInstance - seeking OrderEnd.
		/// </summary>
		/// <param name="relationshipInstance">The instance to get the OrderId for.</param>
		/// <param name="orderEnd">Denotes whether to look at the Source or Target end of the relationship.</param>
		/// <returns>The Order Id value for the given relationship instance.  Returns null if the relationship instance has not been reordered.</returns>
		/// <exception cref="ArgumentNullException">relationshipInstance is null</exception>
		public static object GetRelationshipOrderId(IECRelationshipInstance relationshipInstance, OrderEnd orderEnd)
		{
			if (relationshipInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));

			object orderId = null;
			bool retVal = false;
			if (orderEnd == OrderEnd.Source)
			{
				retVal = RelationshipInstanceSourceOrderIdAccessor.TryGetFrom(relationshipInstance, out orderId);
			}
			else
			{
				retVal = RelationshipInstanceTargetOrderIdAccessor.TryGetFrom(relationshipInstance, out orderId);
			}

			if (!retVal)
			{
				orderId = null;
			}

			return orderId;
		}

		/// <summary>
		/// Determines whether or not a given RelationshipInstance has a list of other instances bound to it - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The instance to check for an instance list.</param>
		/// <param name="orderList">The out parameter that returns the list of instances.</param>
		/// <param name="orderEnd">Denotes whether to use the Source or Target end of the relationship.</param>
		/// <returns>
		/// true - if instance has a list of other RelationshipInstances bound to it
		/// false - otherwise
		/// </returns>
		private static bool GetRelationshipNextOrderList(IECRelationshipInstance instance, out RelationshipOrderList orderList, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
				return RelationshipInstanceSourceNextOrderListAccessor.TryGetFrom(instance, out orderList);

			return RelationshipInstanceTargetNextOrderListAccessor.TryGetFrom(instance, out orderList);
		}

		/// <summary>
		/// Sets the list of instances that follows the RelationshipInstance in terms of "Order" - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The RelationshipInstance to bind the list of instances to.</param>
		/// <param name="orderList">The list of instances following instance that are bound to the Source or Target end of the relationship - seeking orderEnd.</param>
		/// <param name="orderEnd">The RelationshipEnd of the instance to bind the OrderList to.</param>
		private static void SetRelationshipNextOrderList(IECRelationshipInstance instance, RelationshipOrderList orderList, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
				RelationshipInstanceSourceNextOrderListAccessor.SetIn(instance, orderList);
			else
				RelationshipInstanceTargetNextOrderListAccessor.SetIn(instance, orderList);
		}

		/// <summary>
		/// Removes the order list from the RelationshipInstance (removes the instance that is bound to the Source or Target end of the RelationshipInstance).
		/// </summary>
		/// <param name="instance">The RelationshipInstance to remove the order list from.</param>
		/// <param name="orderEnd">The RelationshipEnd from where the list will be removed.</param>
		private static void RemoveRelationshipNextOrderList(IECRelationshipInstance instance, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
				RelationshipInstanceSourceNextOrderListAccessor.RemoveFrom(instance);
			else
				RelationshipInstanceTargetNextOrderListAccessor.RemoveFrom(instance);
		}

		/// <summary>
		/// Determines whether or not a given RelationshipInstance is in an OrderList - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The instance to check for an OrderList.</param>
		/// <param name="orderListKey">The dictionary key into the OrderList</param>
		/// <param name="orderEnd">Whether or not to get the key for the RelationshipInstance's Source or Target end.</param>
		/// <returns>
		/// true - if the RelationshipInstance is an OrderList
		/// false - otherwise
		/// </returns>
		private static bool GetRelationshipNextOrderListKey(IECRelationshipInstance instance, out uint orderListKey, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
				return RelationshipInstanceSourceNextOrderListKeyAccessor.TryGetFrom(instance, out orderListKey);

			return RelationshipInstanceTargetNextOrderListKeyAccessor.TryGetFrom(instance, out orderListKey);
		}

		/// <summary>
		/// Sets the OrderList key for a given RelationshipInstance - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The RelationshipInstance to set the key on.</param>
		/// <param name="orderListKey">The key to set on the RelationshipInstance.</param>
		/// <param name="orderEnd">The RelationshipEnd to set the key on.</param>
		private static void SetRelationshipNextOrderListKey(IECRelationshipInstance instance, uint orderListKey, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
				RelationshipInstanceSourceNextOrderListKeyAccessor.SetIn(instance, orderListKey);
			else
				RelationshipInstanceTargetNextOrderListKeyAccessor.SetIn(instance, orderListKey);
		}

		/// <summary>
		/// Removes the OrderList key for a given RelationshipInstance - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The RelationshipInstance to remove the key from.</param>
		/// <param name="orderEnd">The RelationshipEnd to remove the key from.</param>
		private static void RemoveRelationshipNextOrderListKey(IECRelationshipInstance instance, OrderEnd orderEnd)
		{
			if (orderEnd == OrderEnd.Source)
			{
				RelationshipInstanceSourceNextOrderListKeyAccessor.RemoveFrom(instance);
			}
			else
			{
				RelationshipInstanceTargetNextOrderListKeyAccessor.RemoveFrom(instance);
			}
		}

		/// <summary>
		/// Gets the next OrderId that should be used when inserting a new RelationshipInstance into an OrderList - seeking OrderEnd
		/// </summary>
		/// <param name="instance">The instance to start the OrderList for and/or get the next OrderId for</param>
		/// <param name="orderEnd">The RelationshipEnd to get the next OrderId for</param>
		/// <returns>the next OrderId to be used after the specified instance</returns>
		public static object GetRelationshipNextOrderId(IECRelationshipInstance instance, OrderEnd orderEnd)
		{
			if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

			OrderedECRelationshipHelper.RelationshipOrderList orderList = null;
			object nextOrderId = null;

			if (GetRelationshipNextOrderList(instance, out orderList, orderEnd))
			{
				// A cached list already exists, so its tail's order id is the answer without
				// walking the chain.
				IECRelationshipInstance lastInstance = orderList.Values[orderList.Count - 1];
				nextOrderId = GetRelationshipOrderId(lastInstance, orderEnd);
			}
			else if (GetNextRelationshipInstance(instance, orderEnd) != null || GetPreviousRelationshipInstance(instance, orderEnd) != null)
			{
				IECRelationshipInstance previousInstance = instance;
				IECRelationshipInstance firstInstance = null;
				IECRelationshipInstance relationshipInstance = null;
				bool stop = false;

				// Walks backwards over instances that have no order id yet. It stops at the chain
				// head, at an instance that has an id, or on returning to the first instance seen,
				// which guards against cycles.
				while (!stop)
				{
					// Look for the previous instance in the order list
					relationshipInstance = GetPreviousRelationshipInstance(previousInstance, orderEnd);

					// Keep walking back while the previous instance exists, has no order id and the walk has not come back to its start
					if (relationshipInstance != null
						&& GetRelationshipOrderId(relationshipInstance, orderEnd) == null
						&& previousInstance != firstInstance)
					{
						if (firstInstance == null)
						{
							firstInstance = previousInstance;
						}

						// pointer to move forward
						previousInstance = relationshipInstance;
					}
					else
					{
						stop = true;
					}
				}

				// previousInstance has found the beginning of the list (any point that it might enter the "next" check below)
				if (GetNextRelationshipInstance(previousInstance, orderEnd) != null)
				{
					// Builds a new list from the head of the run forward. Each member gets the
					// shared list and its own key, so later calls hit the cached branch.
					orderList = new RelationshipOrderList();

					uint value = 0;
					object instanceOrderId = null;
					IECRelationshipInstance lastInstance = null;

					// iterate through all instances in the list - from the beginning to the end
					while (previousInstance != null && previousInstance != lastInstance)
					{
						instanceOrderId = null;

						// add the previous instance
						orderList.Add(value, previousInstance);

						// set the OrderList
						SetRelationshipNextOrderList(previousInstance, orderList, orderEnd);

						// set the index onto the order list to get this instance
						SetRelationshipNextOrderListKey(previousInstance, value, orderEnd);

						value++;

						if (lastInstance == null)
						{
							lastInstance = previousInstance;
						}

						// keep this instance until we get to the end of the list (an instance with an orderid)
						instanceOrderId = GetRelationshipOrderId(previousInstance, orderEnd);

						if (instanceOrderId == null)
						{
							previousInstance = GetNextRelationshipInstance(previousInstance, orderEnd);
						}
						else
						{
							previousInstance = null;
						}
					}

					// The result is null if no member of the run has an order id.
					IECRelationshipInstance lastInstanceInList = orderList.Values[orderList.Count - 1];
					nextOrderId = GetRelationshipOrderId(lastInstanceInList, orderEnd);
				}
			}

			return nextOrderId;
		}

		/// <summary>
		/// Sets the OrderId for the specified relationshipInstance.
		/// </summary>
		/// <param name="instance">The relationship instance to set the order id for</param>
		/// <param name="orderId">the order id to set</param>
		/// <param name="orderEnd">The relationship end to set the order id for</param>
		public static void SetRelationshipOrderId(IECRelationshipInstance instance, object orderId, OrderEnd orderEnd)
		{
			// The id is stored first. The rest of the method then shrinks the cached list, so it
			// no longer covers this instance once it has an id.
			if (orderEnd == OrderEnd.Source)
			{
				RelationshipInstanceSourceOrderIdAccessor.SetIn(instance, orderId);
			}
			else
			{
				RelationshipInstanceTargetOrderIdAccessor.SetIn(instance, orderId);
			}

			// Update the order list
			OrderedECRelationshipHelper.RelationshipOrderList orderList = null;
			uint listKey = 0;
			int index = 0;

			// Nothing further is done unless the instance has both a cached list and a key for
			// this end.
			if (GetRelationshipNextOrderList(instance, out orderList, orderEnd) && GetRelationshipNextOrderListKey(instance, out listKey, orderEnd))
			{
				index = orderList.IndexOfKey(listKey);

				// The head got an id: it is simply dropped from the shared list.
				if (index == 0)
				{
					orderList.RemoveAt(0);
				}
				else if (index == orderList.Count - 2)
				{
					// check if inserting after the last item in the list
					IECRelationshipInstance lastRelationshipInstance = orderList.Values[orderList.Count - 1];

					RemoveRelationshipNextOrderList(lastRelationshipInstance, orderEnd);
					RemoveRelationshipNextOrderListKey(lastRelationshipInstance, orderEnd);

					orderList.RemoveAt(orderList.Count - 1);
				}
				else if (index >= 0 && index < orderList.Count - 1)
				{
					OrderedECRelationshipHelper.RelationshipOrderList newOrderList = new RelationshipOrderList();

					// figure out which way is more efficient for inserting.
					if (index < (orderList.Count - index - 1))
					{
						for (int i = 0, end = index + 1; i < end; i++)
						{
							IECRelationshipInstance relationshipInstance = orderList.Values[0];
							uint listKeyI = orderList.Keys[0];

							newOrderList.Add(listKeyI, relationshipInstance);

							SetRelationshipNextOrderList(relationshipInstance, newOrderList, orderEnd);

							orderList.RemoveAt(0);
						}
					}
					else
					{
						for (int i = 0, end = orderList.Count - index - 1; i < end; i++)
						{
							IECRelationshipInstance relationshipInstance = orderList.Values[index + 1];
							uint listKeyI = orderList.Keys[index + 1];

							newOrderList.Add(listKeyI, relationshipInstance);

							SetRelationshipNextOrderList(relationshipInstance, newOrderList, orderEnd);

							orderList.RemoveAt(index + 1);
						}
					}
				}
			}

			// The instance itself always leaves its cached list and key, whichever branch ran.
			RemoveRelationshipNextOrderList(instance, orderEnd);
			RemoveRelationshipNextOrderListKey(instance, orderEnd);
		}
	}
}
