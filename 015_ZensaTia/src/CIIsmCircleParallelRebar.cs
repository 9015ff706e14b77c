using System;
using System.Collections.Generic;
using System.Linq;
using WellaNor;
using System.Runtime.InteropServices;

//! Smart rebar used to place rebars around the circumference of a circle.
namespace ZensaTia {
   /// <summary>
   /// The class is hidden from COM, so COM clients reach it only through the interfaces it
   /// implements. Each call goes straight to the wrapped model object, and no state is kept here
   /// beyond the wrappers made in the constructor.
   /// </summary>
   [ComVisible (false)]
   public class CIIsmCircleParallelRebar: ITypeCast, IIsmCircleParallelRebar {
      //! Constructor.
      public CIIsmCircleParallelRebar (Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar IIsmCircleParallelRebar) {
         // Every wrapper below is built from this same underlying object, so the field must be set
         // first and never replaced; nothing else in this class assigns it again.
         mIIsmCircleParallelRebar = IIsmCircleParallelRebar;

         // Each nullable property gets one wrapper object, made here once. Its getter hands back
         // that same instance on every read instead of building a new one per call.
         mDiameter = new CIIsmCircleParallelRebar_Diameter (IIsmCircleParallelRebar);
         mBarCount = new CIIsmCircleParallelRebar_BarCount (IIsmCircleParallelRebar);
         // AutoBarCount and the other Auto values get their own wrappers, separate from the plain
         // BarCount and length values.
         mAutoBarCount = new CIIsmCircleParallelRebar_AutoBarCount (IIsmCircleParallelRebar);
         mAutoDetailedLength = new CIIsmCircleParallelRebar_AutoDetailedLength (IIsmCircleParallelRebar);
         mAutoLayoutLength = new CIIsmCircleParallelRebar_AutoLayoutLength (IIsmCircleParallelRebar);
         mAutoGroupBarWeight = new CIIsmCircleParallelRebar_AutoGroupBarWeight (IIsmCircleParallelRebar);
         mCustomStartHookRadius = new CIIsmCircleParallelRebar_CustomStartHookRadius (IIsmCircleParallelRebar);
         mCustomEndHookRadius = new CIIsmCircleParallelRebar_CustomEndHookRadius (IIsmCircleParallelRebar);
         mCustomStartHookExtension = new CIIsmCircleParallelRebar_CustomStartHookExtension (IIsmCircleParallelRebar);
         mCustomEndHookExtension = new CIIsmCircleParallelRebar_CustomEndHookExtension (IIsmCircleParallelRebar);
         mUse = new CIIsmCircleParallelRebar_Use (IIsmCircleParallelRebar);
         mStartHook = new CIIsmCircleParallelRebar_StartHook (IIsmCircleParallelRebar);
         mEndHook = new CIIsmCircleParallelRebar_EndHook (IIsmCircleParallelRebar);
      }

