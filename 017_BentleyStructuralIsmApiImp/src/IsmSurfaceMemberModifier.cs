/*
 * Implements a surface member modifier, which is a region attached to a parent surface member and
 * carries its own placement surface, offset, thickness, material, bending behavior, modification
 * priority and location. All state lives in property slots described by one static property table,
 * and every typed property reads and writes through GetProperty and SetProperty by name, so the
 * names registered in InitializePropertyHolderInfo must match the accessors exactly. The shadow
 * helpers find this modifier's counterpart in the shadow model and copy its id, placement surface
 * or boundary point order, adjusting the offset so the geometry stays where it was. Explicit
 * interface members at the end expose the same state to three interface generations, converting
 * enums and geometry with the SC.Cast family.
 */
using System;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_5_0;

// NOTE: Code in this class must not use reflection as the reflection is performed by the IpcProxy which inherits from this class

namespace Bentley.Structural.Ism.ApiImp
   {

   /// <summary>
   /// Every versioned modifier and region interface is implemented explicitly further down and
   /// forwards to the public members, so a caller holding any interface generation reaches the same
   /// property slots.
   /// </summary>
   public class IsmSurfaceMemberModifier : IsmSubObject, IsmSurfaceMemberRegion,        // 3,4,5
      Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier,
      Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier,
      Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier, Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion, Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion, Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion
      {
      /// <summary>
      /// One table is shared by every instance; PropertyHolderInfo returns it, so each GetProperty
      /// or SetProperty call on any modifier resolves its property name against this table.
      /// </summary>
      protected static IsmPropertyHolderInfo s_propertyHolderInfo;
      /// <summary>
      /// The static constructor runs once, before the type is first used, so the table is built and
      /// filled before any instance exists or any property is touched.
      /// </summary>
      static IsmSurfaceMemberModifier ()
         {
         s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.SurfaceMemberModifier, "IsmSurfaceMemberModifier");
         // The table must be filled before it is used, which is why creation and filling happen
         // together here and not lazily.
         InitializePropertyHolderInfo (s_propertyHolderInfo);
         }

      /// <summary>
      /// Called once at application start-up to force the correct static initialization order.
      /// 
      /// It is permitted for this function to be called multiple times.
      /// </summary>
      public static void InitializeClass ()
         {
         }

      /// <summary>
      /// Registers the inherited IsmObject properties first, then this type's own, each with the
      /// first and last Api version that exposes it, its value type, its editability and, for
      /// lengths, the dimension "L".
      /// </summary>
      protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
         {
         IsmObject.InitializePropertyHolderInfo (info);
         // Use and BendingBehavior are registered from Api.V3, while PlacementSurface,
         // ModificationPriority, Offset and Thickness start at Api.V1.
         info.AddEcEnumProperty       ("Use", Api.V3, Api.V5, typeof (IsmSurfaceMemberModifierUse), PropertyEditability.Editable);
         info.AddEcEnumProperty       ("PlacementSurface", Api.V1, Api.V5, typeof (IsmPlacementSurface), PropertyEditability.Editable);
         info.AddEcEnumProperty       ("BendingBehavior", Api.V3, Api.V5, typeof(IsmSurfaceMemberBendingBehavior), PropertyEditability.Editable);
         info.AddEcIntProperty        ("ModificationPriority", Api.V1, Api.V5, PropertyEditability.Editable);
         info.AddEcDoubleProperty     ("Offset", Api.V1, Api.V5, PropertyEditability.Editable, "L");
         info.AddEcDoubleProperty     ("Thickness", Api.V1, Api.V5, PropertyEditability.Editable, "L");
         // RAxisOrientation is stored as a global vector; the ValidateUnitVector validator
         // registered below is bound to the same name.
         info.AddEcGeometryProperty      ("RAxisOrientation", Api.V1, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, 
            PropertyEditability.Editable, null);
         // Location is the only property registered from Api.V4, and it is marked Readable |
         // Writable instead of Editable like most of the others.
         info.AddSurfaceMemberLocationProperty ("Location", Api.V4, Api.V5, typeof (IsmTrimmedSurface3D), PropertyGeometryType.Surface3D, PropertyCoordinateSystem.Global, PropertyEditability.Readable | PropertyEditability.Writable, "L");        // Global + Length = specialized handling
         info.AddForwardReferenceProperty      ("Material", Api.V1, Api.V5, typeof (IsmSurfaceMemberMaterial), PropertyEditability.Editable, ReferenceRequirement.Optional);
         // SurfaceMember is Required and only Readable; InitializeReferences writes it with
         // ForceSetProperty, and HasRequiredRelationships tests it.
         info.AddForwardReferenceProperty      ("SurfaceMember", Api.V1, Api.V5, typeof (IsmSurfaceMember), PropertyEditability.Readable, ReferenceRequirement.Required);
         // Validators are bound by property name, so renaming a registered property above means
         // renaming it in these calls too.
         info.AddValidator            ("RAxisOrientation", new IsmPropertyInfo.ValidatePropertyHandler (IsmPropertyValidators.ValidateUnitVector));
         info.AddValidator            ("Thickness", new IsmPropertyInfo.ValidatePropertyHandler (IsmSurfaceMemberRegionCalcs.ValidateThickness));
         info.AddValidator            ("Offset", new IsmPropertyInfo.ValidatePropertyHandler (IsmSurfaceMemberRegionCalcs.ValidateOffset));
         }

      /// <summary>
      /// Passes the backing instance and owning model to the base; this class keeps no fields of
      /// its own, since all state is in property slots.
      /// </summary>
      public IsmSurfaceMemberModifier (Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
         {
         }

      /// <summary>
      /// Hands the base class this type's static table, so lookups use the modifier's property set
      /// and not a base type's.
      /// </summary>
      protected override IsmPropertyHolderInfo PropertyHolderInfo ()      { return s_propertyHolderInfo; }

      // Unpacks the references array from CreateInModel and sets the references into using the ForceProperty variety
      public override void InitializeReferences (object[] references)
         {
         // The array is read by position: index 0 as a string and index 1 as the parent surface
         // member; an array with fewer than two entries throws IndexOutOfRangeException, and a
         // wrong element type throws InvalidCastException.
         String regionId = (String) references[0];
         IsmSurfaceMember surfaceMember = (IsmSurfaceMember) references[1];
         // ForceSetProperty is used instead of the SurfaceMember setter, which goes through
         // SetProperty, because the property is registered as Readable only.
         ForceSetProperty ("SurfaceMember", surfaceMember);
         }

      /// <summary>
      /// A modifier counts as fully related only once its parent surface member is set.
      /// </summary>
      public override bool HasRequiredRelationships { get { return SurfaceMember != null; } }

      // Display approach : Short - no dims and no version of tag; Tag - Name, Thickness, Material, (no version of name tag)
      public override string ChangeManagementUiTag (UiTagLength tagLength)
         {
         // The tag is assembled in a fixed order: name, thickness with units, the material's short
         // tag, then the parent's short tag. Each optional part is left out when null, and
         // BuildUiTagFromTagList formats the list for the requested length.
         List<String> tags = new List<String> ();
         tags.Add (Name);

         if (Thickness != null)
            {
            IsmPropertyInfo info = PropertyInfo ("Thickness");
            // Produces the thickness converted to the user's units followed by a space and the
            // unit label taken from the property info.
            tags.Add (info.GetSimplifiedUserValueString ((IsmPropertyHolder) this, 4) + " " + info.UserUnits);
            }

         if (Material != null)
            {
            var material = Material as IsmMaterial;
            tags.Add (material.ChangeManagementUiTagOrUserTypeName (UiTagLength.Short));
            }

         // Reads SurfaceMember once into a local, so the null test and the tag call use the same
         // value from a single property lookup.
         if (SurfaceMember != null)
            {
            var sm = SurfaceMember;
            tags.Add (sm.ChangeManagementUiTagOrUserTypeName (UiTagLength.Short));
            }

         return BuildUiTagFromTagList (tags, tagLength);
         }

      /// <summary>
      /// Commands are matched by exact, case-sensitive string; any other command, or any version of
      /// this one the base handles, falls through to the base dispatcher.
      /// </summary>
      protected override object DoCommand (String command, Object[] parameters, Api apiVersion)
         {
         if (command == "CopyShadowBoundaryPointOrderAndAdjustAll")
            return CopyShadowBoundaryPointOrderAndAdjustAll ();

         return base.DoCommand (command, parameters, apiVersion);
         }

      /// <summary>
      /// The command is reported as supported only for Api.V1 and Api.V2; for later versions this
      /// returns false without asking the base, and those versions reach the same method through
      /// the explicit interface members below.
      /// </summary>
      public override bool SupportsCommand (String command, Api apiVersion)
         {
         if (command == "CopyShadowBoundaryPointOrderAndAdjustAll")
            return apiVersion == Api.V1 || apiVersion == Api.V2;

         return base.SupportsCommand (command, apiVersion);
         }

      // Base version checks: Location, Location.Surface, Location.Boundaries []    | OK using any Api version.
      public override void StandardsCheck (IsmStandardsCheckResults checkResults)
         {
         // Base checks run first; PlanarBoundary is null both when Location is null and when its
         // surface is not planar, so the four boundary checks below receive null in either case.
         base.StandardsCheck (checkResults);

         checkResults.CheckNonNull      ("Boundary.Required", this, PlanarBoundary, "Boundary must be set.");
         checkResults.CheckBoundaryClosed       ("Boundary.Closed", this, PlanarBoundary, "Boundary must be closed.");
         checkResults.CheckBoundaryPlanar       ("Boundary.Planar", this, PlanarBoundary, "Boundary must be planar.");
         checkResults.CheckBoundaryStartPoint   ("Boundary.StartPoint", this, PlanarBoundary, "Boundary must start with min-z, min-y, min-x point.");

         // The direction and plane comparisons need the parent's boundary, so they run only when a
         // parent is set.
         if (SurfaceMember != null)
            {
            checkResults.CheckBoundaryDirectionMatch ("Boundary.Direction", this, SurfaceMember.PlanarBoundary, PlanarBoundary, "Boundary direction must match Surface Member Boundary direction.");
            checkResults.CheckBoundaryPlaneMatch     ("Boundary.Plane", this, SurfaceMember.PlanarBoundary, PlanarBoundary, "Boundary plane must match Surface Member Boundary plane.");
            }

         // PlacementSurface is checked only for being set; RAxisOrientation is checked for unit
         // length and for lying in the boundary plane.
         checkResults.CheckNonNull      ("PlacementSurface.Required", this, PlacementSurface, "PlacementSurface must be set.");
         checkResults.CheckUnitVector   ("RAxisOrientation.UnitVector", this, RAxisOrientation, "RAxisOrientation must be unit vector.");
         checkResults.CheckVectorInBoundaryPlane      ("RAxisOrientation.InBoundaryPlane", this, RAxisOrientation, PlanarBoundary, "RAxisOrientation must be in Boundary plane.");

         // Explicitly avoiding checking RAxisOrientation is perpendiculaor to PlacementSurface|SurfaceMember

         IsmSurfaceMemberMaterial mat = Material != null || SurfaceMember == null ? Material : SurfaceMember.Material;
         // mat is this modifier's own Material, or the parent's Material when this one has none
         // and a parent exists; for example, with no own material and a parent material that
         // includes thickness, an explicit Thickness is flagged.
         if (mat != null && mat.IncludesThickness)        // Materials that include thickness imply the thickness, so an explicit one is flagged
               checkResults.CheckNull      ("Thickness.NotRequired", this, Thickness, "Thickness should not be set as thickness is implied by material.");

         // The lower bound is double.Epsilon, the smallest positive double, so a thickness of 0 is
         // out of range while any positive value passes.
         checkResults.CheckRange      ((String) "Thickness.GreaterThanZero", (IsmObject) this, Thickness, double.Epsilon, double.MaxValue, "Thickness (if set) should be greater than zero.");

         if (Material == SurfaceMember.Material)
            checkResults.AddError ("Material.Duplicate", this, "Material has no effect as it is the same as SurfaceMember's Material.");
         }

      #region Additional class functionality needed for UI Integration
      /// <summary>
      /// Stories are taken from the parent surface member; without a parent a new empty list is
      /// returned rather than null.
      /// </summary>
      public override List<IsmStory> AssociatedStories ()
         {
         var sm = SurfaceMember;
         if (sm != null)
            return sm.AssociatedStories ();

         return new List<IsmStory> ();
         }
      #endregion

      /// <summary>
      /// After the base assignment, the material's RealMaterial is assigned to the same
      /// substructure, so the referenced material goes with the modifier; nothing extra happens
      /// when Material is null.
      /// </summary>
      public override void AssignToSubStructure (IsmSubStructure ismSubStructure)
         {
         base.AssignToSubStructure (ismSubStructure);
         if (Material != null)
            IsmObject.AssignToSubStructure (ismSubStructure, (IsmObject) Material.RealMaterial);
         }

      #region IsmSurfaceMemberRegion Implementations

      #region Properties (but not PlanarBoundary)
      /// <summary>
      /// A null value means the bending behavior is unset; the cast relies on GetProperty returning
      /// a boxed enum of this type or null.
      /// </summary>
      public IsmSurfaceMemberBendingBehavior? BendingBehavior
         {
         get { return (IsmSurfaceMemberBendingBehavior?) GetProperty ("BendingBehavior"); }
         set { SetProperty ("BendingBehavior", value); }
         }

      public IsmSurfaceMemberModifierUse? Use
         {
         get { return (IsmSurfaceMemberModifierUse?) GetProperty ("Use"); }
         set { SetProperty ("Use", value); }
         }
      #endregion
      #region Methods (but not BoundaryPolygon, CenterPolygon)

      /// <summary>
      /// The double cast through object compiles whatever ShadowObject's static type is; at run
      /// time a null shadow passes through as null, and a shadow of another type throws
      /// InvalidCastException.
      /// </summary>
      public bool CopyCompatibleShadowBendingBehavior ()             // Copies current (Catalog Compatible) bending behavior to the analytical counterpart
         {
         return IsmSurfaceMemberRegionCalcs.CopyCompatibleShadowBendingBehavior (this, (IsmSurfaceMemberModifier) (object) ShadowObject());
         }

      // Assumes the region has a planar boundary -
      public IsmPolygon3D BoundaryPolygon ()                // Converts the curves of the Boundary property into a polygon
         {
         // The conversion is delegated to IsmSurfaceMemberRegionCalcs, which receives this
         // modifier as the region.
         return IsmSurfaceMemberRegionCalcs.CalcBoundaryPolygon (this);
         }

      public IsmPolygon3D CentroidPolygon ()                // Converts the SurfaceMember's location into a polygon at the centroid - Closes the polyloop
         {
         // Also delegated to IsmSurfaceMemberRegionCalcs with this object as the region, the same
         // helper path used by BoundaryPolygon.
         return IsmSurfaceMemberRegionCalcs.CalcCentroidPolygon (this);
         }
      #endregion

      #endregion      // IsmSurfaceMemberRegion Implementations

      #region Additional IsmSurfaceMemberModifier Implementations
      /// <summary>
      /// Renames this modifier to the id of a shadow-model modifier. The candidates are the
      /// modifiers of the shadow surface member that has the same id as this modifier's parent, and
      /// the first one, in Modifiers order, whose planar boundary equals this boundary within
      /// tolerance is chosen. Returns false and leaves the id unchanged when any lookup fails, when
      /// the chosen id is already found in this model, or when anything throws.
      /// </summary>
      public bool CopyShadowId (double tolerance)
         {
         try
            {
            IsmModel shadowModel = ShadowModel ();
            if (shadowModel == null)      // Unlikely this will ever happen
               return false;

            if (SurfaceMember == null || PlanarBoundary == null)    // There is no valid match, leave the current ID as-is
               return false;

            // The boundary is read once into a local, so each comparison in the loop uses the same
            // curve instead of rebuilding it from Location.
            IsmCurve3D curve = PlanarBoundary;
            IsmSurfaceMember matchSurfaceMember = shadowModel.FindSurfaceMember (SurfaceMember.Id);
            if (matchSurfaceMember == null)     // There is no match for the parent surface member, leave the current ID as-is
               return false;

            IList<IsmSurfaceMemberModifier> candidateModifiers = matchSurfaceMember.Modifiers;

            String matchId = null;
            foreach (IsmSurfaceMemberModifier mod in candidateModifiers)
               {
               IsmCurve3D shadowMemberBoundary = mod.PlanarBoundary;
               // Candidates without a planar boundary are skipped; the caller's tolerance goes in
               // the third argument of Equals, with 0.0 in the second.
               if (shadowMemberBoundary != null && shadowMemberBoundary.Equals (curve, 0.0, tolerance))
                  {
                  matchId = mod.Id;
                  break;
                  }
               }

            if (matchId == null)        // There is no match based on the attributes, leave the current ID as-is
               return false;

            // Next check to see if the matchId is already in use
            if (Model.FindObject (matchId) != null)              // Id already in use
               return false;

            // Change the ID of this
            Model.ChangeObjectIds (this, Id, matchId);

            return true;            // Yay! It all worked.
            }
         catch     // Exceptions abound here but all lead to the same false behavior, just swallow them and return false.
            {
            }

         return false;
         }

      /// <summary>
      /// Works like CopyShadowId but matches on equal ModificationPriority instead of boundary
      /// geometry. For example, a priority of 2 with shadow modifiers whose priorities are null, 1
      /// and 2 takes the id of the third. The same guards and the same swallowing of exceptions
      /// apply.
      /// </summary>
      public bool CopyShadowIdByModificationPriority ()
         {
         try
            {
            IsmModel shadowModel = ShadowModel ();
            if (shadowModel == null)      // Unlikely this will ever happen
               return false;

            // Without a priority there is nothing to match on, so the method returns before
            // touching the shadow model's surface members.
            if (SurfaceMember == null || !ModificationPriority.HasValue)    // There is no valid match, leave the current ID as-is
               return false;

            int? priority = ModificationPriority;
            IsmSurfaceMember matchSurfaceMember = shadowModel.FindSurfaceMember (SurfaceMember.Id);
            if (matchSurfaceMember == null)     // There is no match for the parent surface member, leave the current ID as-is
               return false;

            IList<IsmSurfaceMemberModifier> candidateModifiers = matchSurfaceMember.Modifiers;

            String matchId = null;
            foreach (IsmSurfaceMemberModifier mod in candidateModifiers)
               {
               // Lifted int? equality: priority always has a value here, so a candidate whose
               // priority is null never matches.
               if (priority == mod.ModificationPriority)
                  {
                  matchId = mod.Id;
                  break;
                  }
               }

            if (matchId == null)        // There is no match based on the attributes, leave the current ID as-is
               return false;

            // Next check to see if the matchId is already in use
            if (Model.FindObject (matchId) != null)              // Id already in use
               return false;

            // Change the ID of this
            Model.ChangeObjectIds (this, Id, matchId);

            return true;            // Yay! It all worked.
            }
         catch     // Exceptions abound here but all lead to the same false behavior, just swallow them and return false.
            {
            }

         return false;
         }

      /// <summary>
      /// A null value means no priority is set, and CopyShadowIdByModificationPriority then
      /// declines to match.
      /// </summary>
      public int? ModificationPriority
         {
         get
            {
            return (int?) GetProperty ("ModificationPriority");
            }
         set
            {
            SetProperty ("ModificationPriority", value);
            }
         }

      /// <summary>
      /// Both accessors use the "SurfaceMember" slot; the explicit interface members below expose
      /// only the getter.
      /// </summary>
      public IsmSurfaceMember SurfaceMember                  { get { return (IsmSurfaceMember)GetProperty ("SurfaceMember"); } set { SetProperty ("SurfaceMember", value); } }

      /// <summary>
      /// Changes the placementSurface for the SurfaceMember Modifier and adjusts
      /// the offset appropriately
      /// </summary>
      /// <param name="placementSurface">The new placement surface</param>
      public bool SetPlacementSurfaceAndAdjustOffset (IsmPlacementSurface placementSurface)
         {
         // All four values are read before anything is written, and the method returns false
         // without changes if Location, the current placement surface, the offset or the thickness
         // is missing.
         IsmPlacementSurface? oldPlacementSurface = PlacementSurface;
         double? oldOffset = Offset;
         double? thickness = Thickness;
         if (Location == null || oldPlacementSurface == null || oldOffset == null || thickness == null)
            return false;

         // Choosing the current surface again returns true without writing anything, so the offset
         // is not shifted by a zero-distance change.
         if (placementSurface == oldPlacementSurface.Value)
            return true;  // no change necessary

         // The new offset is the old offset plus thickness times a factor for the pair of
         // surfaces; for example, offset 0.1, thickness 0.2 and a factor of 0.5 give 0.2.
         // PlacementSurface is written before Offset.
         double factor = IsmSurfaceMemberRegionCalcs.CalcOffsetFactor (oldPlacementSurface.Value, placementSurface);
         PlacementSurface = placementSurface;
         Offset = oldOffset.Value + (thickness.Value * factor);
         return true; // yay! we did it.
         }

      /// <summary>
      /// Ensures the PlacementSurface for the SurfaceMemberModifier is the
      /// same as the shadow counterpart.
      /// </summary>
      /// <returns>returns false if it is unable to copy the shadow's PlacementSurface</returns>
      public bool CopyShadowPlacementSurfaceAndAdjustOffset ()
         {
         // The shadow counterpart is looked up by this object's own id, so it is found only when
         // both share an id, which is what CopyShadowId and CopyShadowIdByModificationPriority set
         // up.
         IsmSurfaceMemberModifier shadowMod = Model.FindShadowObject (Id) as IsmSurfaceMemberModifier;
         if (shadowMod == null)
            return false;

         IsmPlacementSurface? shadowPlacementSurface = shadowMod.PlacementSurface;
         // A shadow with no placement surface gives no target, so false is returned and nothing
         // here is changed.
         if (shadowPlacementSurface == null)
            return false;
         return SetPlacementSurfaceAndAdjustOffset (shadowPlacementSurface.Value);
         }

      /// <summary>
      /// Modifies the Location and Offset property to ensure that the boundary
      /// is actually on the (possibly expanded) surface
      /// </summary>
      public void ForceBoundaryToBeInSurfaceMemberSurface ()
         {
         // Moves the modifier onto the parent's surface and folds the distance moved into Offset.
         // Planar modifiers are projected onto a parallel parent plane, and cylindrical ones,
         // circular or elliptical, are expanded by the radius difference. Every unsupported or
         // inconsistent case returns without writing any property.
         IsmSurfaceMember surfaceMember = SurfaceMember;
         if (surfaceMember == null || surfaceMember.Location == null || Location == null)  // In this case, there is nothing valid to use to determine modification type, don't change anything
            return;

         // A missing offset is treated as 0, so after this method Offset is always set whenever
         // geometry is moved.
         double offset = Offset ?? 0.0;
         if (IsPlanar)
            {
            IsmPlane3D parentPlane = surfaceMember.Location.Surface as IsmPlane3D;
            if (parentPlane == null)
               return;

            IsmPlane3D modifierPlane = Location.Surface as IsmPlane3D;
            if (modifierPlane == null)
               return;

            if (!modifierPlane.NearlyParallel (parentPlane, IsmTolerances.LooseVectorTolerance))       // case 1: the SurfaceMemberModifier is on a planar surface, but it is not parallel to the parent - this is invalid, don't change anything
               return;

            // The boundary is turned into a polyline so that each vertex can be projected on its
            // own; PlanarBoundary is non-null here because IsPlanar holds and Location is set.
            IsmPolyline3D originalPoly = PlanarBoundary.ToDefaultPolyline ();
            double extraOffset = 0.0;
            int numPoints = originalPoly.PointCount;
            IsmPoint3D[] projectedPoints = new IsmPoint3D[numPoints];
            for (int i = 0; i < numPoints; i++)
               {
               IsmPoint3D p = originalPoly.Point (i);
               // ClosestPoint on the parent plane gives each vertex's projection, and the
               // projected vertices keep the original order and count.
               IsmPoint3D projectedPoint = parentPlane.ClosestPoint (p);
               projectedPoints[i] = projectedPoint;

               if (i == 0)    // Grab the extraOffset from the first point - all must be the same for a plane based SurrfaceMemberModifier.
                  {
                  IsmPoint3D offsetVector = p.Minus (projectedPoint);
                  // The signed distance along the parent normal comes from the first vertex only;
                  // for example, with a parent plane z = 0, normal +z and a boundary at z = 0.3,
                  // the vertices move to z = 0 and an Offset of 0.1 becomes 0.4.
                  extraOffset = parentPlane.Normal.DotProduct (offsetVector);
                  }
               }

            // Apply change to both the Offset and New Boundary
            Offset = offset + extraOffset;
            // Writing PlanarBoundary rebuilds Location as a new trimmed surface from this single
            // polyline.
            IsmPolyline3D newBoundary = new IsmPolyline3D (projectedPoints, IsmPolylineCreationFlags.None);
            PlanarBoundary = newBoundary;
            return;
            }
         // else: case 2: The SurfaceMemberModifier is on a curved surface.
         // The logic is this:
         // 1) Determine the radius offset between the parent and this surface (they need to be congruent, just offset)
         // 2) Expand the location by that difference and subtract it from the modifier offset.

         IsmSurface3D parentSurface = surfaceMember.Location.Surface;
         IsmSurface3D modifierSurface = Location.Surface;
         if (parentSurface == null || modifierSurface == null)   // in this case, there is nothing valid to use to determine modification type, don't change anything
            return;

         // Circular and elliptical cylinders are supported
         if (!(parentSurface is IsmCylinder3D || parentSurface is IsmEllipticalCylinder3D) || !(modifierSurface is IsmCylinder3D || modifierSurface is IsmEllipticalCylinder3D))
            return;
         // A circular cylinder contributes its Radius and an elliptical one its RAxisRadius; the
         // type test above guarantees that one of the two as-casts succeeds.
         double parentRadius = parentSurface is IsmCylinder3D ? (parentSurface as IsmCylinder3D).Radius : (parentSurface as IsmEllipticalCylinder3D).RAxisRadius;
         double modifierRadius = modifierSurface is IsmCylinder3D ? (modifierSurface as IsmCylinder3D).Radius : (modifierSurface as IsmEllipticalCylinder3D).RAxisRadius;

         // For example, a parent radius of 5.0 and a modifier radius of 4.8 give 0.2: the location
         // is expanded by 0.2 and an Offset of 0.1 becomes -0.1.
         double factor = parentRadius - modifierRadius;        // experimentally determined
         IsmTrimmedSurface3D newLocation = Location.GetExpanded (factor);
         if (newLocation == null)                              // The location could not be expanded, don't change anything
            return;

         // Offset and Location are written only after the expansion succeeds, so a failed
         // expansion leaves both unchanged.
         Offset = offset - factor;                             // Yes - it really should be a -.
         Location = newLocation;
         }

      /// <summary>
      /// The shadow is found by this modifier's id; when there is none, or it is not a modifier,
      /// null is passed on to the calculation helper.
      /// </summary>
      public bool CopyShadowBoundaryPointOrderAndAdjustAll ()
         {
         IsmSurfaceMemberModifier shadowObject = Model.FindShadowObject (Id) as IsmSurfaceMemberModifier;
         return IsmSurfaceMemberRegionCalcs.CopyShadowBoundaryPointOrderAndAdjustAll (this, shadowObject);
         }
      #endregion    // IsmSurfaceMemberModifier additional

      #region IsmSurfaceMemberRegion Pass-thru properties
      /// <summary>
      /// A modifier without its own material reports false; the parent's material is not consulted
      /// here.
      /// </summary>
      public bool HasSolidMaterial
         {
         get
            {
            IsmSurfaceMemberMaterial material = Material;
            if (material == null)
               return false;

            return material.IsSolidMaterial;
            }
         }

      /// <summary>
      /// Location is the one stored geometry; PlanarBoundary, IsPlanar and both boundary polygons
      /// are all derived from it.
      /// </summary>
      public IsmTrimmedSurface3D Location
         {
         get { return (IsmTrimmedSurface3D) GetProperty ("Location"); }
         set { SetProperty ("Location", value); }
         }

      /// <summary>The boundary is WCS coordinates. It is not in the Location's Surface's Boundary coordinates. **DANGER**
      /// This code makes several presupposition, and will fail if these are not adhered to:
      /// 1) The surface is planar
      /// 2) It has exactly 1 boundary
      /// 3) That boundary is a polyline
      /// <para>
      /// Note: This is an access point for old Api versions. Do not use this in new code. Use Location->Surface->Boundaries [N] instead.
      /// </para>
      /// </summary>
      public IsmCurve3D PlanarBoundary
         {
         // Returns only the first entry of Boundaries, and only when the surface is planar, so a
         // curved Location reads as null here.
         get
            {
            IsmTrimmedSurface3D location = Location;
            if (location == null)
               return null;

            if (!location.Surface.IsPlanar)
               return null;

            IsmCurve3D boundary = location.Boundaries[0];
            return boundary;
            }
         // Assigning null clears Location; any other curve replaces Location with a new trimmed
         // surface built from that one curve.
         set
            {
            IsmTrimmedSurface3D location = null;
            if (value != null)
               location = new IsmTrimmedSurface3D (value);

            Location = location;
            }
         }

      /// <summary>
      /// False when there is no Location; otherwise it reports the surface's own IsPlanar flag.
      /// </summary>
      public bool IsPlanar
         {
         get
            {
            if (Location == null)
               return false;

            return Location.Surface.IsPlanar;
            }
         }

      /// <summary>
      /// Only this modifier's own material slot; StandardsCheck and HasSolidMaterial read it, and
      /// the parent's material is a separate value.
      /// </summary>
      public IsmSurfaceMemberMaterial Material { get { return (IsmSurfaceMemberMaterial) GetProperty ("Material"); } set { SetProperty ("Material", value); } }

      /// <summary>
      /// One uniform offset; the 3.0 list form and the Average and HasUniform members below are all
      /// derived from this value.
      /// </summary>
      public double? Offset                     { get { return (double?) GetProperty ("Offset"); } set { SetProperty ("Offset", value); } }

      public IsmPlacementSurface? PlacementSurface
         {
         get
            {
            return (IsmPlacementSurface?) GetProperty ("PlacementSurface");
            }
         set
            {
            SetProperty ("PlacementSurface", value);
            }
         }

      /// <summary>
      /// Expected to be a unit vector lying in the boundary plane, as the validator and
      /// StandardsCheck test.
      /// </summary>
      public IsmPoint3D RAxisOrientation        { get { return (IsmPoint3D) GetProperty ("RAxisOrientation"); } set { SetProperty ("RAxisOrientation", value); } }
      /// <summary>
      /// One uniform thickness; StandardsCheck expects it to be unset when the material already
      /// includes thickness.
      /// </summary>
      public double? Thickness                  { get { return (double?)GetProperty ("Thickness"); } set { SetProperty ("Thickness", value); } }
      #endregion
      #region IsmSurfaceMemberRegion
      /// <summary>
      /// The modifier is its own real object, so region code that asks for the underlying IsmObject
      /// gets this instance.
      /// </summary>
      public IsmObject RealIsmObject                      { get { return this; } }

      #region Old Api - 3.0

      /// <summary>
      /// The 3.0 members forward to the public members; SC.Cast converts between the 3.0 types and
      /// the current ones in each direction.
      /// </summary>
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.CopyShadowId (double tolerance)      { return CopyShadowId (tolerance); }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.CopyShadowIdByModificationPriority () { return CopyShadowIdByModificationPriority (); }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.CopyShadowPlacementSurfaceAndAdjustOffset ()     { return CopyShadowPlacementSurfaceAndAdjustOffset (); }
      void        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.ForceBoundaryToBeInSurfaceMemberSurface ()       { ForceBoundaryToBeInSurfaceMemberSurface (); }
      int?        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.ModificationPriority       { get { return ModificationPriority; } set { ModificationPriority = value; } }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.SetPlacementSurfaceAndAdjustOffset (Bentley.Structural.Ism.Api_3_0.IsmPlacementSurface placementSurface)   { return SetPlacementSurfaceAndAdjustOffset (SC.Cast (placementSurface)); }
      /// <summary>
      /// The parent is exposed read-only through this interface, matching its Readable
      /// registration.
      /// </summary>
      Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMember Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.SurfaceMember { get { return SurfaceMember; } }

      Bentley.Structural.Ism.Api_3_0.IsmSurfaceMemberModifierUse? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier.Use        { get { return SC.Cast3 (Use); } set { Use = SC.Cast (value); } }

      /// <summary>
      /// The modifier stores one uniform value, so the average is simply Offset, and it is null
      /// when unset.
      /// </summary>
      double?     Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.AverageOffset                 { get { return Offset; } }
      double?     Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.AverageThickness              { get { return Thickness; } }
      Bentley.Structural.Ism.Api_3_0.IsmSurfaceMemberBendingBehavior? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.BendingBehavior          { get { return SC.Cast3 (BendingBehavior); } set { BendingBehavior = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_3_0.IIsmCurve3D      Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.Boundary  { get { return PlanarBoundary; } set { PlanarBoundary = SC.Cast (value); } }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior ()     { return CopyCompatibleShadowBendingBehavior (); }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll ()      { return CopyShadowBoundaryPointOrderAndAdjustAll (); }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.HasSolidMaterial                      { get { return HasSolidMaterial; } }
      /// <summary>
      /// Uniformity is reported as simply having a value set.
      /// </summary>
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.HasUniformOffset              { get { return Offset.HasValue; } }
      bool        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.HasUniformThickness           { get { return Thickness.HasValue; } }
      Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberMaterial Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.Material { get { return SC.Cast3 (Material); } set { Material = SC.Cast (value); } }
      /// <summary>
      /// The 3.0 form is a list; LegacyGetOffsetThickness builds it from the single value, and the
      /// setter hands LegacySetOffsetThickness a delegate that writes the result back to Offset.
      /// </summary>
      IList<double> Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.Offset        { get { return IsmSurfaceMemberRegionCalcs.LegacyGetOffsetThickness (Offset); } set { IsmSurfaceMemberRegionCalcs.LegacySetOffsetThickness (value, delegate (double? v) { Offset = v; }); } }
      Bentley.Structural.Ism.Api_3_0.IsmPlacementSurface? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.PlacementSurface      { get { return SC.Cast3 (PlacementSurface); } set { PlacementSurface = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.RAxisOrientation   { get { return RAxisOrientation; } set { RAxisOrientation = SC.Cast (value); } }
      void        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.SetUniformOffset (double offset)     { Offset = offset; }
      void        Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.SetUniformThickness (double thickness)    { Thickness = thickness; }
      /// <summary>
      /// Same list conversion as Offset, with the delegate writing Thickness instead.
      /// </summary>
      IList<double> Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberRegion.Thickness     { get { return IsmSurfaceMemberRegionCalcs.LegacyGetOffsetThickness (Thickness); } set { IsmSurfaceMemberRegionCalcs.LegacySetOffsetThickness (value, delegate (double? v) { Thickness = v; }); } }

      #endregion

      #region New Api - 4.0

      /// <summary>
      /// The 4.0 members forward the same way but use scalar Offset and Thickness,
      /// GetPlanarBoundary and SetPlanarBoundary in place of a Boundary property, and also expose
      /// Location.
      /// </summary>
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.CopyShadowId (double tolerance)                     { return CopyShadowId (tolerance); }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.CopyShadowIdByModificationPriority ()              { return CopyShadowIdByModificationPriority (); }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.CopyShadowPlacementSurfaceAndAdjustOffset ()       { return CopyShadowPlacementSurfaceAndAdjustOffset (); }
      void Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.ForceBoundaryToBeInSurfaceMemberSurface ()          { ForceBoundaryToBeInSurfaceMemberSurface (); }
      Nullable<int> Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.ModificationPriority                       { get { return ModificationPriority; } set { ModificationPriority = value; } }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.SetPlacementSurfaceAndAdjustOffset (Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface placementSurface)   { return SetPlacementSurfaceAndAdjustOffset (SC.Cast (placementSurface)); }
      Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMember Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.SurfaceMember       { get { return SurfaceMember; } }
      Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberModifierUse? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier.Use        { get { return SC.Cast4 (Use); } set { Use = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberBendingBehavior? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.BendingBehavior   { get { return SC.Cast4 (BendingBehavior); } set { BendingBehavior = SC.Cast (value); } }
      /// <summary>
      /// Returns the same derived boundary as PlanarBoundary, so it is null for curved locations.
      /// </summary>
      Bentley.Structural.Ism.Api_4_0.IIsmCurve3D Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.GetPlanarBoundary ()      { return PlanarBoundary; }
      void Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.SetPlanarBoundary (Bentley.Structural.Ism.Api_4_0.IIsmCurve3D planarBoundary)     { PlanarBoundary = SC.Cast (planarBoundary); }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.IsPlanar                                           { get { return IsPlanar; } }
      Bentley.Structural.Ism.Api_4_0.IIsmTrimmedSurface3D Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.Location                 { get { return Location; } set { Location = SC.Cast (value); } }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior ()               { return CopyCompatibleShadowBendingBehavior (); }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll ()          { return CopyShadowBoundaryPointOrderAndAdjustAll (); }
      bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.HasSolidMaterial                                     { get { return HasSolidMaterial; } }
      Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberMaterial Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.Material    { get { return SC.Cast4 (Material); } set { Material = SC.Cast (value); } }
      double? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.Offset                                        { get { return Offset; } set { Offset = value; } }
      Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.PlacementSurface         { get { return SC.Cast4 (PlacementSurface); } set { PlacementSurface = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.RAxisOrientation         { get { return RAxisOrientation; } set { RAxisOrientation = SC.Cast (value); } }
      double? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberRegion.Thickness                                     { get { return Thickness; } set { Thickness = value; } }

      #endregion      // New API - 4.0

      #region New Api - 5.0

      /// <summary>
      /// The 5.0 members mirror 4.0 one for one, converting through the Cast5 variants.
      /// </summary>
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.CopyShadowId (double tolerance)                     { return CopyShadowId (tolerance); }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.CopyShadowIdByModificationPriority ()              { return CopyShadowIdByModificationPriority (); }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.CopyShadowPlacementSurfaceAndAdjustOffset ()       { return CopyShadowPlacementSurfaceAndAdjustOffset (); }
      void Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.ForceBoundaryToBeInSurfaceMemberSurface ()          { ForceBoundaryToBeInSurfaceMemberSurface (); }
      System.Nullable<int>  Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.ModificationPriority       { get { return ModificationPriority; } set { ModificationPriority = value; } }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.SetPlacementSurfaceAndAdjustOffset (Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface placementSurface)   { return SetPlacementSurfaceAndAdjustOffset (SC.Cast (placementSurface)); }
      Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.SurfaceMember       { get { return SurfaceMember; } }
      System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>  Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier.Use        { get { return SC.Cast5 (Use); } set { Use = SC.Cast (value); } }
      System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>  Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.BendingBehavior   { get { return SC.Cast5 (BendingBehavior); } set { BendingBehavior = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.GetPlanarBoundary ()      { return PlanarBoundary; }
      /// <summary>
      /// Setting the boundary through 5.0 rebuilds Location from one curve, as with the other
      /// versions.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.SetPlanarBoundary (Bentley.Structural.Ism.Api_5_0.IIsmCurve3D planarBoundary)     { PlanarBoundary = SC.Cast (planarBoundary); }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.IsPlanar                                           { get { return IsPlanar; } }
      Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.Location                 { get { return Location; } set { Location = SC.Cast (value); } }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior ()               { return CopyCompatibleShadowBendingBehavior (); }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll ()          { return CopyShadowBoundaryPointOrderAndAdjustAll (); }
      bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.HasSolidMaterial                                     { get { return HasSolidMaterial; } }
      Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.Material    { get { return SC.Cast5 (Material); } set { Material = SC.Cast (value); } }
      System.Nullable<double>  Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.Offset                                        { get { return Offset; } set { Offset = value; } }
      System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>  Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.PlacementSurface         { get { return SC.Cast5 (PlacementSurface); } set { PlacementSurface = SC.Cast (value); } }
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.RAxisOrientation         { get { return RAxisOrientation; } set { RAxisOrientation = SC.Cast (value); } }
      System.Nullable<double> Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion.Thickness                                     { get { return Thickness; } set { Thickness = value; } }

      #endregion     // New Api - 5.0
      #endregion     // IsmSurfaceMemberRegion
      }
   }
