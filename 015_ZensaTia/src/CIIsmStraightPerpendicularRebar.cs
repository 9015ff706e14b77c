/*
 * Wraps a straight perpendicular rebar object from the Api_5_0 interfaces behind this program's
 * interfaces of the same names, and forwards each member to it. Reference results read from the
 * wrapped object come back inside a matching C-prefixed wrapper, and a null result comes back as
 * null rather than as an empty wrapper. Arguments passed in are unwrapped with GetInterface before
 * they are forwarded. Nullable scalar properties are served by per-property helper objects that
 * the constructor builds from the same wrapped object. Apart from the wrapped reference and those
 * helpers the class keeps no state, so the forwarding members read the wrapped object at call
 * time.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using INullableDouble =
      WellaNor.INullableDouble;
using IList_double_ =
      WellaNor.IList_double_;
using INullableInt =
      WellaNor.INullableInt;
using IEnumerable_string_ =
      WellaNor.IEnumerable_string_;
using IList_string_ =
      WellaNor.IList_string_;
using Object_Array = WellaNor.Object_Array;

namespace ZensaTia
{
   /// <summary>
   /// ComVisible(false) keeps this class out of COM type exposure even though it implements the
   /// program's interfaces.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmStraightPerpendicularRebar :
         ITypeCast, IIsmStraightPerpendicularRebar, IIsmPerpendicularRebar,
         IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
   {
      /// <summary>
      /// The one wrapped object that every member reads from or writes to; only the constructor
      /// assigns it.
      /// </summary>
      Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar mIIsmStraightPerpendicularRebar;

      /// <summary>
      /// Stores the wrapped object and builds one helper per nullable property, handing each helper
      /// the same argument that the field receives.
      /// </summary>
      public CIIsmStraightPerpendicularRebar(
            Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar IIsmStraightPerpendicularRebar)
      {
         mIIsmStraightPerpendicularRebar = IIsmStraightPerpendicularRebar;
         // Each helper is created once here and never reassigned, so every read of its property
         // returns this same instance.
         mLength = new CIIsmStraightPerpendicularRebar_Length(IIsmStraightPerpendicularRebar);
         mSpacing = new CIIsmStraightPerpendicularRebar_Spacing(IIsmStraightPerpendicularRebar);
         mActualSpacing = new CIIsmStraightPerpendicularRebar_ActualSpacing(IIsmStraightPerpendicularRebar);
         mSpaceCount = new CIIsmStraightPerpendicularRebar_SpaceCount(IIsmStraightPerpendicularRebar);
         mStartHookDirection = new CIIsmStraightPerpendicularRebar_StartHookDirection(IIsmStraightPerpendicularRebar);
         mEndHookDirection = new CIIsmStraightPerpendicularRebar_EndHookDirection(IIsmStraightPerpendicularRebar);
         mAutoBarCount = new CIIsmStraightPerpendicularRebar_AutoBarCount(IIsmStraightPerpendicularRebar);
         mAutoDetailedLength = new CIIsmStraightPerpendicularRebar_AutoDetailedLength(IIsmStraightPerpendicularRebar);
         mAutoLayoutLength = new CIIsmStraightPerpendicularRebar_AutoLayoutLength(IIsmStraightPerpendicularRebar);
         mAutoGroupBarWeight = new CIIsmStraightPerpendicularRebar_AutoGroupBarWeight(IIsmStraightPerpendicularRebar);
         mCustomStartHookRadius = new CIIsmStraightPerpendicularRebar_CustomStartHookRadius(IIsmStraightPerpendicularRebar);
         mCustomEndHookRadius = new CIIsmStraightPerpendicularRebar_CustomEndHookRadius(IIsmStraightPerpendicularRebar);
         mCustomStartHookExtension = new CIIsmStraightPerpendicularRebar_CustomStartHookExtension(IIsmStraightPerpendicularRebar);
         mCustomEndHookExtension = new CIIsmStraightPerpendicularRebar_CustomEndHookExtension(IIsmStraightPerpendicularRebar);
         mUse = new CIIsmStraightPerpendicularRebar_Use(IIsmStraightPerpendicularRebar);
         mStartHook = new CIIsmStraightPerpendicularRebar_StartHook(IIsmStraightPerpendicularRebar);
         mEndHook = new CIIsmStraightPerpendicularRebar_EndHook(IIsmStraightPerpendicularRebar);
      }

      #region IIsmPerpendicularRebar.StraightPerpendicularRebar

      /// <summary>
      /// Public rather than explicit, so it can be reached through the class type as well as
      /// through the interface.
      /// </summary>
      public INullableDouble Length { get { return mLength; } }
      CIIsmStraightPerpendicularRebar_Length mLength;

      #endregion

      #region IIsmPerpendicularRebar

      /// <summary>
      /// Explicit interface implementation: it can only be reached through an
      /// IIsmPerpendicularRebar reference, not through the class type.
      /// </summary>
      IIsmCurve3D IIsmPerpendicularRebar.BarShape
      {
         get
         {
            // Reads BarShape twice, once for the null test and once to wrap it. Each get builds a
            // new CIIsmCurve3D, so two reads give different wrapper objects even when the
            // underlying shape is the same.
            IIsmCurve3D result = mIIsmStraightPerpendicularRebar.BarShape == null
                                     ? null
                                     : new CIIsmCurve3D(mIIsmStraightPerpendicularRebar.BarShape);
            return result;
         }
      }

      /// <summary>
      /// Same pattern as BarShape, but for the planar curve, wrapped as CIIsmCurve2D.
      /// </summary>
      IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
      {
         get
         {
            IIsmCurve2D result =
                  mIIsmStraightPerpendicularRebar.PlanarBarShape == null
                  ? null : new CIIsmCurve2D(mIIsmStraightPerpendicularRebar.PlanarBarShape);
            return result;
         }
      }

      /// <summary>
      /// The S axis is wrapped as a new CIIsmPoint3D on each read, and null passes through as null.
      /// It is set together with the T axis through SetSAxisTAxis.
      /// </summary>
      IIsmPoint3D IIsmPerpendicularRebar.SAxis
      {
         get
         {
            IIsmPoint3D result = mIIsmStraightPerpendicularRebar.SAxis == null
                            ? null : new CIIsmPoint3D(mIIsmStraightPerpendicularRebar.SAxis);
            return result;
         }
      }

      IIsmPoint3D IIsmPerpendicularRebar.TAxis
      {
         get
         {
            IIsmPoint3D result = mIIsmStraightPerpendicularRebar.TAxis == null
                            ? null : new CIIsmPoint3D(mIIsmStraightPerpendicularRebar.TAxis);
            return result;
         }
      }

      /// <summary>
      /// The only geometry member in this region with a setter; the other geometry properties are
      /// read-only here.
      /// </summary>
      IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
      {
         get
         {
            IIsmCurve3D result = mIIsmStraightPerpendicularRebar.LayoutPath == null
                   ? null : new CIIsmCurve3D(mIIsmStraightPerpendicularRebar.LayoutPath);
            return result;
         }
         // The incoming wrapper is unwrapped with GetInterface so the wrapped object receives its
         // own API type.
         set { mIIsmStraightPerpendicularRebar.LayoutPath = value.GetInterface(); }
      }

      /// <summary>
      /// Spacing and ActualSpacing are served by separate helpers, each built from the same wrapped
      /// object in the constructor.
      /// </summary>
      public INullableDouble Spacing { get { return mSpacing; } }
      CIIsmStraightPerpendicularRebar_Spacing mSpacing;

      public INullableDouble ActualSpacing { get { return mActualSpacing; } }
      CIIsmStraightPerpendicularRebar_ActualSpacing mActualSpacing;

      /// <summary>
      /// Integer-valued, unlike the double-valued spacing properties above.
      /// </summary>
      public INullableInt SpaceCount { get { return mSpaceCount; } }
      CIIsmStraightPerpendicularRebar_SpaceCount mSpaceCount;

      public INullableDouble StartHookDirection { get { return mStartHookDirection; } }
      CIIsmStraightPerpendicularRebar_StartHookDirection mStartHookDirection;

      public INullableDouble EndHookDirection { get { return mEndHookDirection; } }
      CIIsmStraightPerpendicularRebar_EndHookDirection mEndHookDirection;

      /// <summary>
      /// The start and end hooks each expose a local and a global axes set, all read-only and each
      /// wrapped as a new CIIsmRebarHookAxes on every read.
      /// </summary>
      IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
      {
         get
         {
            IIsmRebarHookAxes result =
                  mIIsmStraightPerpendicularRebar.StartHookLocalAxes == null
                  ? null : new CIIsmRebarHookAxes(mIIsmStraightPerpendicularRebar.StartHookLocalAxes);
            return result;
         }
      }

      IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
      {
         get
         {
            IIsmRebarHookAxes result =
                  mIIsmStraightPerpendicularRebar.StartHookGlobalAxes == null
                  ? null : new CIIsmRebarHookAxes(mIIsmStraightPerpendicularRebar.StartHookGlobalAxes); 
            return result;
         }
      }

      IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
      {
         get
         {
            IIsmRebarHookAxes result =
                  mIIsmStraightPerpendicularRebar.EndHookLocalAxes == null
                  ? null : new CIIsmRebarHookAxes(mIIsmStraightPerpendicularRebar.EndHookLocalAxes);
            return result;
         }
      }

      IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
      {
         get
         {
            IIsmRebarHookAxes result =
                  mIIsmStraightPerpendicularRebar.EndHookGlobalAxes == null
                  ? null : new CIIsmRebarHookAxes(mIIsmStraightPerpendicularRebar.EndHookGlobalAxes);
            return result;
         }
      }

      /// <summary>
      /// The Auto* properties return their constructor-built helpers. The Calculate* methods
      /// further down call the wrapped object and return a newly built result on each call.
      /// </summary>
      public INullableInt AutoBarCount { get { return mAutoBarCount; } }
      CIIsmStraightPerpendicularRebar_AutoBarCount mAutoBarCount;

      public INullableDouble AutoDetailedLength { get { return mAutoDetailedLength; } }
      CIIsmStraightPerpendicularRebar_AutoDetailedLength mAutoDetailedLength;

      public INullableDouble AutoLayoutLength { get { return mAutoLayoutLength; } }
      CIIsmStraightPerpendicularRebar_AutoLayoutLength mAutoLayoutLength;

      public INullableDouble AutoGroupBarWeight { get { return mAutoGroupBarWeight; } }
      CIIsmStraightPerpendicularRebar_AutoGroupBarWeight mAutoGroupBarWeight;

      /// <summary>
      /// Both axes travel in one call, in sAxis then tAxis order, so the wrapped object receives
      /// them together.
      /// </summary>
      void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis)
      {
         // Each point is unwrapped to its API type before forwarding.
         mIIsmStraightPerpendicularRebar.SetSAxisTAxis(
               sAxis.GetInterface(), tAxis.GetInterface());

         return;
      }

      bool IIsmPerpendicularRebar.HasSkewLayout()
      {
         return mIIsmStraightPerpendicularRebar.HasSkewLayout();
      }

      bool IIsmPerpendicularRebar.HasPerpendicularLayout()
      {
         return mIIsmStraightPerpendicularRebar.HasPerpendicularLayout();
      }

      /// <summary>
      /// Turns the API's Nullable&lt;Int32&gt; into this program's nullable wrapper. For example, a
      /// result of 12 becomes a CINullableInt holding 12, while a null result reaches the caller as
      /// a null reference.
      /// </summary>
      INullableInt IIsmPerpendicularRebar.CalculateBarCount()
      {
         Nullable<Int32> barCount =
               mIIsmStraightPerpendicularRebar.CalculateBarCount();
         INullableInt result = barCount == null
                               ? null : new WellaNor.CINullableInt(barCount);
         return result;
      }

      /// <summary>
      /// Same conversion for a double result. For example, 3.5 is wrapped in a CINullableDouble,
      /// and null stays null.
      /// </summary>
      INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
      {
         Nullable<Double> detailedLength =
               mIIsmStraightPerpendicularRebar.CalculateDetailedLength();
         INullableDouble result = detailedLength == null
                                  ? null : new WellaNor.CINullableDouble(detailedLength);
         return result;
      }

      /// <summary>
      /// Same pattern as CalculateDetailedLength, applied to the layout length.
      /// </summary>
      INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
      {
         Nullable<Double> layoutLength =
               mIIsmStraightPerpendicularRebar.CalculateLayoutLength();
         INullableDouble result = layoutLength == null
                                  ? null : new WellaNor.CINullableDouble(layoutLength);
         return result;
      }

      /// <summary>
      /// Same pattern, applied to the group bar weight.
      /// </summary>
      INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
      {
         Nullable<Double> groupBarWeight =
               mIIsmStraightPerpendicularRebar.CalculateGroupBarWeight();
         INullableDouble result = groupBarWeight == null
                                  ? null : new WellaNor.CINullableDouble(groupBarWeight);
         return result;
      }

      /// <summary>
      /// Forwards with no arguments and no result, so any change it makes shows only in later reads
      /// of the wrapped object.
      /// </summary>
      void IIsmPerpendicularRebar.PutInStandardForm()
      {
         mIIsmStraightPerpendicularRebar.PutInStandardForm();

         return;
      }

      /// <summary>
      /// The bool result of the wrapped call is returned unchanged; this wrapper does not interpret
      /// it.
      /// </summary>
      bool IIsmPerpendicularRebar.FlipLayoutPath()
      {
         return mIIsmStraightPerpendicularRebar.FlipLayoutPath();
      }

      bool IIsmPerpendicularRebar.FlipSAxis()
      {
         return mIIsmStraightPerpendicularRebar.FlipSAxis();
      }

      /// <summary>
      /// The three tolerances are forwarded unchanged, in r, s, t order.
      /// </summary>
      bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
      {
         return mIIsmStraightPerpendicularRebar.CopyShadowLayoutPath(
               rTolerance, sTolerance, tTolerance);
      }

      /// <summary>
      /// The length and angle tolerances are forwarded unchanged, in that order.
      /// </summary>
      bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
      {
         return mIIsmStraightPerpendicularRebar.CopyShadowShapeDimensions(
               lengthTolerance, angleTolerance);
      }

      #endregion
      #region IIsmRebar

      /// <summary>
      /// The radii list is wrapped in a new list wrapper on each read, and null passes through.
      /// </summary>
      IList_double_ IIsmRebar.CustomBendRadii
      {
         get
         {
            IList_double_ result = mIIsmStraightPerpendicularRebar.CustomBendRadii == null
                                   ? null : new WellaNor.CIList_double_(mIIsmStraightPerpendicularRebar.CustomBendRadii);
            return result;
         }
         // The setter unwraps the caller's list wrapper before assigning it.
         set { mIIsmStraightPerpendicularRebar.CustomBendRadii = value.GetInterface(); }
      }

      public INullableDouble CustomStartHookRadius { get { return mCustomStartHookRadius; } }
      CIIsmStraightPerpendicularRebar_CustomStartHookRadius mCustomStartHookRadius;

      public INullableDouble CustomEndHookRadius { get { return mCustomEndHookRadius; } }
      CIIsmStraightPerpendicularRebar_CustomEndHookRadius mCustomEndHookRadius;

      public INullableDouble CustomStartHookExtension { get { return mCustomStartHookExtension; } }
      CIIsmStraightPerpendicularRebar_CustomStartHookExtension mCustomStartHookExtension;

      public INullableDouble CustomEndHookExtension { get { return mCustomEndHookExtension; } }
      CIIsmStraightPerpendicularRebar_CustomEndHookExtension mCustomEndHookExtension;

      /// <summary>
      /// The material is wrapped as a new CIIsmRebarMaterial on each read and unwrapped on write.
      /// </summary>
      IIsmRebarMaterial IIsmRebar.Material
      {
         get
         {
            IIsmRebarMaterial result = mIIsmStraightPerpendicularRebar.Material == null
                                       ? null : new CIIsmRebarMaterial(mIIsmStraightPerpendicularRebar.Material);
            return result;
         }
         set { mIIsmStraightPerpendicularRebar.Material = value.GetInterface(); }
      }

      /// <summary>
      /// Returns its constructor-built helper, typed as the nullable rebar-use interface.
      /// </summary>
      public INullableIsmRebarUse Use { get { return mUse; } }
      CIIsmStraightPerpendicularRebar_Use mUse;

      /// <summary>
      /// The cage is read and written in the same wrap and unwrap pattern as Material.
      /// </summary>
      IIsmRebarCage IIsmRebar.Cage
      {
         get
         {
            IIsmRebarCage result = mIIsmStraightPerpendicularRebar.Cage == null
                                   ? null : new CIIsmRebarCage(mIIsmStraightPerpendicularRebar.Cage);
            return result;
         }
         set { mIIsmStraightPerpendicularRebar.Cage = value.GetInterface(); }
      }

      /// <summary>
      /// Read-only here; members are changed through AddMember and RemoveMember.
      /// </summary>
      IList_IIsmSpanningMember_ IIsmRebar.Members
      {
         get
         {
            IList_IIsmSpanningMember_ result = mIIsmStraightPerpendicularRebar.Members == null
                              ? null : new CIList_IIsmSpanningMember_(mIIsmStraightPerpendicularRebar.Members);
            return result;
         }
      }

      /// <summary>
      /// StartHook and EndHook return their constructor-built helpers, typed as the nullable hook
      /// interface.
      /// </summary>
      public INullableIsmRebarHook StartHook { get { return mStartHook; } }
      CIIsmStraightPerpendicularRebar_StartHook mStartHook;

      public INullableIsmRebarHook EndHook { get { return mEndHook; } }
      CIIsmStraightPerpendicularRebar_EndHook mEndHook;

      /// <summary>
      /// The member is unwrapped, and the bool from the wrapped object is returned unchanged.
      /// </summary>
      bool IIsmRebar.AddMember(IIsmSpanningMember member)
      {
         return mIIsmStraightPerpendicularRebar.AddMember(member.GetInterface());
      }

      bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
      {
         return mIIsmStraightPerpendicularRebar.RemoveMember(member.GetInterface());
      }

      #endregion
      #region IIsmObject

      /// <summary>
      /// Id, ShortId and IsValid are strings or bools, so they are returned directly with no
      /// wrapper.
      /// </summary>
      public string Id { get { return mIIsmStraightPerpendicularRebar.Id; } }

      public string ShortId { get { return mIIsmStraightPerpendicularRebar.ShortId; } }

      public bool IsValid { get { return mIIsmStraightPerpendicularRebar.IsValid; } }

      /// <summary>
      /// The owning model is wrapped as a new CIIsmModel on each read, and null passes through.
      /// </summary>
      IIsmModel IIsmObject.Model
      {
         get
         {
            IIsmModel result = mIIsmStraightPerpendicularRebar.Model == null
                               ? null : new CIIsmModel(mIIsmStraightPerpendicularRebar.Model);
            return result;
         }
      }

      /// <summary>
      /// The enum value is returned as is; no conversion is needed.
      /// </summary>
      IsmObjectType IIsmObject.IsmType { get { return mIIsmStraightPerpendicularRebar.IsmType; } }

      /// <summary>
      /// Name is the only IIsmObject property here with a setter, and it writes the string straight
      /// through.
      /// </summary>
      public string Name
      {
         get { return mIIsmStraightPerpendicularRebar.Name; }
         set { mIIsmStraightPerpendicularRebar.Name = value; }
      }

      public bool IsSubObject { get { return mIIsmStraightPerpendicularRebar.IsSubObject; } }

      /// <summary>
      /// The shadow object is wrapped as a general CIIsmObject, not as a rebar wrapper, so callers
      /// see only the IIsmObject members.
      /// </summary>
      IIsmObject IIsmObject.ShadowObject
      {
         get
         {
            IIsmObject result = mIIsmStraightPerpendicularRebar.ShadowObject == null
                                ? null : new CIIsmObject(mIIsmStraightPerpendicularRebar.ShadowObject);
            return result;
         }
      }

      /// <summary>
      /// The substructure list is wrapped on each read; it is changed through AssignToSubStructure
      /// and RemoveFromSubStructure.
      /// </summary>
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
      {
         get
         {
            IList_IIsmSubStructure_ result =
                  mIIsmStraightPerpendicularRebar.AssignedToSubStructures == null
                  ? null : new CIList_IIsmSubStructure_(mIIsmStraightPerpendicularRebar.AssignedToSubStructures);
            return result;
         }
      }

      void IIsmObject.RemoveFromModel()
      {
         mIIsmStraightPerpendicularRebar.RemoveFromModel();

         return;
      }

      /// <summary>
      /// The longTag flag is forwarded unchanged, and the wrapped object builds the tag.
      /// </summary>
      string IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmStraightPerpendicularRebar.ErrorReportingTag(longTag); }

      /// <summary>
      /// Forwards the property name unchanged and returns the wrapped object's bool.
      /// </summary>
      bool IIsmObject.CopyShadowProperty(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.CopyShadowProperty(propertyName);
      }

      bool IIsmObject.CopyAllShadowProperties() { return mIIsmStraightPerpendicularRebar.CopyAllShadowProperties(); }

      bool IIsmObject.SupportsCommand(string command) { return mIIsmStraightPerpendicularRebar.SupportsCommand(command); }

      /// <summary>
      /// The parameter array is unwrapped before forwarding. The result is returned as a plain
      /// object with no wrapping, so callers get whatever the wrapped object returns.
      /// </summary>
      object IIsmObject.Command(string command, Object_Array parameters)
      {
         return mIIsmStraightPerpendicularRebar.Command(command, parameters.GetInterface());
      }

      /// <summary>
      /// The other object is unwrapped first, so the comparison runs between two API objects, not
      /// between wrappers.
      /// </summary>
      bool IIsmObject.EquivalentTo(IIsmObject otherObject)
      {
         return mIIsmStraightPerpendicularRebar.EquivalentTo(otherObject.GetInterface());
      }

      string IIsmObject.DifferencesFrom(IIsmObject otherObject)
      {
         return mIIsmStraightPerpendicularRebar.DifferencesFrom(otherObject.GetInterface());
      }

      /// <summary>
      /// The skip list is unwrapped and cast to IEnumerable&lt;string&gt; before the call; if that
      /// cast fails, an InvalidCastException is thrown. The returned error list is always wrapped
      /// in a new list wrapper.
      /// </summary>
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
      {
         return new CIList_IIsmStandardsError_(
               mIIsmStraightPerpendicularRebar.StandardsCheck(
                     (System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
      }

      /// <summary>
      /// The substructure is unwrapped before it is passed on; this method returns nothing.
      /// </summary>
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
      {
         mIIsmStraightPerpendicularRebar.AssignToSubStructure(subStructure.GetInterface());

         return;
      }

      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
      {
         mIIsmStraightPerpendicularRebar.RemoveFromSubStructure(subStructure.GetInterface());

         return;
      }

      #endregion
      #region IIsmPropertyHolder

      /// <summary>
      /// Property values are returned as plain objects with no wrapping, unlike the typed getters
      /// above.
      /// </summary>
      object IIsmPropertyHolder.GetProperty(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.GetProperty(propertyName);
      }

      /// <summary>
      /// The default value is forwarded as is.
      /// </summary>
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
      {
         return mIIsmStraightPerpendicularRebar.GetPropertyOrDefault(propertyName, defaultValue);
      }

      /// <summary>
      /// The value goes to the wrapped object unconverted.
      /// </summary>
      void IIsmPropertyHolder.SetProperty(string propertyName, object value)
      {
         mIIsmStraightPerpendicularRebar.SetProperty(propertyName, value);

         return;
      }

      bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.IsPropertySupported(propertyName);
      }

      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.IsPropertyDefined(propertyName);
      }

      void IIsmPropertyHolder.ClearProperty(string propertyName)
      {
         mIIsmStraightPerpendicularRebar.ClearProperty(propertyName);

         return;
      }

      /// <summary>
      /// Stores the result in a local, so the wrapped object is queried only once, then wraps it or
      /// passes null through.
      /// </summary>
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
      {
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo =
               mIIsmStraightPerpendicularRebar.GetPropertyInfo(propertyName);
         IIsmPropertyInfo result =
               propertyInfo == null
               ? null : new CIIsmPropertyInfo(propertyInfo);
         return result;
      }

      /// <summary>
      /// The name list is always wrapped in a new list wrapper.
      /// </summary>
      IList_string_ IIsmPropertyHolder.SupportedProperties()
      {
         return new WellaNor.CIList_string_(mIIsmStraightPerpendicularRebar.SupportedProperties());
      }

      IList_string_ IIsmPropertyHolder.DefinedProperties()
      {
         return new WellaNor.CIList_string_(mIIsmStraightPerpendicularRebar.DefinedProperties());
      }

      string IIsmPropertyHolder.GetUserValueString(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.GetUserValueString(propertyName);
      }

      /// <summary>
      /// Both strings are forwarded unchanged.
      /// </summary>
      void IIsmPropertyHolder.SetUserValueString(string propertyName,
                              string userValue)
      {
         mIIsmStraightPerpendicularRebar.SetUserValueString(propertyName, userValue);

         return;
      }

      /// <summary>
      /// Custom properties are read and written as plain strings, with no conversion.
      /// </summary>
      string IIsmPropertyHolder.GetCustomProperty(string propertyName)
      {
         return mIIsmStraightPerpendicularRebar.GetCustomProperty(propertyName);
      }

      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
      {
         mIIsmStraightPerpendicularRebar.SetCustomProperty(propertyName, value);

         return;
      }

      void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
      {
         mIIsmStraightPerpendicularRebar.ClearCustomProperty(propertyName);

         return;
      }

      void IIsmPropertyHolder.ClearAllCustomProperties()
      {
         mIIsmStraightPerpendicularRebar.ClearAllCustomProperties();

         return;
      }

      IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
      {
         return new WellaNor.CIList_string_(mIIsmStraightPerpendicularRebar.DefinedCustomProperties());
      }

      /// <summary>
      /// The keep list is unwrapped to its API type before forwarding.
      /// </summary>
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
      {
         mIIsmStraightPerpendicularRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());

         return;
      }

      #endregion

      #region ITypeCast Members

      /// <summary>
      /// Public and typed as the most specific API interface; callers use it to get the wrapped
      /// object back for direct API calls.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar GetInterface()
      {
         return mIIsmStraightPerpendicularRebar;
      }

      #endregion
      
      #region IIsmPerpendicularRebar Members

      /// <summary>
      /// Returns the same reference typed as the perpendicular rebar API interface. This compiles
      /// because the field's type converts to it implicitly.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar
            IIsmPerpendicularRebar.GetInterface()
      {
         return mIIsmStraightPerpendicularRebar;
      }

      #endregion

      #region IIsmRebar Members

      /// <summary>
      /// Same reference, typed as the general rebar API interface.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmRebar
            IIsmRebar.GetInterface()
      {
         return mIIsmStraightPerpendicularRebar;
      }

      #endregion

      #region IIsmObject Members

      /// <summary>
      /// Same reference, typed for the sub-object interface and then for the object interface.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() { return mIIsmStraightPerpendicularRebar; }

      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmStraightPerpendicularRebar; }

      #endregion

      #region IIsmPropertyHolder Members

      /// <summary>
      /// Gets the interface pointer of the original object being 
      /// wrapped by this class library.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
      {
         // Same reference, typed as the property-holder API interface.
         return mIIsmStraightPerpendicularRebar;
      }

      #endregion


      /// <summary>
      /// Returns the wrapped object typed only as object, for callers that do not name an API
      /// interface.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject() { return mIIsmStraightPerpendicularRebar; }
   }
}
