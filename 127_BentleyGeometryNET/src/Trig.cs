namespace Bentley.GeometryNET
{
/// <summary>Trigonometric constants used by the solid details.</summary>
internal static class Trig
    {
    internal static double PI () { return System.Math.PI; }
    }

/// <summary>Matrix operations the solid details use.</summary>
internal static class DMatrix3dOperations
    {
    /// <summary>Multiplies each column of the matrix by its own factor.</summary>
    internal static void ScaleColumnsInPlace (this ref DMatrix3d matrix, double ax, double ay, double az)
        {
        matrix = DMatrix3d.FromColumns (ax * matrix.ColumnX, ay * matrix.ColumnY, az * matrix.ColumnZ);
        }
    }
}
