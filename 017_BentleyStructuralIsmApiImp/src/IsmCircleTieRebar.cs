/*
 * Models a circular tie rebar whose only own property is a diameter, stored through the inherited
 * property mechanism and shared by three API interface versions. A static constructor adds the
 * diameter to the base rebar's property metadata. Each instance then uses that property to run
 * standards checks, build its bar shape and match a shadow object's dimensions.
 */
using System;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;


namespace Bentley.Structural.Ism.ApiImp
{
	public class IsmCircleTieRebar : IsmPerpendicularRebar, 
		Api_3_0.IIsmCircleTieRebar,
		Api_4_0.IIsmCircleTieRebar,
		Api_5_0.IIsmCircleTieRebar
	{
		#region Static members

		protected static IsmPropertyHolderInfo s_propertyHolderInfo;

		static IsmCircleTieRebar()
		{
			// Runs once before first use. The base properties are registered first, then Diameter
			// is added for versions V2 through V5 as editable.
			s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.CircleTieRebar, "IsmCircleTieRebar");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		/// <summary>
		/// The body is empty, but calling this static method forces the static constructor to run.
		/// </summary>
		public static void InitializeClass()
		{
		}

		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			IsmPerpendicularRebar.InitializePropertyHolderInfo(info);

			info.AddEcDoubleProperty("Diameter", Api.V2, Api.V5, PropertyEditability.Editable, "L");
		}

		#endregion

		public IsmCircleTieRebar(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

		protected override IsmPropertyHolderInfo PropertyHolderInfo()
		{
			return s_propertyHolderInfo;
		}

		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);

			// Diameter
			double convert = IsmUnitConverter.MillimetersToApi(1.0);
			checkResults.CheckNonNull("Diameter.Required", this, Diameter, "Diameter must be set.");
			// The bounds are 100 mm and 5000 mm, each scaled by the API-unit size of one
			// millimetre, so the check works in the model's own units.
			checkResults.CheckRange("Diameter.Range", this, Diameter, 100.0 * convert, 5000 * convert, "Diameter is outside of expected range (warning only)");
		}

		public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
		{
			bool modified = false;
			// With no shadow, or a shadow that is not a circle tie, nothing changes and the method
			// returns false.
			IsmCircleTieRebar shadowRebar = this.ShadowObject() as IsmCircleTieRebar;
			if (shadowRebar == null)
				return false;

			// When IsmMath.DoubleEquals judges the two diameters equal using lengthTolerance, the
			// shadow's exact value is taken and the call reports a modification.
			if (IsmMath.DoubleEquals(this.Diameter, shadowRebar.Diameter, 0.0, lengthTolerance))
			{
				this.Diameter = shadowRebar.Diameter;
				modified = true;
			}

			return modified;
		}

		#region IIsmBarRebar Members

		#region ** class IsmBarRebar **

		protected override IsmCurve3D GetBarShape()
		{
			// Stays null while Diameter is unset, so no shape exists until a diameter is given.
			IsmCurve3D shape = null;
			if (this.Diameter != null)
				shape = IsmRebarGeometryBuilder.CircleTieShape((double)this.Diameter, null);

			return shape;
		}

		protected override void InternalAdjustForFlippedRAxisSAxis()
		{
			// Always flip the storage geometry, since we no longer determine dynamically whether it needs flipping.
			this.FlipBarStartAndEnd();
			this.NegateHookDirections();
		}
		#endregion
		#endregion

		#region IIsmCircleTieRebar Members

		public double? Diameter
		{
			get { return (double?)GetProperty("Diameter"); }
			set { SetProperty("Diameter", value); }
		}

		/// <summary>
		/// Each versioned interface forwards to the one Diameter property, so every API version
		/// reads and writes the same stored value.
		/// </summary>
		double? Api_3_0.IIsmCircleTieRebar.Diameter
		{
			get { return Diameter; }
			set { Diameter = value; }
		}

		double? Api_4_0.IIsmCircleTieRebar.Diameter
		{
			get { return Diameter; }
			set { Diameter = value; }
		}

		double? Api_5_0.IIsmCircleTieRebar.Diameter
		{
			get { return Diameter; }
			set { Diameter = value; }
		}

		#endregion
	}
}
