/*
 * Reads the ISM class flags and the type name from the single IsmClassAttributes custom attribute
 * on an EC class, using the base class's typed getters.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	class IsmClassAttributes : IsmEcCustomAttributesBase, IIsmClassAttributes
		{
		public IsmClassAttributes( IECClass ecClass )
			: base( ecClass, "IsmClassAttributes" )
		{
		}

		public bool IsInternal
			{
			get
				{
				bool? result = GetPropertyValueBool( "IsInternal" );
				// A flag that is unset or missing counts as false, so a class without the
				// attribute is neither internal, abstract nor for iModels.
				return ( result.HasValue && result.Value );
				}
			}

		public bool IsAbstract
			{
			get
				{
				bool? result = GetPropertyValueBool( "IsAbstract" );
				return ( result.HasValue && result.Value );
				}
			}

		public bool IsForImodel
			{
			get
				{
				bool? result = GetPropertyValueBool( "IsForImodel" );
				return ( result.HasValue && result.Value );
				}
			}

		public string IsmTypeName
			{
			get
				{
				return GetPropertyValueString( "IsmTypeName" );
				}
			}
		public bool IsConcrete
			{
			get
				{
				return ( !string.IsNullOrEmpty( IsmTypeName ) );
				}
			}
		}
	}
