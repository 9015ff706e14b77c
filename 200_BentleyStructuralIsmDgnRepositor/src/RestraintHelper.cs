namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System;
	using Bentley.DgnPlatformNET;
	using Bentley.ECObjects.Instance;
	using Bentley.GeometryNET;

	internal class RestraintHelper
		{
		/// <summary>
		/// This enum groups PointSupport based on its stiffness.
		/// </summary>

		public enum RestraintSymbol : int
			{
			/// <summary>
			/// The explicit values start at 1, so the default value 0 is not a valid symbol.
			/// </summary>
			Free = 1,
			Pinned = 2,
			Fixed = 3,
			Other = 4,
			}

		/// <summary>
		/// Checks the stiffness vector to determine what the restraint symbol should be for a point support.
		/// </summary>

		public static RestraintSymbol EvaluatePointSupport (IECInstance instance)
			{
			bool rx = EvaluateStiffnessComponent (instance, IsmSchemaConstants.RAxisTranslationStiffness);
			bool sx = EvaluateStiffnessComponent (instance, IsmSchemaConstants.SAxisTranslationStiffness);
			bool tx = EvaluateStiffnessComponent (instance, IsmSchemaConstants.TAxisTranslationStiffness);
			bool rr = EvaluateStiffnessComponent (instance, IsmSchemaConstants.RAxisRotationStiffness);
			bool sr = EvaluateStiffnessComponent (instance, IsmSchemaConstants.SAxisRotationStiffness);
			bool tr = EvaluateStiffnessComponent (instance, IsmSchemaConstants.TAxisRotationStiffness);

			// For example, 1,1,1 for translation and 0,0,0 for rotation gives Pinned, while any
			// mixed pattern gives Other.
			bool translationAllTrue  = rx && sx && tx;
			bool translationAllFalse = !(rx || sx || tx);
			bool rotationAllTrue     = rr && sr && tr;
			bool rotationAllFalse    = !(rr || sr || tr);

			if (translationAllTrue && rotationAllTrue)
				return RestraintSymbol.Fixed;

			if (translationAllFalse && rotationAllFalse)
				return RestraintSymbol.Free;

			if (translationAllTrue && rotationAllFalse)
				return RestraintSymbol.Pinned;

			return RestraintSymbol.Other;
			}

		/// <summary>
		/// Checks the stiffness vector to determine what the restraint symbol should be for a curve support that points in the T axis direction.
		/// </summary>

		public static RestraintSymbol EvaluateCurveSupport (IECInstance instance)
			{
			// Only the R-axis rotation is checked, because the support runs along T.
			bool rx  = EvaluateStiffnessComponent (instance, IsmSchemaConstants.RAxisTranslationStiffness);
			bool sx  = EvaluateStiffnessComponent (instance, IsmSchemaConstants.SAxisTranslationStiffness);
			bool tx  = EvaluateStiffnessComponent (instance, IsmSchemaConstants.TAxisTranslationStiffness);
			bool rr  = EvaluateStiffnessComponent (instance, IsmSchemaConstants.RAxisRotationStiffness);

			bool translationAllTrue  = rx && sx && tx;
			bool translationAllFalse = !(rx || sx || tx);
			bool rotationFalse       = !rr;

			// Full translation restraint gives Pinned when the R rotation is free and Fixed when
			// it is restrained.
			if (translationAllTrue)
				return rotationFalse ? RestraintSymbol.Pinned : RestraintSymbol.Fixed;

			// A curve support with free translation but a restrained rotation falls through to
			// Other.
			if (translationAllFalse && rotationFalse)
				return RestraintSymbol.Free;

			return RestraintSymbol.Other;
			}

		/// <summary>
		/// A stiffness is considered "fixed" if its absolute value is 1 or more.
		/// </summary>

		private static bool EvaluateStiffnessComponent (IECInstance instance, string stiffnessPropName)
			{
			IECPropertyValue propertyValue = instance.GetPropertyValue (stiffnessPropName);
			bool             retVal        = false;
			double           stiffnessValue;

			// A missing or non-numeric value counts as unrestrained; a value of -1 counts as
			// restrained, because the sign is ignored.
			if (null != propertyValue && propertyValue.TryGetDoubleValue (out stiffnessValue))
				retVal = (1.0 <= Math.Abs (stiffnessValue));

			return retVal;
			}
		}
	}
