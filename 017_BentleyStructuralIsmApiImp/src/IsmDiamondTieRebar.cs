/*
 * Models a diamond-shaped tie bar whose shape depends on two optional lengths, Depth and Width,
 * stored as EC properties through the base class's GetProperty and SetProperty. The static
 * constructor builds one property table with the inherited properties plus these two, and
 * PropertyHolderInfo returns that table to the base class. StandardsCheck validates the lengths,
 * CopyShadowShapeDimensions aligns them with a shadow object, and GetBarShape turns them into the
 * bar curve. The version 3.0, 4.0 and 5.0 interface members all forward to the same two
 * properties.
 */
using System;
using System.Linq;
using Bentley.Geometry;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
	{
	public class IsmDiamondTieRebar : IsmPerpendicularRebar, Api_3_0.IIsmDiamondTieRebar, Api_4_0.IIsmDiamondTieRebar, Api_5_0.IIsmDiamondTieRebar
		{
		#region Property Holder Info.
		/// <summary>
		/// Shared by every instance and filled once by the static constructor.
		/// </summary>
		protected static IsmPropertyHolderInfo s_propertyHolderInfo;
		static IsmDiamondTieRebar ()
			{
			s_propertyHolderInfo = new IsmPropertyHolderInfo (Api_5_0.IsmObjectType.DiamondTieRebar, "IsmDiamondTieRebar");
			InitializePropertyHolderInfo (s_propertyHolderInfo);
			}
		/// <summary>
		/// Calling this empty method runs the static constructor first, so the property table
		/// exists before any instance is made.
		/// </summary>
		public static void InitializeClass ()
			{
			}
		protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
			{
			// Inherited properties are registered before Depth and Width, so the table holds both
			// sets.
			IsmPerpendicularRebar.InitializePropertyHolderInfo (info);
			info.AddEcDoubleProperty ("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
			info.AddEcDoubleProperty ("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
			}
		#endregion
	
		#region Construction and Construction Support.
		public IsmDiamondTieRebar (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
			{
			}
		protected override IsmPropertyHolderInfo PropertyHolderInfo ()
			{
			return s_propertyHolderInfo;
			}
		#endregion
	
		#region Public overrides.
		public override void StandardsCheck (IsmStandardsCheckResults checkResults)
			{
			base.StandardsCheck (checkResults);
			// API length units per millimetre, so the 50 to 5000 mm limits below are compared in
			// API units.
			double mm = IsmUnitConverter.MillimetersToApi (1.0);
			checkResults.CheckNonNull ("Depth.Required", this, this.Depth, "Depth must be set.");
			checkResults.CheckRange ("Depth.Range", this, this.Depth, 50.0 * mm, 5000.0 * mm, "Depth is outside of expected range (warning only)");
			checkResults.CheckNonNull ("Width.Required", this, this.Width, "Width must be set.");
			checkResults.CheckRange ("Width.Range", this, this.Width, 50.0 * mm, 5000.0 * mm, "Width is outside of expected range (warning only)");
			}
		public override bool CopyShadowShapeDimensions (double lengthTolerance, double angleTolerance)
			{
			IsmDiamondTieRebar shadowObject = ShadowObject () as IsmDiamondTieRebar;
			if (null == shadowObject) return false;
	
			// Both lengths must match within tolerance before either is copied. For example, with
			// tolerance 0.001, a Depth of 0.3000 against a shadow Depth of 0.3004 snaps to 0.3004.
			// If either length differs by more, nothing changes and the method returns false.
			if (IsmMath.DoubleEquals (this.Depth, shadowObject.Depth, 0.0, lengthTolerance) && IsmMath.DoubleEquals (this.Width, shadowObject.Width, 0.0, lengthTolerance))
				{
				this.Depth = shadowObject.Depth;
				this.Width = shadowObject.Width;
				return true;
				}
			return false;
			}
		#endregion
		
		#region Public properties from IIsmDiamondTieRebar
		public Double? Depth
			{
			get { return (Double?) GetProperty ("Depth"); }
			set { SetProperty ("Depth", value); }
			}
		public Double? Width
			{
			get { return (Double?) GetProperty ("Width"); }
			set { SetProperty ("Width", value); }
			}
		#endregion

		#region Explicit interface implementations.
		Double? Api_3_0.IIsmDiamondTieRebar.Depth
			{
			get { return Depth; }
			set { Depth = value; }
			}
		Double? Api_3_0.IIsmDiamondTieRebar.Width
			{
			get { return Width; }
			set { Width = value; }
			}
		Double? Api_4_0.IIsmDiamondTieRebar.Depth
			{
			get { return Depth; }
			set { Depth = value; }
			}
		Double? Api_4_0.IIsmDiamondTieRebar.Width
			{
			get { return Width; }
			set { Width = value; }
			}
		Double? Api_5_0.IIsmDiamondTieRebar.Depth
			{
			get { return Depth; }
			set { Depth = value; }
			}
		Double? Api_5_0.IIsmDiamondTieRebar.Width
			{
			get { return Width; }
			set { Width = value; }
			}
		#endregion

		#region Imp overrides.
		protected override IsmCurve3D GetBarShape ()
			{
			IsmCurve3D result = null;
			Double? depth = this.Depth;
			Double? width = this.Width;
			// With either length unset there is no shape, and null is returned.
			if (depth != null && width != null)
				{
				result = IsmRebarGeometryBuilder.DiamondTieShape (depth.Value, width.Value, null);
				}
			return result;
			}
		/// <summary>
		/// Flipping the R and S axes swaps the bar's start and end and reverses its hook
		/// directions.
		/// </summary>
		protected override void InternalAdjustForFlippedRAxisSAxis ()
			{
			FlipBarStartAndEnd ();
			NegateHookDirections ();
			}
		#endregion
		}
	}
