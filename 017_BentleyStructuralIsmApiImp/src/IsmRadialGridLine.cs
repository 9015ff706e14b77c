/*
 * Models a radial grid line: a stored Angle and optional radius limits, combined with the owning
 * radial grid's origin and its two axes, give a straight segment that runs outward from the grid
 * origin. The static constructor registers three double properties on top of the base grid line's
 * properties, and the Angle and radius accessors read and write them by name through GetProperty
 * and SetProperty. A line with no radius limit of its own uses its grid's limit, and Line returns
 * null when any input is missing or the radius range is empty. CopyShadowId looks for a line with
 * the same angle on the grid's shadow grid and takes over that line's id. The three versioned
 * interface blocks all forward to the same public members.
 */
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog.Client;
using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
    using IIsmCurve3D = Api_5_0.IIsmCurve3D;
	using IIsmGrid = Api_5_0.IIsmGrid;
	using IIsmGridLine = Api_5_0.IIsmGridLine;
	using IIsmLineSegment3D = Api_5_0.IIsmLineSegment3D;
	using IIsmObject = Api_5_0.IIsmObject;
	using IIsmPropertyHolder = Api_5_0.IIsmPropertyHolder;
	using IIsmRadialGrid = Api_5_0.IIsmRadialGrid;
	using IIsmRadialGridLine = Api_5_0.IIsmRadialGridLine;
	using IIsmSubObject = Api_5_0.IIsmSubObject;
	using IIsmUnitConverter = Api_5_0.IIsmUnitConverter;
	using IsmObjectType = Api_5_0.IsmObjectType;

    public class IsmRadialGridLine : IsmGridLine, IIsmRadialGridLine, Api_3_0.IIsmRadialGridLine, Api_4_0.IIsmRadialGridLine
    {
        #region Class initialization

        /// <summary>
        /// Hides the base class's holder info so that PropertyHolderInfo below returns the set that
        /// includes the radial properties.
        /// </summary>
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

		static IsmRadialGridLine()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.RadialGridLine, "IsmRadialGridLine");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		// This function is needed to force the class to initialize
		public static void InitializeClass() { }

        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // The inherited grid line properties are registered first, then the three radial ones
            // are added to the same info.
            IsmGridLine.InitializePropertyHolderInfo(info);
            info.AddEcDoubleProperty("Angle", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
			info.AddEcDoubleProperty("MaximumRadius", Api.V2, Api.V5, PropertyEditability.Editable, "L");
			info.AddEcDoubleProperty("MinimumRadius", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        #endregion

        public IsmRadialGridLine(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override void InitializeReferences(object[] references)
        {
			string id = (string)references[0];

			// Expects references[1] to be an IsmGrid, and the cast throws if it is not; the grid
			// is stored with ForceSetProperty.
			IsmGrid ismGrid = (IsmGrid)references[1];
			ForceSetProperty("Grid", ismGrid);
		}

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
			// Only Angle is required here, because a missing radius can still be taken from the
			// grid.
			checkResults.CheckNonNull("Angle.Required", this, Angle, "Angle must be set.");
        }

        public override IsmCurve3D Curve
        {
            // Gives base-class geometry callers the computed segment, which is null whenever Line
            // cannot be built.
            get { return Line; }
		}

        public override IsmGridLineKind GridLineKind
        {
            get { return IsmGridLineKind.RadialGridLine; }
        }

        public double? Angle
        {
            get { return (double?)GetProperty("Angle"); }
            set { SetProperty("Angle", value); }
        }

		/// <summary>
		///  Copies the id from a shadow object if one with the same angle can be found.
		/// </summary>
		public bool CopyShadowId(double tolerance)
		{
			// Any exception inside turns into false, so callers cannot tell a failure apart from
			// "no match found".
			try
			{
				//  Find the shadow object.
				IsmRadialGrid grid = Grid;
				double? otherAngle = Angle;
				if (grid == null || otherAngle == null)
					return false;

				// If the shadow object is not a radial grid, this cast throws and the catch
				// returns false.
				IsmRadialGrid ismShadowGrid = (IsmRadialGrid)grid.ShadowObject();
				if (ismShadowGrid == null)
					return false;

				//  Find the grid line with the same angle on the shadow object.
				List<IsmRadialGridLine> gridLines = ismShadowGrid.RadialGridLines;
				string shadowId = null;
				foreach (IsmRadialGridLine gridLine in gridLines)
				{
					// The first shadow line within tolerance wins, and the loop stops there, so
					// later lines with the same angle are ignored.
					if (IsmMath.DoubleEquals(otherAngle, gridLine.Angle, 0, tolerance))
					{
						shadowId = gridLine.Id;
						break;
					}
				}
				// With no match, or when the matched id already belongs to another object in this
				// model, nothing changes and false is returned; otherwise this object is renamed
				// to the shadow id.
				if (shadowId == null)
					return false;

				//  Make sure no other object with this id is in this model.
				if (Model.FindObject(shadowId) != null)
					return false;

				//  Change the id to the found shadow id.
				Model.ChangeObjectIds(this, Id, shadowId);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public double? EffectiveMaximumRadius
		{
			get
			{
				// The line's own limit takes precedence; for example, if MaximumRadius is null and
				// grid.MaximumRadius is 10, the result is 10. The result is null only when both
				// are unset or there is no grid.
				double? effectiveMaximumRadius = MaximumRadius;
				if (effectiveMaximumRadius != null) return effectiveMaximumRadius;
				IsmRadialGrid grid = Grid;
				if (grid != null) return grid.MaximumRadius;
				return null;
			}
		}

		public double? EffectiveMinimumRadius
		{
			get
			{
				// Same fallback as EffectiveMaximumRadius, applied to the lower limit.
				double? effectiveMinimumRadius = MinimumRadius;
				if (effectiveMinimumRadius != null) return effectiveMinimumRadius;
				IsmRadialGrid grid = Grid;
				if (grid != null) return grid.MinimumRadius;
				return null;
			}
		}

        public new IsmRadialGrid Grid
        {
            // The base Grid is cast, so a non-radial grid stored there makes this getter throw.
            get { return (IsmRadialGrid)(base.Grid); }
        }

        public new IsmLineSegment3D Line
        {
            get
            {
                IsmRadialGrid grid = Grid;
                if (grid == null)
                    return null;

                double? effectiveMinimumRadius = EffectiveMinimumRadius;
                double? effectiveMaximumRadius = EffectiveMaximumRadius;
                double? angle = Angle;
                IsmPoint3D rAxis = grid.RAxis;
                IsmPoint3D sAxis = grid.SAxis;
                IsmPoint3D origin = grid.Origin;
                // Any missing input yields null rather than a partial segment.
                if (effectiveMinimumRadius == null || effectiveMaximumRadius == null || angle == null || rAxis == null || sAxis == null || origin == null)
                    return null;
                // Equal or inverted limits also yield null, so a zero-length or reversed segment
                // is never returned.
                if (effectiveMaximumRadius <= effectiveMinimumRadius)
                    return null;

                // The API angle is converted to the internal angle unit before it is passed to Sin
                // and Cos.
                double radians = IsmUnitConverter.ApiToInternalAngle((double)angle);
                double sinTheta = Math.Sin(radians);
                double cosTheta = Math.Cos(radians);
                // The direction is cos·rAxis + sin·sAxis. For example, with origin (0,0,0), rAxis
                // (1,0,0), sAxis (0,1,0), an internal angle of π/2 and radii 2 to 5, the direction
                // is (0,1,0), the start is (0,2,0) and the end is (0,5,0).
                IsmPoint3D tempPoint = rAxis.Times(cosTheta).Plus(sAxis.Times(sinTheta));
                IsmPoint3D startPoint = origin.Plus(tempPoint.Times((double)effectiveMinimumRadius));
                IsmPoint3D endPoint = origin.Plus(tempPoint.Times((double)effectiveMaximumRadius));
                return new IsmLineSegment3D(startPoint, endPoint);
            }
        }

        public double? MaximumRadius
        {
            get { return (double?)GetProperty("MaximumRadius"); }
            set { SetProperty("MaximumRadius", value); }
        }

        public double? MinimumRadius
        {
            get { return (double?)GetProperty("MinimumRadius"); }
            set { SetProperty("MinimumRadius", value); }
        }

		#region Api_3_0.IIsmRadialGridLine Members

		/// <summary>
		/// Every member of each versioned interface block forwards to the public member of the same
		/// name, so all API versions see the same stored values.
		/// </summary>
		double? Api_3_0.IIsmRadialGridLine.Angle
		{
			get { return Angle; }
			set { Angle = value; }
		}

		bool Api_3_0.IIsmRadialGridLine.CopyShadowId(double tolerance)
		{
			return CopyShadowId(tolerance);
		}

		double? Api_3_0.IIsmRadialGridLine.EffectiveMaximumRadius
		{
			get { return EffectiveMaximumRadius; }
		}

		double? Api_3_0.IIsmRadialGridLine.EffectiveMinimumRadius
		{
			get { return EffectiveMinimumRadius; }
		}

		Api_3_0.IIsmRadialGrid Api_3_0.IIsmRadialGridLine.Grid
		{
			get { return Grid; }
		}

		Api_3_0.IIsmLineSegment3D Api_3_0.IIsmRadialGridLine.Line
		{
			get { return Line; }
		}

		double? Api_3_0.IIsmRadialGridLine.MaximumRadius
		{
			get { return MaximumRadius; }
			set { MaximumRadius = value; }
		}

		double? Api_3_0.IIsmRadialGridLine.MinimumRadius
		{
			get { return MinimumRadius; }
			set { MinimumRadius = value; }
		}

		#endregion

		#region Api_4_0.IIsmRadialGridLine Members

		double? Api_4_0.IIsmRadialGridLine.Angle
		{
			get { return Angle; }
			set { Angle = value; }
		}

		bool Api_4_0.IIsmRadialGridLine.CopyShadowId(double tolerance)
		{
			return CopyShadowId(tolerance);
		}

		double? Api_4_0.IIsmRadialGridLine.EffectiveMaximumRadius
		{
			get { return EffectiveMaximumRadius; }
		}

		double? Api_4_0.IIsmRadialGridLine.EffectiveMinimumRadius
		{
			get { return EffectiveMinimumRadius; }
		}

		Api_4_0.IIsmRadialGrid Api_4_0.IIsmRadialGridLine.Grid
		{
			get { return Grid; }
		}

		Api_4_0.IIsmLineSegment3D Api_4_0.IIsmRadialGridLine.Line
		{
			get { return Line; }
		}

		double? Api_4_0.IIsmRadialGridLine.MaximumRadius
		{
			get { return MaximumRadius; }
			set { MaximumRadius = value; }
		}

		double? Api_4_0.IIsmRadialGridLine.MinimumRadius
		{
			get { return MinimumRadius; }
			set { MinimumRadius = value; }
		}

		#endregion

		#region IIsmRadialGridLine Members

		double? IIsmRadialGridLine.Angle
		{
			get { return Angle; }
			set { Angle = value; }
		}

		bool IIsmRadialGridLine.CopyShadowId(double tolerance)
		{
			return CopyShadowId(tolerance);
		}

		double? IIsmRadialGridLine.EffectiveMaximumRadius
		{
			get { return EffectiveMaximumRadius; }
		}

		double? IIsmRadialGridLine.EffectiveMinimumRadius
		{
			get { return EffectiveMinimumRadius; }
		}

		IIsmRadialGrid IIsmRadialGridLine.Grid
		{
			get { return Grid; }
		}

		IIsmLineSegment3D IIsmRadialGridLine.Line
		{
			get { return Line; }
		}

		double? IIsmRadialGridLine.MaximumRadius
		{
			get { return MaximumRadius; }
			set { MaximumRadius = value; }
		}

		double? IIsmRadialGridLine.MinimumRadius
		{
			get { return MinimumRadius; }
			set { MinimumRadius = value; }
		}

		#endregion
    }
}
