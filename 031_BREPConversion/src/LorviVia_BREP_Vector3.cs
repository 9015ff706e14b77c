/// <summary>
/// The LorviVia_BREP_Vector3 class allows items to be specified by 3 co-ordinates
/// </summary>
public class LorviVia_BREP_Vector3
{
    /// <summary>
    /// The coordinates are set only by the constructors and no setters exist, so a point cannot
    /// change once built.
    /// </summary>
    private double x;
    private double y;
    private double z;
 
   /// <summary>
    /// LorviVia_BREP_Vector3 constructor
    /// </summary>
    /// <param name="x">x coordinate</param>
    /// <param name="y">y coordinate</param>
    /// <param name="z">z coordinate</param>
    public LorviVia_BREP_Vector3(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
 
    /// <summary>
    /// default LorviVia_BREP_Vector3 constructor
    /// </summary>
    public LorviVia_BREP_Vector3()
    {
        // A default point lies at the origin, with all three coordinates zero.
        this.x = 0.0;
        this.y = 0.0;
        this.z = 0.0;
    }
 
    /// <summary>
    /// Returns the x value of the Vector3
    /// </summary>
    /// <returns>x coord</returns>
    public double X()
    {
        return this.x;
    }
 
    /// <summary>
    /// Returns the y value of the Vector3
    /// </summary>
    /// <returns>y coord</returns>
    public double Y()
    {
        return this.y;
    }
 
    /// <summary>
    /// Returns the z value of the Vector3
    /// </summary>
    /// <returns>z coord</returns>
    public double Z()
    {
        return this.z;
    }
}
