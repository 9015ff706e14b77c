using System;

namespace Bentley.Structural.PropertyCatalog.Client {
  /// <summary>
  /// Solves an non linear equation by Newton method.
  /// </summary>
  public class CNewton : CNonLinearEquation {
    /// <summary>
    /// Determines the solution of the non linear equation starting with the specified initial value.
    /// </summary>
    /// <param name="x">Initial value for the calculation. Will be replaced by the result.</param>
    /// <param name="Tolerance">Maximum tolerance.</param>
    /// <param name="MaxIterations">Maximum iterations allowed.</param>
    public bool Root(ref double x, double Tolerance, int MaxIterations) {
      double DeltaXr = 1.0;
      // The loop runs MaxIterations + 1 times because the bound is inclusive.
      for (int i = 0; i <= MaxIterations; i++) {
        double Xic = x; //X current
        double Yic = GetFunctionY(x); //Y current
        if (Math.Abs(Yic) < Tolerance) {
          return true;
        }
        // Backward difference that uses Tolerance as the step, for example (f(x) - f(x - 1e-6)) /
        // 1e-6.
        double dYdx = (Yic - GetFunctionY(x - Tolerance)) / Tolerance;
        // A flat slope would make the step infinite, so the method gives up and returns false.
        if (MathEx.IsZero(dYdx)) {
          break;
        }
        DeltaXr = Yic / dYdx;
        x = Xic - DeltaXr;
        double? Xr1 = MaxX;
        if (Xr1.HasValue) {
          // An overshoot past a bound is replaced by the midpoint between the previous x and that
          // bound, which keeps later iterates on the allowed side.
          if (MathEx.IsGreaterOrEqualThan(x, (double)MaxX)) {
            x = ((Xic + (double)MaxX) / 2);
          }
        }

        double? Xr = MinX;

        if (Xr.HasValue) {
          if (MathEx.IsLessOrEqualThan(x, (double)MinX)) {
            x = ((Xic + (double)MinX) / 2);
          }
        }
      } //Next, go on another interaction.
      return false;
    }
  }
}
