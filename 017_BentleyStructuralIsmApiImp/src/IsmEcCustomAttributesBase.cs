/*
 * Loads one named custom attribute instance from an EC class, property or relationship at
 * construction and gives subclasses nullable getters for its properties. Every getter returns null
 * when the container was null, the attribute is absent, or the property is missing or null.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	abstract class IsmEcCustomAttributesBase
		{
		private readonly IECInstance m_customAttrInstance;

		protected IsmEcCustomAttributesBase( IECCustomAttributeContainer ecCustomAttrContainer, string attributeClass )
			{
			if ( ecCustomAttrContainer != null )
				{
				// The instance is fetched once here; later reads use it rather than asking the
				// container again.
				m_customAttrInstance = ecCustomAttrContainer.GetCustomAttributes( attributeClass );
				}
			}

		public bool IsAttributesDefined
			{
			get
				{
				if ( m_customAttrInstance == null )
					return false;
				return true;
				}
			}

		protected bool? GetPropertyValueBool( string propertyAccessor )
			{
			IECPropertyValue propertyValue = GetPropertyValue( propertyAccessor );
			if ( propertyValue == null || propertyValue.IsNull )
				return null;
			// Booleans are stored as integers: 0 gives false, and any other value, such as 1 or 2,
			// gives true.
			return ( propertyValue.IntValue != 0 );
			}

		protected string GetPropertyValueString( string propertyAccessor )
			{
			IECPropertyValue propertyValue = GetPropertyValue( propertyAccessor );
			if ( propertyValue == null || propertyValue.IsNull )
				return null;
			return propertyValue.StringValue;
			}

		protected double? GetPropertyValueDouble( string propertyAccessor )
			{
			IECPropertyValue propertyValue = GetPropertyValue( propertyAccessor );
			if ( propertyValue == null || propertyValue.IsNull )
				return null;
			return propertyValue.DoubleValue;
			}

		protected IECPropertyValue GetPropertyValue( string propertyAccessor )
			{
			if ( !IsAttributesDefined )
				return null;

			return m_customAttrInstance.GetPropertyValue( propertyAccessor );
			}
		}
	}
