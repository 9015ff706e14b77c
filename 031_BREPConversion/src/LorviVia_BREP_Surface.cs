using System.Linq;

/// <summary>
/// The LorviVia_BREP_Surface specifies the defining characteristics of a surface using co-ordinates of normals and the surface's distance from the origin
/// </summary>
public class LorviVia_BREP_Surface
{
    /// <summary>
    /// These are stored as float while points use double, so plane data has less precision than
    /// vertex coordinates.
    /// </summary>
    private float nx;
    private float ny;
    private float nz;
    private float distance;
   
    /// <summary>
    /// LorviVia_BREP_Surface constructor.
    /// </summary>
    /// <param name="normx">x-coord of face normal.</param>
    /// <param name="normy">y-coord of face normal.</param>
    /// <param name="normz">z-coord of face normal.</param>
    /// <param name="distance">distance from origin.</param>
    public LorviVia_BREP_Surface(float normx, float normy, float normz, float distance)
    {
        // The normal is stored as given, with no normalising, so its length is whatever the caller
        // supplies.
        nx = normx;
        ny = normy;
        nz = normz;
        this.distance = distance;
    }

    /// <summary>
    /// LorviVia_BREP_Surface default constructor.
    /// </summary>
    public LorviVia_BREP_Surface()
    {
        // A default surface has a zero normal and defines no plane until it is replaced.
        nx = 0.0f;
        ny = 0.0f;
        nz = 0.0f;
        distance = 0.0f;
    }

    /// <summary>
    /// This function returns the x part of the surface's normal
    /// </summary>
    /// <returns>normal x part</returns>
    public float NormalX() 
    { 
        return this.nx; 
    }

    /// <summary>
    /// This function returns the y part of the surface's normal
    /// </summary>
    /// <returns>normal y part</returns>
    public float NormalY() 
    { 
        return this.ny; 
    }

    /// <summary>
    /// This function returns the z part of the surface's normal
    /// </summary>
    /// <returns>normal z part</returns>
    public float NormalZ() 
    { 
        return this.nz; 
    }
    /// <summary>
    /// This function returns the surface distance
    /// </summary>
    /// <returns>surface distance from origin.</returns>
    public float Distance() 
    { 
        return this.distance; 
    }
}
