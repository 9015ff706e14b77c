/*
 * Answers the same class questions for legacy schemas, where each flag is simply the presence of
 * its own attribute class on the EC class, such as IsmInternalClassAttributes.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	class IsmClassAttributesLegacy : IsmEcCustomAttributesBaseLegacy, IIsmClassAttributes
		{
		public IsmClassAttributesLegacy( IECClass ecClass )
			: base( ecClass )
		{
		}

		public bool IsInternal
			{
			get
				{
				return IsAttributeClassDefined ( "IsmInternalClassAttributes" );
				}
			}

		public bool IsAbstract
			{
			get
				{
				return IsAttributeClassDefined ( "IsmAbstractClassAttributes" );
				}
			}

		public bool IsForImodel
			{
			get
				{
				return false;
				}
			}

		public string IsmTypeName
			{
			get
				{
				return GetPropertyValueString( "IsmConcreteClassAttributes", "IsmTypeName");
				}
			}
		/// <summary>
		/// The presence of IsmConcreteClassAttributes decides this on its own, even when its
		/// IsmTypeName is unset.
		/// </summary>
		public bool IsConcrete
			{
			get
				{
				return IsAttributeClassDefined ( "IsmConcreteClassAttributes" );
				}
			}
		}
	}
