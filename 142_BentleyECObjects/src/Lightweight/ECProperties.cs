/*
 * Pairs a schema property with an opaque data object that is handed back to callbacks, and
 * declares the read-only callback signature.
 */
using System;
using Bentley.General;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
	public class LightweightProperty : ECProperty
		{
		internal object m_propertyData;

		public LightweightProperty (string propertyName, IECLightweightType propertyType, object propertyData)
											: base (propertyName, propertyType)
			{
			m_propertyData = propertyData;
			}

		public Object PropertyData
			{
			get { return m_propertyData; }
			set { m_propertyData = value; }
			}

		public override bool ReadOnlyPerInstance
			{
			// Only checks whether the lightweight type supplies a read-only delegate; the delegate
			// itself is not called here.
			get { return null != ((IECLightweightType)Type).IsReadOnlyDelegate; }
			}

		}

	public delegate bool ReadOnlyDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue proValue);

}
