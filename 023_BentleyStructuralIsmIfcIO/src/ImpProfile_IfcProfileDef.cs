/*
 * Base type for every imported profile; it holds the session, the source instance, the placement
 * and the precision, and decides which profile family an instance belongs to. Import tries the
 * families in a fixed order, applies the position to parameterized and custom profiles, copies
 * ProfileType and ProfileName, and logs unsupported classes. GetSection finds or builds the
 * section for a profile. It first looks for a section stored for the instance, then, as the
 * settings allow, in section tables and by geometry, and only then builds one through the
 * overridable CreateSection, storing the result against the instance.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using System.Linq;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
  {
    #region class IfcProfileDef
    public abstract class IfcProfileDef
      {
      public readonly ImportSession Session;
      public readonly IECInstance ECProfileDef;
      public readonly ImpPlacement Placement;
      protected readonly double Precision;
      public int ProfileType;
      public ImpPlacement Position;

      IfcProfileDef m_parentProfile;
      bool m_hasParent;

      public abstract void GetShapes (List<ProfileShape> profileGeometry);

      /// <summary>
      /// Assigning null is ignored, so once a parent is set HasParent stays true and the parent
      /// cannot be cleared.
      /// </summary>
      public IfcProfileDef ParentProfile
        {
        get { return m_parentProfile; }
        set
          {
          if (value != null)
            {
            m_parentProfile = value;
            m_hasParent = true;
            }
          }
        }

      /// <summary>
      /// Subclasses that keep their instance override this getter; SetPosition reads the position
      /// relation through it.
      /// </summary>
      public virtual IECInstance ProfileDef { get; set; }

      public bool HasParent { get { return m_hasParent; } }

      public string ProfileName = "";

      protected IfcProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
        {
        Session = session;
        ECProfileDef = profileDef;
        // Placement is an object of its own, filled from the argument by Set.
        Placement = new ImpPlacement (session);
        Placement.Set (placement);
        Precision = precision;
        }

      public static IfcProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
        {
        IfcProfileDef def = null;

        // Tests run in this order: arbitrary closed, derived, the parameterized list, composite,
        // then the custom shapes; the first that gives a profile wins. The parameterized import
        // returns null outside its list, so its assignment inside the condition both tests and
        // keeps the result.
        if (IfcSchema.isa (profileDef, "IfcArbitraryClosedProfileDef", true))
          def = IfcArbitraryClosedProfileDef.Import (profileDef, session, placement, precision);
        else if (IfcSchema.isa (profileDef, "IfcDerivedProfileDef", true))
          def = IfcDerivedProfileDef.Import (profileDef, session, placement, precision);
        else if ((def = IfcParameterizedProfileDef.Import (profileDef, session, placement, precision)) != null)
          def = SetPosition (def);
        else if (IfcSchema.isa (profileDef, "IfcCompositeProfileDef", true))
          def = IfcCompositeProfileDef.Import (profileDef, session, placement, precision);
        else
          {
          var custom = IfcParameterizedCustomProfileDef.Import (profileDef, session, placement, precision);
          def = custom;
          if (custom != null)
            def = SetPosition (def);
          }

        // An unsupported class is traced and logged by its class name, and null goes back to the
        // caller.
        if (def == null)
          {
          IfcSchema.TraceInfo (profileDef);
          session.AddLogMessage (profileDef, Resources.Log_NotImpl, profileDef.ClassDefinition.Name);
          return def;
          }

        // ProfileType and ProfileName replace the defaults only when the instance has them;
        // otherwise ProfileName stays empty.
        int? profileType = IfcSchema.GetInt (((IECValueContainer)profileDef)["ProfileType"], null);
        if (profileType.HasValue)
          def.ProfileType = profileType.Value;

        string profileName = IfcSchema.GetString (((IECValueContainer)profileDef)["ProfileName"], null);
        if (profileName != null)
          def.ProfileName = profileName;

        return def;
        }

      public static IfcProfileDef SetPosition (IfcProfileDef me)
        {
        // The generic relation name is tried first, then a name built from the class, e.g.
        // IfcIShapeProfileDef_Position for an IfcIShapeProfileDef instance.
        var position = me.Session.IfcModel.RefMembers.GetSingle (me.ProfileDef, "IfcParameterizedProfileDef_Position", true);
        if (position == null)
          {
          string relationName = me.ProfileDef.ClassDefinition.Name + "_Position";
          position = me.Session.IfcModel.RefMembers.GetSingle (me.ProfileDef, relationName, true);
          }

        if (position != null)
          {
          me.Position = new ImpPlacement (me.Session);
          me.Position.SetFromAxis2Placement (position);
          me.Placement.MoveTo (me.Position, true);
          }

        return me;
        }

      public virtual ImportSection.Data GetSection (out bool mirrored)
        {
        mirrored = false;
        ImportSection.Data data = null;

        // Profiles without an instance skip this lookup and are not stored at the end, so a new
        // section may be built on each call.
        if (ECProfileDef != null)
          {
          data = Session.Sections.FindByInstance (ECProfileDef);
          if (data != null)
            return data;
          }

        var shapes = new List<ProfileShape> ();
        // The shapes feed the table match, the geometry match and, if both fail, the new section.
        GetShapes (shapes);

        // Each further lookup runs only while nothing has been found, and only when its setting
        // allows it.
        if (data == null && Settings.Default.UseTableSectionStandards > 0)
          {
          var tableSection = new ImpAsTableSection (this, shapes);
          data = tableSection.Execute ();
          }

        if (data == null && Settings.Default.CompareProfilesGeometry)
          data = Session.Sections.FindByGeometry (shapes, Precision);

        // A newly built section is named after ProfileName and keeps its shapes in Geom.
        if (data == null)
          {
          data = CreateSection (shapes);
          ((IsmObject)data.Section).Name = ProfileName;
          data.Geom = shapes;
          }

        if (ECProfileDef != null)
          Session.Sections.Add (ECProfileDef, data);

        return data;
        }

      protected virtual ImportSection.Data CreateSection (IEnumerable<ProfileShape> shapes)
        {
        // Only the first shape, with its holes, becomes the outline of the custom section.
        var shape = shapes.FirstOrDefault ();

        var section = Session.IsmModel.AddCustomSection (null);
        section.Shape = new IsmPerimeterSurface2D (shape.Perimiter2D, shape.Holes2D);

        var shapeBox = shape.Perimiter2D.BoundingBox;
        var sectionBox = section.BoundingBox;

        var data = new ImportSection.Data ();
        data.Section = section;

        // The offset is the centre of the shape's box minus the centre of the section's box.
        // Example: a shape box (0,0)-(100,200) and a section box (-50,-100)-(50,100) give minDiff
        // and maxDiff (-50,-100), centre (-50,-100) and Offset (50, 100, z), where z is taken from
        // the first point of the 3D perimeter.
        var minDiff = sectionBox.MinPoint.Minus (shapeBox.MinPoint);
        var maxDiff = sectionBox.MaxPoint.Minus (shapeBox.MaxPoint);
        var sum = minDiff.Plus (maxDiff);
        var center = new IsmPoint2D (sum.X / 2.0, sum.Y / 2.0);
        double offsetZ = shape.Perimiter.StartPoint.Z;

        data.Offset = new IsmPoint3D (-center.X, -center.Y, offsetZ);
        return data;
        }
      }
    #endregion
  }
}
