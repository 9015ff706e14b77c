using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
#if ISM_ATTRIBUTE_INTERFACES_HERE // built once, in Api1.cs (which adds IsAttributesDefined)
	/// <summary>
	/// Custom attributes that can be applied to ISM relationship classes.
	/// </summary>
	public interface IIsmRelationshipAttributes
		{
		/// <summary>
		/// The name of the control property on the source object. Not null or empty if the formerly required IsmRelationshipAttributes are available.
		/// </summary>
		string SourcePropertyName
			{
			get;
			}

		/// <summary>
		/// The display label of the control property on the source object.
		/// </summary>
		string SourcePropertyDisplayLabel
			{
			get;
			}

		/// <summary>
		/// The name of the control property on the target object.
		/// </summary>
		string TargetPropertyName
			{
			get;
			}

		/// <summary>
		/// The display label of the control property on the target object.
		/// </summary>
		string TargetPropertyDisplayLabel
			{
			get;
			}
		}
#endif

	/// <summary>
	/// All four names come from the IsmRelationshipAttributes custom attribute. Each is null when
	/// the attribute or that value is absent.
	/// </summary>
	class IsmRelationshipAttributes : IsmEcCustomAttributesBase, IIsmRelationshipAttributes
		{
		public IsmRelationshipAttributes( IECRelationshipClass ecRelationshipClass )
			: base( ecRelationshipClass, "IsmRelationshipAttributes" )
		{
		}

		public string SourcePropertyName
			{
			get
				{
				return GetPropertyValueString( "SourcePropertyName" );
				}
			}

		public string SourcePropertyDisplayLabel
			{
			get
				{
				return GetPropertyValueString( "SourcePropertyDisplayLabel" );
				}
			}

		public string TargetPropertyName
			{
			get
				{
				return GetPropertyValueString( "TargetPropertyName" );
				}
			}

		public string TargetPropertyDisplayLabel
			{
			get
				{
				return GetPropertyValueString( "TargetPropertyDisplayLabel" );
				}
			}

		/// <summary>
		/// Whether the custom attributes are defined on the relationship class.
		/// </summary>
		public new bool IsAttributesDefined
			{
			get
				{
				return base.IsAttributesDefined;
				}
			}
		}
	}
