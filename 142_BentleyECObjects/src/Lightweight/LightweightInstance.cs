/*
 * Wraps an arbitrary data object as an instance of a lightweight class and resolves property
 * values on demand rather than storing them. A lookup first asks the base collection. It then
 * parses the access string and finds the property in the class. For a LightweightProperty it
 * builds a fresh value each time. Other properties are created and added to the stored collection
 * only when creation is requested. Read-only state comes from the class's delegate when one
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
	public class LightweightInstance : ECInstance, IECLightweightNamedContainer
		{
		internal object m_instanceData;

		internal LightweightInstance (LightweightClass lwClass, object instanceData) : base (lwClass)
			{
			m_instanceData = instanceData;
			}

		public override IEnumerator<IECPropertyValue> GetEnumerator ()
			{
			return new LightweightEnumerator (this, ClassDefinition, false, -1);
			}

		public override IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
			{
			return new LightweightEnumerator (this, ClassDefinition, includeAll, -1);
			}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
			{
			return GetEnumerator ();
			}

		public override IECPropertyValue GetPropertyValue (string accessor)
			{
			return FindPropertyValue (accessor, false, true, true);
			}

		public override IECPropertyValue this[string accessor]
			{
			get	{ return FindPropertyValue (accessor, true, true, true); }
			}

		public override IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
			{
			// The base lookup is always told not to create, so a missing property falls through to
			// the on-demand path below.
			IECPropertyValue propVal = base.FindPropertyValue (accessor, false, createStructIfNotFound, createArrayIfNotFound);
			if (null != propVal)
				return propVal;

			// get the property -- Derived types can implement IECProperty on the fly
			string unescapedName		= String.Empty;
			bool isStruct				= false;
			bool isArray				= false;
			string propName				= ECPropertyValueCollection.ParseAccessString (accessor, ref unescapedName, ref isStruct, ref isArray);
			
			IECProperty property		= ClassDefinition[propName];
			if (null == property)
				return null;

			IECPropertyValue existingPropValue = null;
			// Lightweight values are built afresh on every lookup and are never added to the
			// collection, whatever createPropertyIfNotFound says.
			if (property is LightweightProperty)
				existingPropValue = property.CreateValue (this);
			else if (createPropertyIfNotFound)
				{
				IECPropertyValue addedPropValue = property.CreateValue (this);
				((ECPropertyValueCollection)PropertyValueCollectionWriteable).ForceAdd (addedPropValue);
				existingPropValue = addedPropValue;
				}

			if (null != existingPropValue)
				{
				// For an array or struct accessor, the rest of the name is resolved inside that
				// value; if the value is of neither kind, null is returned.
				if (isArray)
					{
					IECArrayValue ecArrayValue = existingPropValue as IECArrayValue;
					if (null != ecArrayValue)
						return ecArrayValue.FindPropertyValue (unescapedName, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
					}
				else if (isStruct)
					{
					IECStructValue ecStructValue = existingPropValue as IECStructValue;
					if (null != ecStructValue)
						return ecStructValue.FindPropertyValue (unescapedName, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
					}
				else
					return existingPropValue;
				}


			return null;
			}

		public LightweightInstance LWInstance
			{
			get { return this; }
			}

		public int ArrayIndex
			{
			// This is the same -1 that the enumerators are given for this top-level container.
			get { return -1; }
			}

		public object InstanceData { get { return m_instanceData; }  set { m_instanceData = value; } }

		public override bool IsReadOnly
			{
			get
				{
				LightweightClass lwClass;
				if (null != (lwClass = ClassDefinition as LightweightClass))
					{
					ReadOnlyDelegate del;
					if (null != (del = lwClass.IsReadOnlyDelegate))
						return del (InstanceData, null, -1, null);
					}

				return base.IsReadOnly;
				}
			}
		}
}
