/*
 * Reads property limits for legacy schemas, where the minimum, maximum and tolerance each come
 * from their own attribute class; IsAuto and IsHidden have no legacy form and read as false.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	class IsmPropertyAttributesLegacy : IsmEcCustomAttributesBaseLegacy, IIsmPropertyAttributes
		{
		public IsmPropertyAttributesLegacy( IECProperty ecProperty )
			: base( ecProperty )
		{
		}

		public bool IsAuto
			{
			get
				{
				return false; // Not supported before ISM4
				}
			}
		public bool IsHidden
			{
			get
				{
				return false; // Not supported before ISM4
				}
			}
		public double? MinimumValue
			{
			get
				{
				return GetPropertyValueDouble( "IsmMinimumValueAttributes", "MinimumValue");
				}
			}
		/// <summary>
		/// The equality flag is read from the same IsmMinimumValueAttributes instance as the
		/// minimum, so it is null when no minimum attribute is applied.
		/// </summary>
		public bool? EqualMinimumValueOk
			{
			get
				{
				return GetPropertyValueBool( "IsmMinimumValueAttributes", "EqualMinimumValueOk" );
				}
			}
		public double? MaximumValue
			{
			get
				{
				return GetPropertyValueDouble( "IsmMaximumValueAttributes", "MaximumValue" );
				}
			}
		public bool? EqualMaximumValueOk
			{
			get
				{
				return GetPropertyValueBool( "IsmMaximumValueAttributes", "EqualMaximumValueOk" );
				}
			}
		public double? AbsoluteTolerance
			{
			get
				{
				return GetPropertyValueDouble( "IsmToleranceAttributes", "AbsoluteTolerance" );
				}
			}
		}
	}