      //! The diameter of the rebar cylinder, nullable.
      public INullableDouble Diameter {
         get {
            return mDiameter;
         }
      }
      //! The number of bars in the group, nullable.
      public INullableInt BarCount {
         get {
            return mBarCount;
         }
      }
      //! List of points at which bars are placed, 2D in LocalTS.
      IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions {
         get {
            // The underlying list is read twice, once for the test and once to wrap it. A null
            // result is passed on as null rather than wrapped, so callers can tell "no positions"
            // from an empty list.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).BarPositions != null) {
               return new CIList_IIsmPoint2D_ (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).BarPositions);
            } else {
               return null;
            }
         }
      }
      //! The centerline path of the group of rebars, defines the length of each bar, nullable.
      IIsmCurve3D IIsmParallelRebar.LayoutPath {
         get {
            // Reference-typed values such as paths, axes, material, cage and model follow one
            // pattern: null stays null, and anything else is wrapped in a new object on every
            // read. Two reads of this property therefore give two different wrapper instances for
            // the same model object.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).LayoutPath == null) {
               return null;
            }
            else {
               return new CIIsmCurve3D (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).LayoutPath);
            }
         }
         // The setter unwraps the caller's wrapper back to the library object before storing it in
         // the model.
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).LayoutPath = value.GetInterface();
         }
      }
      //! The direction of spreading for the group of rebars, nullable.
      IIsmPoint3D IIsmParallelRebar.TAxis {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).TAxis == null) {
               return null;
            }
            else {
               return new CIIsmPoint3D (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).TAxis);
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).TAxis = value.GetInterface();
         }
      }
      //! The direction of the start hook, nullable.
      IList_double_ IIsmParallelRebar.StartHookDirections {
         get {
            // Hook directions are returned as a fresh list wrapper over the library list. Edits go
            // to that list, not to a copy made here.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookDirections != null) {
               return new CIList_double_ (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookDirections);
            } else {
               return null;
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookDirections = value.GetInterface();
         }
      }
      //! The direction of the end hook, nullable.
      IList_double_ IIsmParallelRebar.EndHookDirections {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookDirections != null) {
               return new CIList_double_ (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookDirections);
            } else {
               return null;
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookDirections = value.GetInterface();
         }
      }
      //! The local axes of the start hook for each bar.
      IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes {
         get {
            // These hook-axes properties can only be read; they have no setter.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookLocalAxes == null) {
               return null;
            }
            else {
               return new CIIsmRebarHookAxes (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookLocalAxes);
            }
         }
      }
      //! The local axes of the end hook for each bar.
      IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookLocalAxes == null) {
               return null;
            }
            else {
               return new CIIsmRebarHookAxes (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookLocalAxes);
            }
         }
      }
      //! The global axes of the start hook for each bar.
      IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookGlobalAxes == null) {
               return null;
            }
            else {
               return new CIIsmRebarHookAxes (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).StartHookGlobalAxes);
            }
         }
      }
      //! The global axes of the end hook for each bar.
      IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookGlobalAxes == null) {
               return null;
            }
            else {
               return new CIIsmRebarHookAxes (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).EndHookGlobalAxes);
            }
         }
      }
      //! Automatically calculate the number of bars due to spacing, nullable.
      public INullableInt AutoBarCount {
         get {
            return mAutoBarCount;
         }
      }
      //! Automatically calculate the detailed length, nullable.
      public INullableDouble AutoDetailedLength {
         get {
            return mAutoDetailedLength;
         }
      }
      //! Automatically calculate the layout length, nullable.
      public INullableDouble AutoLayoutLength {
         get {
            return mAutoLayoutLength;
         }
      }
      //! Automatically calculate the groupBarWeight, nullable.
      public INullableDouble AutoGroupBarWeight {
         get {
            return mAutoGroupBarWeight;
         }
      }
      //! Radii for the bends.  The number of radii matches the number of bends along the rebar.
      IList_double_ IIsmRebar.CustomBendRadii {
         get {
            // The cast to the base rebar interface picks the inherited member on the library
            // object. The same cast pattern is used for every explicitly implemented member in
            // this class.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).CustomBendRadii != null) {
               return new CIList_double_ (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).CustomBendRadii);
            } else {
               return null;
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).CustomBendRadii = value.GetInterface();
         }
      }
      //! The internal bend radius for the start end of the rebar, nullable.
      public INullableDouble CustomStartHookRadius {
         get {
            return mCustomStartHookRadius;
         }
      }
      //! The internal bend radius for the end end of the rebar, nullable.
      public INullableDouble CustomEndHookRadius {
         get {
            return mCustomEndHookRadius;
         }
      }
      //! The lengh of the start hook, nullable.
      public INullableDouble CustomStartHookExtension {
         get {
            return mCustomStartHookExtension;
         }
      }
      //! The lengh of the end hook, nullable.
      public INullableDouble CustomEndHookExtension {
         get {
            return mCustomEndHookExtension;
         }
      }
      //! Rebar material.
      IIsmRebarMaterial IIsmRebar.Material {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Material == null) {
               return null;
            }
            else {
               return new CIIsmRebarMaterial (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Material);
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Material = value.GetInterface();
         }
      }
      //! Rebar use in composite structure. Valid only when Rebar belongs to a girder and is Flexural reinforcement.
      public INullableIsmRebarUse Use {
         get {
            return mUse;
         }
      }
      //! Rebar cage that this rebar belongs to, nullable.
      IIsmRebarCage IIsmRebar.Cage {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Cage == null) {
               return null;
            }
            else {
               return new CIIsmRebarCage (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Cage);
            }
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Cage = value.GetInterface();
         }
      }
      //! Members of this rebar, in order of rebar layout starting span to ending span.
      IList_IIsmSpanningMember_ IIsmRebar.Members {
         get {
            // Members has no setter. The list changes only through AddMember and RemoveMember.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Members != null) {
               return new CIList_IIsmSpanningMember_ (((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).Members);
            } else {
               return null;
            }
         }
      }
      //! Type of end hook at the start end of the rebar, nullable.
      public INullableIsmRebarHook StartHook {
         get {
            return mStartHook;
         }
      }
      //! Type of end hook at the end end of the rebar, nullable.
      public INullableIsmRebarHook EndHook {
         get {
            return mEndHook;
         }
      }
      //! The unique ID for this object.
      public string Id {
         get {
            // Id, ShortId, IsValid, Name and IsSubObject are plain values passed through as they
            // are, with no null check or wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Id;
         }
      }
      //! Part of ID after the last '.' This corresponds to the value shown in the Bridge Modeler GUI.
      public string ShortId {
         get {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).ShortId;
         }
      }
      //! Valid if this object still exists in a model, and has not been deleted.
      public bool IsValid {
         get {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).IsValid;
         }
      }
      //! Model for this object.
      IIsmModel IIsmObject.Model {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Model == null) {
               return null;
            }
            else {
               return new CIIsmModel (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Model);
            }
         }
      }
      //! IsmObjectType for this object.
      IsmObjectType IIsmObject.IsmType {
         get {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).IsmType;
         }
      }
      //! The name of this object.
      public string Name {
         get {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Name;
         }
         set {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Name = value;
         }
      }
      //! True if this object is a member of another object.
      public bool IsSubObject {
         get {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).IsSubObject;
         }
      }
      //! Object in Q3D model that this object represents in the analysis model, may be null.
      IIsmObject IIsmObject.ShadowObject {
         get {
            // A null ShadowObject is passed on as null. The wrapper used for it is the general
            // object wrapper, not a rebar wrapper.
            if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).ShadowObject == null) {
               return null;
            }
            else {
               return new CIIsmObject (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).ShadowObject);
            }
         }
      }
      //! Sub-structure objects that this object is assigned to, may be empty.
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
         get {
            if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).AssignedToSubStructures != null) {
               return new CIList_IIsmSubStructure_ (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).AssignedToSubStructures);
            } else {
               return null;
            }
         }
      }

      // ITypeCast.
      [ComVisible (false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar GetInterface () {
         // This returns the wrapped library object itself, not a copy. The other typed
         // GetInterface methods below return this same reference under different interface types.
         return mIIsmCircleParallelRebar;
      }

      // IIsmParallelRebar.
      //! Really Look at BarPositions, LayoutPath, TAxis, StartHookDirections, and EndHookDirections and put them into standard form.
      void IIsmParallelRebar.PutInStandardForm () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).PutInStandardForm (); 
      }
      //! Modify the layout path and flip all straight and hook directions.
      bool IIsmParallelRebar.FlipLayoutPath () {
         // The library's success flag is returned unchanged. No state here depends on whether the
         // flip succeeded.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).FlipLayoutPath (); 
         return returnValue;
      }
      //! Flips the T Axis and changes the direction and the order of the bar positions so that the rebars are arranged in the
      //! same order as before.
      bool IIsmParallelRebar.FlipTAxis () {
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).FlipTAxis (); 
         return returnValue;
      }
      //! Set start hook directions to an inward direction assuming that the layout path and T axis are in their default positions.
      void IIsmParallelRebar.SetStartHookDirectionsInward () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetStartHookDirectionsInward (); 
      }
      //! Set start hook directions to an outward direction assuming that the layout path is in its default position.
      void IIsmParallelRebar.SetStartHookDirectionsOutward () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetStartHookDirectionsOutward (); 
      }
      //! Set end hook directions to an inward direction assuming that the layout path and T axis are in their default positions.
      void IIsmParallelRebar.SetEndHookDirectionsInward () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetEndHookDirectionsInward (); 
      }
      //! Set end hook directions to an outward direction assuming that the layout path is in its default position.
      void IIsmParallelRebar.SetEndHookDirectionsOutward () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetEndHookDirectionsOutward (); 
      }
      //! Sets each of the start hook directions to an individual value.
      void IIsmParallelRebar.SetUniformStartHookDirection (double direction) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetUniformStartHookDirection (direction); 
      }
      //! Sets each of the end hook directions to an individual value.
      void IIsmParallelRebar.SetUniformEndHookDirection (double direction) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).SetUniformEndHookDirection (direction); 
      }
      //! Calculates the bar count based on the current layout of the rebar.
      INullableInt IIsmParallelRebar.CalculateBarCount () {
         // A calculation with no value is returned as null, not as a nullable wrapper holding
         // nothing, so COM callers test the result for null. A value such as 12 bars comes back
         // wrapped in a new CINullableInt.
         int? nullableReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CalculateBarCount (); 
         if (!nullableReturnValue.HasValue) {
            return null;
         } else {
            return new CINullableInt (nullableReturnValue);
         }
      }
      //! Calculates the detailed length based on the current state of the object.
      INullableDouble IIsmParallelRebar.CalculateDetailedLength () {
         // Same null-or-wrap rule as CalculateBarCount: no result gives null, and a value such as
         // 3.5 is wrapped in a new CINullableDouble.
         double? nullableReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CalculateDetailedLength (); 
         if (!nullableReturnValue.HasValue) {
            return null;
         } else {
            return new CINullableDouble (nullableReturnValue);
         }
      }
      //! Calculates the layout length based on the current state of the object.
      INullableDouble IIsmParallelRebar.CalculateLayoutLength () {
         // Same null-or-wrap rule, applied to the layout length.
         double? nullableReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CalculateLayoutLength (); 
         if (!nullableReturnValue.HasValue) {
            return null;
         } else {
            return new CINullableDouble (nullableReturnValue);
         }
      }
      //! Calculates the total bar weight of the group computed from its current state.
      INullableDouble IIsmParallelRebar.CalculateGroupBarWeight () {
         // Same null-or-wrap rule, applied to the group bar weight.
         double? nullableReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CalculateGroupBarWeight (); 
         if (!nullableReturnValue.HasValue) {
            return null;
         } else {
            return new CINullableDouble (nullableReturnValue);
         }
      }
      /**
      * The shadow's layout path is copied to the analytical path.  If there is an enveloping
      * shell, the layout path is projected onto the neutral axis of the shell along the
      * normal of the nearest point on the neutral axis.  The opening of the enveloping
      * shall is copied as well with projection onto the neutral axis of the shell in the same
      * manner.  By default, the layout path is copied to the analytical model.  If an opening
      * exists in a shell, then the rebar based on the layout path may stick into the opening.
      * The analysis model makes no distinction that a rebar should ignore the portion in the opening.
      * If the layout path and the opening intersect, trimming the copied layout path is
      * performed to eliminate the overlap.  The trimming of the layout path is specified by
      * parameters: rTolerance, sTolerance and tTolerance.  The parameters rTolerance and sTolerance
      * operate on the outline of the opening of the analytical model.  The second argument tTolerance
      * operates on the layout path.  The copied layout path is trimmed within rTolerance and sTolerance
      * if the neutral surface of the analytical model is parametric.  A large tTolerance may eliminate
      * a valid portion of the layout path if the tolerance is large enough to take off that portion
      * of the layout path.  By default, any tolerance that is less than 0.001 or that is less than
      * zero is regarded as zero.  That is, the tolerance values rTolerance, sTolerance and tTolerance
      * are adjusted to 0 if the values are less than 0.001.
      */
      bool IIsmParallelRebar.CopyShadowLayoutPath (double rTolerance, double sTolerance, double tTolerance) {
         // The three tolerances are passed through unchanged. Any rounding of small values happens
         // in the library, not here.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CopyShadowLayoutPath (rTolerance, sTolerance, tTolerance); 
         return returnValue;
      }
      /**
      * Analytical parameters that are computed that are computed at the analysis model are set as the shadow of the rebar object.
      * Specifically, the detailed length and the layout length are the analysis parameters that are copied.  The bar count for a 
      * parallel rebar is also copied, if available.
      */
      bool IIsmParallelRebar.CopyShadowDimensions (double tolerance) {
         // The tolerance goes to the library as given, and its success flag is returned.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar) mIIsmCircleParallelRebar).CopyShadowDimensions (tolerance); 
         return returnValue;
      }

      // IIsmRebar.
      //! Adds a member to the set of members at the end (current rebar default). Returns false if unable to add
      //! the member (i.e: not a valid member or already added to this rebar).
      bool IIsmRebar.AddMember (IIsmSpanningMember member) {
         // The caller's member wrapper is unwrapped before the call. Per the existing note, a
         // duplicate or invalid member gives false rather than an exception.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).AddMember (member.GetInterface ()); 
         return returnValue;
      }
      //! Removes a member from the set of members (current rebar default). Returns true if removed without error.
      bool IIsmRebar.RemoveMember (IIsmSpanningMember member) {
         // The member is unwrapped the same way before removal.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmRebar) mIIsmCircleParallelRebar).RemoveMember (member.GetInterface ()); 
         return returnValue;
      }

      // IIsmSubObject (no members).

      // IIsmObject.
      //! Removes this object from the model.
      void IIsmObject.RemoveFromModel () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).RemoveFromModel (); 
      }
      //! Used by error reporting to identify objects, typically Top.Cap[2], but sometimes Bottom.Abutment-At-Station[0]-Continuous,
      //! using the longTag set to false. If longTag is true, returns Top.Cap[2].CAP_5196484376918128053
      string IIsmObject.ErrorReportingTag (bool longTag) {
         // The tag text comes from the library as is. The longTag flag chooses between the short
         // and long form.
         string returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).ErrorReportingTag (longTag); 
         return returnValue;
      }
      //! Copy the shadow value for this property to the model view if there is a shadow object and property.
      //! Returns true if property was copied in.
      bool IIsmObject.CopyShadowProperty (string propertyName) {
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).CopyShadowProperty (propertyName); 
         return returnValue;
      }
      //! Copy all shadow properties for this object to the model view.
      //! Returns true if all properties were copied in, false if at least one was not copied.
      bool IIsmObject.CopyAllShadowProperties () {
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).CopyAllShadowProperties (); 
         return returnValue;
      }
      //! True if this type of object is able to implement this command.
      bool IIsmObject.SupportsCommand (string command) {
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).SupportsCommand (command); 
         return returnValue;
      }
      //! Executes a command, using command-specific parameters, returning results as an object.
      object IIsmObject.Command (string command, Object_Array parameters) {
         // Command parameters are unwrapped to the library array form. The result object is
         // returned without wrapping, so its type depends on the command.
         object returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).Command (command, parameters.GetInterface ()); 
         return returnValue;
      }
      //! True if this object is the same type as otherObject, and has the same semantic data (ignoring geometric
      //! references such as location start station points, rebar layout paths, etc.).
      bool IIsmObject.EquivalentTo (IIsmObject otherObject) {
         // The other object is unwrapped, so the library compares the two underlying model
         // objects, not the wrapper instances.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).EquivalentTo (otherObject.GetInterface ()); 
         return returnValue;
      }
      //! Empty string if this object is the same type as otherObject and has the same semantic data. Otherwise an
      //! explanation of the first difference found.
      string IIsmObject.DifferencesFrom (IIsmObject otherObject) {
         // Same unwrapping as EquivalentTo. An empty string means no difference was found.
         string returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).DifferencesFrom (otherObject.GetInterface ()); 
         return returnValue;
      }
      /**
      * An empty list is returned if no errors are found. A list containing error information is returned if errors are
      * found.
      */
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck (IEnumerable_string_ skipChecks) {
         // The skip list is unwrapped and cast to IEnumerable of string before the call, and the
         // returned error list is always wrapped.
         IList_IIsmStandardsError_ returnValue = new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).StandardsCheck ((IEnumerable<string>) skipChecks.GetInterface ())); 
         return returnValue;
      }
      //! Assigns this object to a sub-structure object, so that a sub-structure object depends on this object.
      //! Does nothing if subStructure is null.
      void IIsmObject.AssignToSubStructure (IIsmSubStructure subStructure) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).AssignToSubStructure (subStructure.GetInterface ()); 
      }
      //! Removes this object from a sub-structure object, so that a sub-structure object no longer depends on this object.
      //! Does nothing if subStructure is null.
      void IIsmObject.RemoveFromSubStructure (IIsmSubStructure subStructure) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCircleParallelRebar).RemoveFromSubStructure (subStructure.GetInterface ()); 
      }

      // IIsmPropertyHolder.
      //! Gets the property value (without units), throws error if not a known property.
      object IIsmPropertyHolder.GetProperty (string propertyName) {
         // Values come back without units and are not wrapped, so reference-typed property values
         // reach the caller as library objects.
         object returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).GetProperty (propertyName); 
         return returnValue;
      }
      //! Gets the property value (without units), or default value (without units) if not a known property.
      object IIsmPropertyHolder.GetPropertyOrDefault (string propertyName, object defaultValue) {
         // The default value is handed to the library unchanged, and the library decides when to
         // use it.
         object returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).GetPropertyOrDefault (propertyName, defaultValue); 
         return returnValue;
      }
      //! Sets the property value (without units), throws error if not a known property.
      void IIsmPropertyHolder.SetProperty (string propertyName, object value) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).SetProperty (propertyName, value); 
      }
      //! True if the object supports the property.
      bool IIsmPropertyHolder.IsPropertySupported (string propertyName) {
         // This check only forwards to the library; no property names are kept or cached here.
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).IsPropertySupported (propertyName); 
         return returnValue;
      }
      //! True if the property has been defined (either by user, reference, or embedded standard, but not standard policy).
      bool IIsmPropertyHolder.IsPropertyDefined (string propertyName) {
         bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).IsPropertyDefined (propertyName); 
         return returnValue;
      }
      //! Resets property so it is no longer defined by user, and if defined by standard policy uses standard policy.
      void IIsmPropertyHolder.ClearProperty (string propertyName) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).ClearProperty (propertyName); 
      }
      //! Gets information about the property (value type, units, and short description). throws error if not a known property.
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo (string propertyName) {
         // Property info is wrapped only when the library returns an object, so a null result
         // stays null.
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retObject = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).GetPropertyInfo (propertyName); 
         if (retObject == null) {return null;} else {return new CIIsmPropertyInfo (retObject);}
      }
      //! Returns all supported property names.
      IList_string_ IIsmPropertyHolder.SupportedProperties () {
         // The name list is always wrapped, even when it is empty.
         IList_string_ returnValue = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).SupportedProperties ()); 
         return returnValue;
      }
      //! Returns all defined property names.
      IList_string_ IIsmPropertyHolder.DefinedProperties () {
         // Same as SupportedProperties, but limited to the names that have been defined.
         IList_string_ returnValue = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).DefinedProperties ()); 
         return returnValue;
      }
      //! Gets the property value (as a string with units) as entered by the user, throws error if not a known property.
      //! Note that some changes are not reflected in these values until model definition is complete.
      string IIsmPropertyHolder.GetUserValueString (string propertyName) {
         // The string is returned as the library formats it, units included.
         string returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).GetUserValueString (propertyName); 
         return returnValue;
      }
      //! Sets the property value using a string, which may contain units. Throws error if not a known property,  or value not a string.
      //! If units are not included, the property is assumed to be in UOR units.
      void IIsmPropertyHolder.SetUserValueString (string propertyName, string userValue) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).SetUserValueString (propertyName, userValue); 
      }
      //! Gets the custom property value (as a string), throws error if not a known custom property name.
      string IIsmPropertyHolder.GetCustomProperty (string propertyName) {
         // Custom property values are plain strings passed straight through.
         string returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).GetCustomProperty (propertyName); 
         return returnValue;
      }
      //! Sets the custom property value (as a string), creating the custom property if it does not already exist.
      void IIsmPropertyHolder.SetCustomProperty (string propertyName, string value) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).SetCustomProperty (propertyName, value); 
      }
      //! Removes custom property with name, does nothing if property does not exist.
      void IIsmPropertyHolder.ClearCustomProperty (string propertyName) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).ClearCustomProperty (propertyName); 
      }
      //! Removes all custom properties from this object.
      void IIsmPropertyHolder.ClearAllCustomProperties () {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).ClearAllCustomProperties (); 
      }
      //! Gets a list of all custom property names for this object.
      IList_string_ IIsmPropertyHolder.DefinedCustomProperties () {
         // The custom property names are always wrapped in a new list wrapper on each call.
         IList_string_ returnValue = new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).DefinedCustomProperties ()); 
         return returnValue;
      }
      //! Removes all custom properties from this object, except those in provided list.
      void IIsmPropertyHolder.ClearCustomPropertiesExcept (IList_string_ propertiesToKeep) {
         ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCircleParallelRebar).ClearCustomPropertiesExcept (propertiesToKeep.GetInterface ()); 
      }

      // ITypeCast (interface typing).
      [ComVisible (false)]
      Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar IIsmParallelRebar.GetInterface () {
         // Returns the same reference as every other GetInterface, typed for the parallel-rebar
         // interface.
         return mIIsmCircleParallelRebar;
      }
      // ITypeCast (interface typing).
      [ComVisible (false)]
      Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface () {
         // Same reference, typed for the rebar interface.
         return mIIsmCircleParallelRebar;
      }
      // ITypeCast (interface typing).
      [ComVisible (false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface () {
         // Same reference, typed for the sub-object interface.
         return mIIsmCircleParallelRebar;
      }
      // ITypeCast (interface typing).
      [ComVisible (false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface () {
         // Same reference, typed for the object interface.
         return mIIsmCircleParallelRebar;
      }
      // ITypeCast (interface typing).
      [ComVisible (false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface () {
         // Same reference, typed for the property-holder interface.
         return mIIsmCircleParallelRebar;
      }
      // ITypeCast get original managed object from ICreate CreateBridge ()
      [ComVisible (false)]
      public object GetOriginalObject (){
         // Returns the wrapped library object as a plain object, for code that only knows the
         // ITypeCast contract.
         return mIIsmCircleParallelRebar;
      }
      /// Data members
      private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mIIsmCircleParallelRebar;
      /// <summary>
      /// These fields are set once in the constructor and never reassigned, so each nullable
      /// property always returns the same wrapper instance.
      /// </summary>
      private CIIsmCircleParallelRebar_Diameter mDiameter;
      private CIIsmCircleParallelRebar_BarCount mBarCount;
      private CIIsmCircleParallelRebar_AutoBarCount mAutoBarCount;
      private CIIsmCircleParallelRebar_AutoDetailedLength mAutoDetailedLength;
      private CIIsmCircleParallelRebar_AutoLayoutLength mAutoLayoutLength;
      private CIIsmCircleParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
      private CIIsmCircleParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
      private CIIsmCircleParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
      private CIIsmCircleParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
      private CIIsmCircleParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
      private CIIsmCircleParallelRebar_Use mUse;
      private CIIsmCircleParallelRebar_StartHook mStartHook;
      private CIIsmCircleParallelRebar_EndHook mEndHook;
   }
}
