using System;

namespace Bentley.Structural.PropertyCatalog.Client {
  /// <summary>
  /// Solves a non linear equation by the bisection method.
  /// </summary>
  public class CBisections : CNonLinearEquation {
    /// <summary>
    /// First steps from X0 by Dx until f changes sign, then bisects that bracket. Returns false and
    /// the midpoint when Tolerance is not met within MaxIterations.
    /// </summary>
    public bool Root(double X0, double Dx, double Tolerance, int MaxIterations, out double Xf) {
      double Delta = Dx;
      double X1 = X0;
      double X2 = X0 + Delta;
      double Y1 = this.GetFunctionY(X1);
      double Y2 = this.GetFunctionY(X2);
      // Steps the other way when moving by Dx makes |f| larger without a sign change; for example
      // with f(0)=1 and f(1)=2 the search goes toward negative X.
      if (Math.Abs(Y1) < Math.Abs(Y2) && Y1 * Y2 > 0) {
        Delta = -Delta;
      }
      for (int i = 0; i < MaxIterations; i++) {
        // A sample that lands exactly on the root is returned at once; otherwise stepping continues
        // until the sign changes.
        if (Y1 == 0 || Y2 == 0) {
          Xf = Y1 == 0 ? X1 : X2;
          return true;
        } //End if
        if (Y1 * Y2 < 0) {
          break;
        } //End if

        X1 = X2;
        Y1 = Y2;
        X2 = X2 + Delta;
        Y2 = this.GetFunctionY(X2);
      } //End for

      // If no bracket was found, bisection still runs on the last pair of points and can only
      // succeed when a midpoint happens to fall within Tolerance.
      for (int i = 0; i < MaxIterations; i++) {
        double X = (X1 + X2) / 2;
        double Y = this.GetFunctionY(X);
        if (Math.Abs(Y) < Tolerance) {
          Xf = X;
          return true;
        } //End if

        // Keeps the half whose ends still have opposite signs, measured against the current Y2.
        if (Y * Y2 < 0) {
          X1 = X;
          Y1 = Y;
        } else {
          X2 = X;
          Y2 = Y;
        }
      } //End for i

      Xf = (X1 + X2) / 2;
      return false; //method is not convergent
    } //End of Root
  } //End of Class
} //End of namespace
