/*
 * Wraps an ellipse as an IScalarFunction of an angle in radians, returning the length of the
 * ellipse's tangent vector at that angle.
 */
using System;
using System.ComponentModel;		// for Attribute class DescriptionAttribute 
using System.Runtime.InteropServices;       // for other attributes

namespace Bentley.GeometryNET
	{
//! Function evaluator for via-culve tangent magnitude calculation
	internal class TangentMagnitudeAtRadiansFunction : IScalarFunction
		{
		public DEllipse3d mEllipse;

		public TangentMagnitudeAtRadiansFunction
		(
		ref DEllipse3d ellipse
		)
			{
			mEllipse = ellipse;
			}

		[DescriptionAttribute("Return tangent magnitude at specified angular parameter.")]
		public virtual double Eval
			(
			[DescriptionAttribute("Angular parameter, in radians")] double radians
			)
			{
			DVector3d tangent;
			Angle angle = Angle.FromRadians(radians);
			// The tangent comes back through the out argument, and the method's own return value
			// is not used.
			mEllipse.PointAtAngle (angle, out tangent);
			return tangent.Magnitude;
			}
		}
	}
