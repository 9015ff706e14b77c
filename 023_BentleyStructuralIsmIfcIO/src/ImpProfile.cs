/*
 * Holds one imported profile definition and turns it into model geometry or a section. The
 * definition is set by Import, SetDerived or SetCircle, each replacing the previous one, and the
 * other methods return null while none is set. CreateSurface places the first shape that has a 3D
 * perimeter in global coordinates, on a plane through the placement origin. CreateSurface2D
 * returns the first 2D perimeter as a surface, and GetSection resolves the section, going through
 * the parent when there is one.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
  {
    ImportSession Session;

    IfcProfileDef ProfileDef;
    /// <summary>
    /// Before any profile is set this falls back to ImpPlacement.IdentityLCS.
    /// </summary>
    public IsmCoordinateSystem3D LCS { get { return ProfileDef != null ? ProfileDef.Placement.LCS : ImpPlacement.IdentityLCS; } }

    public ImpProfile (ImportSession session)
    { this.Session = session; }

    public void Import (IECInstance profileDef, ImpPlacement placement, double precision)
    { ProfileDef = IfcProfileDef.Import (profileDef, Session, placement, precision); }

    /// <summary>
    /// The parent's definition becomes the ParentProfile of the new derived definition; the parent
    /// wrapper itself is not kept.
    /// </summary>
    public void SetDerived (ImpProfile parent, ImpCartesianTransform transform, double precision)
    { ProfileDef = new IfcDerivedProfileDef (parent.ProfileDef, transform, precision); }

    public void SetCircle (ImportSession session, ImpPlacement placement, double radius, double innerRadius, double precision)
    {
      var circ = new IfcCircleProfileDef (null, session, placement, precision);
      circ.SetRadius (radius, innerRadius);
      ProfileDef = circ;
    }

    #region Routines to create and extract geometry
    public IsmTrimmedSurface3D CreateSurface ()
    {
      var shapes = new System.Collections.Generic.List<ProfileShape> ();

      if (ProfileDef == null)
        return null;

      ProfileDef.GetShapes (shapes);

      // Returns on the first shape that has a perimeter, so further shapes, such as the other
      // parts of a composite profile, never reach the surface.
      foreach (var shape in shapes)
        {
        var perim = shape.Perimiter;

        if (perim != null)
          {
          var urotLCS = ProfileDef.Placement.LCS;

          // The perimeter is moved out of the profile's local system before the plane is built
          // from that same system's T axis and origin.
          perim = perim.InGlobalCoordinates (urotLCS);

          var plane = new IsmPlane3D (urotLCS.Axes.TAxis, urotLCS.Origin);
          var surf = new IsmTrimmedSurface3D (plane, perim);

          return surf;
          }
        }

      return null;
    }

    public IsmSurface2D CreateSurface2D ()
    {
      var shapes = new System.Collections.Generic.List<ProfileShape> ();
      if (ProfileDef == null)
        return null;

      ProfileDef.GetShapes (shapes);

      foreach (var shape in shapes)
        {
        var perim = shape.Perimiter2D;
        if (perim != null)
          {
          IsmSurface2D surf = new IsmPerimeterSurface2D (perim);
          return surf;
          }
        }

      return null;
    }

    public ImportSection.Data GetSection (out bool mirrored)
    {
      if (ProfileDef == null)
        {
        mirrored = false;
        return null;
        }

      ImportSection.Data ima;
      ima = null;
      // A profile with a parent takes the parent's section, so a derived profile reuses whatever
      // its parent resolves.
      if (ProfileDef.HasParent)
        ima = ProfileDef.ParentProfile.GetSection(out mirrored);
       else
      ima = ProfileDef.GetSection(out mirrored);

      {
        // The operator's mirroring can only turn the flag on; a true value already set by the
        // parent is kept.
        if (ProfileDef is IfcDerivedProfileDef && (ProfileDef as IfcDerivedProfileDef).IsMirrored)
          mirrored = true;
      }
      return ima;
    }
    #endregion
  }
}
