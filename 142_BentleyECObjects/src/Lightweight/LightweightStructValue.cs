/*
 * Represents a struct value inside a lightweight container and enumerates through
 * LightweightEnumerator, passing its own array index. A lookup falls back from the base collection
 * to building a value on demand, but only for LightweightProperty members of primitive type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
	public class LightweightStructValue : ECStructValue, IECLightweightNamedContainer
		{
		public LightweightStructValue (IECValueContainer container, IECProperty property, int arrayIndex)
					: base (property, container, arrayIndex)
			{
			}

		public override IEnumerator<IECPropertyValue> GetEnumerator ()
			{
			return new LightweightEnumerator (this, ClassDefinition, false, ArrayIndex);
			}

		public override IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
			{
			// If the owning instance is not lightweight, this falls back to the base enumerator;
			// the parameterless overload does not make this check.
			LightweightInstance lwContainer = LWInstance;
			if (null != lwContainer)
				return new LightweightEnumerator (this, ClassDefinition, includeAll, ArrayIndex);

			return base.GetEnumerator (includeAll);
			}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
			{
			return this.GetEnumerator ();
			}

		public override IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
			{
			IECPropertyValue propVal = base.FindPropertyValue (accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
			if (null != propVal)
				return propVal;

			LightweightProperty lightweightProperty;
			// The accessor is used directly as a property name, without access-string parsing, so
			// nested paths are not resolved here.
			IECProperty ecProperty = ClassDefinition[accessor];
			if (null != (lightweightProperty = ecProperty as LightweightProperty) && ecProperty.Type is IECPrimitiveType)
				return lightweightProperty.CreateValue (this);

			return null;
			}

		public override IECPropertyValue GetPropertyValue (string accessor)
			{
			return FindPropertyValue (accessor, false, true, true);
			}

		public LightweightInstance LWInstance
			{
			get	{ return Instance as LightweightInstance; }
			}

		}

}
