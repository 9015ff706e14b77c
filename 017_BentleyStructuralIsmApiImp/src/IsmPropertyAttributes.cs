/*
 * Reads ISM property rules from the single IsmPropertyAttributes custom attribute on an EC
 * property.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	class IsmPropertyAttributes : IsmEcCustomAttributesBase, IIsmPropertyAttributes
		{
		public IsmPropertyAttributes( IECProperty ecProperty )
			: base( ecProperty, "IsmPropertyAttributes" )
		{
		}

		public bool IsAuto
			{
			get
				{
				bool? result = GetPropertyValueBool( "IsAuto" );
				// IsAuto and IsHidden collapse an unset value to false, while the limits below
				// stay nullable so that an unset limit can be told apart from a limit of 0.
				return ( result.HasValue && result.Value );
				}
			}

		public bool IsHidden
			{
			get
				{
				bool? result = GetPropertyValueBool( "IsHidden" );
				return ( result.HasValue && result.Value );
				}
			}

		public double? MinimumValue
			{
			get
				{
				return GetPropertyValueDouble( "MinimumValue" );
				}
			}
		/// <summary>
		/// Whether the minimum itself is accepted stays null when unset, leaving the default to the
		/// caller.
		/// </summary>
		public bool? EqualMinimumValueOk
			{
			get
				{
				return GetPropertyValueBool( "EqualMinimumValueOk" );
				}
			}
		public double? MaximumValue
			{
			get
				{
				return GetPropertyValueDouble( "MaximumValue" );
				}
			}
		public bool? EqualMaximumValueOk
			{
			get
				{
				return GetPropertyValueBool( "EqualMaximumValueOk" );
				}
			}
		public double? AbsoluteTolerance
			{
			get
				{
				return GetPropertyValueDouble( "AbsoluteTolerance" );
				}
			}
		}
	}
