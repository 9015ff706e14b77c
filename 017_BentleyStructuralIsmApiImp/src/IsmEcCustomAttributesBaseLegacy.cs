/*
 * Serves legacy schemas, where each ISM setting sits in its own custom attribute class. It
 * therefore keeps the container and looks up the attribute class again on every call. The presence
 * of an attribute class can act as a flag. Its properties are read with the same null rules as the
 * newer base: a null container, an absent attribute, a missing property or a null value all yield
 * null.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.Structural.Ism.ApiImp
	{
	abstract class IsmEcCustomAttributesBaseLegacy
		{
		private readonly IECCustomAttributeContainer m_ecCustomAttrContainer;

		protected IsmEcCustomAttributesBaseLegacy( IECCustomAttributeContainer ecCustomAttrContainer )
			{
			m_ecCustomAttrContainer = ecCustomAttrContainer;
			}

		protected bool IsAttributeClassDefined( string attributeClass )
			{
			// This is true whenever the attribute is applied, whatever its property values are.
			return null != GetAttributeClassInstance( attributeClass );
			}

		protected IECInstance GetAttributeClassInstance( string attributeClass )
			{
			// Without a container, every lookup reports the attribute as absent.
			if ( m_ecCustomAttrContainer == null )
				return null;
			return m_ecCustomAttrContainer.GetCustomAttributes( attributeClass );
			}

		protected string GetPropertyValueString( string attributeClass, string propertyAccessor )
			{
			IECInstance customAttrInstance = GetAttributeClassInstance( attributeClass );
			if ( customAttrInstance != null )
				{
				IECPropertyValue propertyValue = customAttrInstance.GetPropertyValue( propertyAccessor );
				if ( propertyValue != null && !propertyValue.IsNull )
					{
					return propertyValue.StringValue;
					}
				}
			return null;
			}

		protected double? GetPropertyValueDouble( string attributeClass, string propertyAccessor )
			{
			IECInstance customAttrInstance = GetAttributeClassInstance( attributeClass );
			if ( customAttrInstance != null )
				{
				IECPropertyValue propertyValue = customAttrInstance.GetPropertyValue( propertyAccessor );
				if ( propertyValue != null && !propertyValue.IsNull )
					{
					return propertyValue.DoubleValue;
					}
				}
			return null;
			}

		protected bool? GetPropertyValueBool( string attributeClass, string propertyAccessor )
			{
			IECInstance customAttrInstance = GetAttributeClassInstance( attributeClass );
			if ( customAttrInstance != null )
				{
				IECPropertyValue propertyValue = customAttrInstance.GetPropertyValue( propertyAccessor );
				if ( propertyValue != null && !propertyValue.IsNull )
					{
					// A nonzero integer reads as true and zero reads as false.
					return propertyValue.IntValue != 0;
					}
				}
			return null;
			}
		}
	}
