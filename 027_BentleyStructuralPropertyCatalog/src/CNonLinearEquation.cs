namespace Bentley.Structural.PropertyCatalog.Client {
  /// <summary>
  /// Base class for numerical solver to find the solution of a non linear equation
  /// </summary>
  public abstract class CNonLinearEquation {
    /// <summary>
    /// function that returns f(x)
    /// </summary>
    protected DonGetFunctionY FonGetFunctionY = null;

    /// <summary>
    /// Calculates F(X)
    /// </summary>
    /// <param name="X"></param>
    /// <returns></returns>
    protected double GetFunctionY(double X) {
      // With no function assigned, f(x) is taken as 0 for every X, so a solver treats any starting
      // point as a root.
      double Result = 0;
      if (FonGetFunctionY != null) {
        Result = FonGetFunctionY(X);
      }
      return Result;
    }

    /// <summary>
    /// Function that returns f(x)
    /// </summary>
    public DonGetFunctionY onGetFunctionY { get { return FonGetFunctionY; } set { FonGetFunctionY = value; } }
    /// <summary>
    /// Optional bounds; only CNewton uses them, and a null value means no limit on that side.
    /// </summary>
    public double? MaxX { get { return mMaxX; } set { mMaxX = value; } }
    public double? MinX { get { return mMinX; } set { mMinX = value; } }
    private double? mMaxX = null;
    private double? mMinX = null;
  }
}
