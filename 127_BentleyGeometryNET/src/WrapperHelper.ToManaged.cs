namespace Bentley.GeometryNET
{
	internal partial class WrapperHelper
	{
		/// <summary>
		/// Conversions of the native core's value types to the managed ones, field by field.
		/// </summary>
		unsafe internal static DPoint3d ConvertDPoint3dToManaged(Bentley.DPoint3d* native)
		{
			return new DPoint3d(native->x, native->y, native->z);
		}
		unsafe internal static DPoint3d ConvertToManaged(Bentley.DPoint3d* native)
		{
			return ConvertDPoint3dToManaged(native);
		}
		unsafe internal static DPoint2d ConvertDPoint2dToManaged(Bentley.DPoint2d* native)
		{
			return new DPoint2d(native->x, native->y);
		}
		unsafe internal static DVector3d ConvertDVec3dToManaged(Bentley.DVec3d* native)
		{
			return new DVector3d(native->x, native->y, native->z);
		}
		unsafe internal static RgbFactor ConvertRgbFactorToManaged(Bentley.RgbFactor* native)
		{
			return new RgbFactor(native->red, native->green, native->blue);
		}
		unsafe internal static RgbFactor ConvertToManaged(Bentley.RgbFactor* native)
		{
			return ConvertRgbFactorToManaged(native);
		}
		unsafe internal static FloatRgb ConvertFloatRgbToManaged(Bentley.FloatRgb* native)
		{
			return new FloatRgb(native->red, native->green, native->blue);
		}
		unsafe internal static FloatRgb ConvertToManaged(Bentley.FloatRgb* native)
		{
			return ConvertFloatRgbToManaged(native);
		}
		/// <summary>
		/// The native transform is three rows of four doubles: the matrix row and then the translation.
		/// </summary>
		unsafe internal static DTransform3d ToDTransform3d(Bentley.Transform* native)
		{
			double* f = native->form3d;
			return new DTransform3d(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11]);
		}
		/// <summary>
		/// The curve vector's accessor hands out the primitive itself rather than its smart pointer.
		/// </summary>
		unsafe internal static CurvePrimitive ConvertICurvePrimitivePtrToManaged(Bentley.ICurvePrimitive* native)
		{
			return null == native ? null : new CurvePrimitive(native);
		}
	}
}
