/*
 * Wraps one native circle tie rebar object from the ISM API so that it can be reached through the
 * ZensaTia COM-facing interfaces. Nullable scalar properties are served by helper objects that the
 * constructor builds once around the native object, and the getters hand back those same instances
 * on every read. Object-valued getters read the native property and wrap each non-null result in a
 * new ZensaTia or WellaNor wrapper, returning null when the native side gives null. Setters and
 * methods unwrap their ZensaTia arguments with GetInterface before passing them on. The
 * GetInterface overloads and GetOriginalObject return the stored native reference unchanged, typed
 * as whichever native interface the caller asks for.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// The class is hidden from COM, so COM clients reach it only through the interfaces it
    /// implements. Each member passes straight through to the single native rebar object given to
    /// the constructor, and returned native objects are wrapped in the matching ZensaTia or system
    /// COM-facing type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCircleTieRebar :
    ITypeCast,
    ZensaTia.IIsmCircleTieRebar
    {

            /// <summary>
            /// The native object that every member delegates to. It is assigned only in the
            /// constructor, so one wrapper stays tied to one native rebar for its whole lifetime.
            /// </summary>
            private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mIIsmCircleTieRebar;
            /// <summary>
            /// Each helper field below is created once in the constructor around the same native
            /// object and is never reassigned. Repeated reads of a property therefore return the
            /// identical helper instance rather than a fresh value.
            /// </summary>
            private ZensaTia.CIIsmCircleTieRebar_Diameter mDiameter;
            private ZensaTia.CIIsmCircleTieRebar_Spacing mSpacing;
            private ZensaTia.CIIsmCircleTieRebar_ActualSpacing mActualSpacing;
            private ZensaTia.CIIsmCircleTieRebar_SpaceCount mSpaceCount;
            private ZensaTia.CIIsmCircleTieRebar_StartHookDirection mStartHookDirection;
            private ZensaTia.CIIsmCircleTieRebar_EndHookDirection mEndHookDirection;
            private ZensaTia.CIIsmCircleTieRebar_AutoBarCount mAutoBarCount;
            private ZensaTia.CIIsmCircleTieRebar_AutoDetailedLength mAutoDetailedLength;
            private ZensaTia.CIIsmCircleTieRebar_AutoLayoutLength mAutoLayoutLength;
            private ZensaTia.CIIsmCircleTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
            private ZensaTia.CIIsmCircleTieRebar_CustomStartHookRadius mCustomStartHookRadius;
            private ZensaTia.CIIsmCircleTieRebar_CustomEndHookRadius mCustomEndHookRadius;
            private ZensaTia.CIIsmCircleTieRebar_CustomStartHookExtension mCustomStartHookExtension;
            private ZensaTia.CIIsmCircleTieRebar_CustomEndHookExtension mCustomEndHookExtension;
            /// <summary>
            /// The helpers for use and for the two hooks have their own nullable interface types
            /// rather than INullableDouble or INullableInt. They are still built the same way,
            /// around the one native object.
            /// </summary>
            private ZensaTia.CIIsmCircleTieRebar_Use mUse;
            private ZensaTia.CIIsmCircleTieRebar_StartHook mStartHook;
            private ZensaTia.CIIsmCircleTieRebar_EndHook mEndHook;

            /// <summary>
            /// Stores the native reference and then builds all seventeen helpers from it. The
            /// argument is not checked here, so whatever is passed in is kept as is and handed to
            /// every helper.
            /// </summary>
            public CIIsmCircleTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar IIsmCircleTieRebar)
            {
                mIIsmCircleTieRebar = IIsmCircleTieRebar;
                // The helpers receive the constructor parameter rather than the field. Both hold
                // the same reference, so each helper sees the same native object that this wrapper
                // delegates to.
                mDiameter = new ZensaTia.CIIsmCircleTieRebar_Diameter(IIsmCircleTieRebar); 
                mSpacing = new ZensaTia.CIIsmCircleTieRebar_Spacing(IIsmCircleTieRebar); 
                mActualSpacing = new ZensaTia.CIIsmCircleTieRebar_ActualSpacing(IIsmCircleTieRebar); 
                mSpaceCount = new ZensaTia.CIIsmCircleTieRebar_SpaceCount(IIsmCircleTieRebar); 
                mStartHookDirection = new ZensaTia.CIIsmCircleTieRebar_StartHookDirection(IIsmCircleTieRebar); 
                mEndHookDirection = new ZensaTia.CIIsmCircleTieRebar_EndHookDirection(IIsmCircleTieRebar); 
                mAutoBarCount = new ZensaTia.CIIsmCircleTieRebar_AutoBarCount(IIsmCircleTieRebar); 
                mAutoDetailedLength = new ZensaTia.CIIsmCircleTieRebar_AutoDetailedLength(IIsmCircleTieRebar); 
                mAutoLayoutLength = new ZensaTia.CIIsmCircleTieRebar_AutoLayoutLength(IIsmCircleTieRebar); 
                mAutoGroupBarWeight = new ZensaTia.CIIsmCircleTieRebar_AutoGroupBarWeight(IIsmCircleTieRebar); 
                mCustomStartHookRadius = new ZensaTia.CIIsmCircleTieRebar_CustomStartHookRadius(IIsmCircleTieRebar); 
                mCustomEndHookRadius = new ZensaTia.CIIsmCircleTieRebar_CustomEndHookRadius(IIsmCircleTieRebar); 
                mCustomStartHookExtension = new ZensaTia.CIIsmCircleTieRebar_CustomStartHookExtension(IIsmCircleTieRebar); 
                mCustomEndHookExtension = new ZensaTia.CIIsmCircleTieRebar_CustomEndHookExtension(IIsmCircleTieRebar); 
                mUse = new ZensaTia.CIIsmCircleTieRebar_Use(IIsmCircleTieRebar); 
                mStartHook = new ZensaTia.CIIsmCircleTieRebar_StartHook(IIsmCircleTieRebar); 
                mEndHook = new ZensaTia.CIIsmCircleTieRebar_EndHook(IIsmCircleTieRebar); 
                }

            /// <summary>
            /// Returns the cached helper and never the number itself. The field is set to a new
            /// object in the constructor, so this getter cannot return null, even when the
            /// underlying value is absent.
            /// </summary>
            public INullableDouble Diameter
            {
                get
                {
                    return mDiameter;
                }
            }

            /// <summary>
            /// This is an explicit implementation, so it is reachable only through an
            /// IIsmPerpendicularRebar reference. The native property is read twice, once for the
            /// null test and once to wrap. Each non-null read creates a new CIIsmCurve3D, so two
            /// reads give two distinct wrapper instances.
            /// </summary>
            IIsmCurve3D IIsmPerpendicularRebar.BarShape
            {
                get
                {
                    if (mIIsmCircleTieRebar.BarShape == null) return null;
                    return new ZensaTia.CIIsmCurve3D(mIIsmCircleTieRebar.BarShape);
                }
            }

            /// <summary>
            /// Follows the same pattern as BarShape, but the native planar shape is wrapped as a
            /// CIIsmCurve2D.
            /// </summary>
            IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
            {
                get
                {
                    if (mIIsmCircleTieRebar.PlanarBarShape == null) return null;
                    return new ZensaTia.CIIsmCurve2D(mIIsmCircleTieRebar.PlanarBarShape);
                }
            }

            /// <summary>
            /// This is read-only here. The S and T axes are set together through SetSAxisTAxis, not
            /// one at a time.
            /// </summary>
            IIsmPoint3D IIsmPerpendicularRebar.SAxis
            {
                get
                {
                    if (mIIsmCircleTieRebar.SAxis == null) return null;
                    return new ZensaTia.CIIsmPoint3D(mIIsmCircleTieRebar.SAxis);
                }
            }

            IIsmPoint3D IIsmPerpendicularRebar.TAxis
            {
                get
                {
                    if (mIIsmCircleTieRebar.TAxis == null) return null;
                    return new ZensaTia.CIIsmPoint3D(mIIsmCircleTieRebar.TAxis);
                }
            }

            /// <summary>
            /// The getter wraps the native path in a new CIIsmCurve3D, or returns null when the
            /// native side gives null.
            /// </summary>
            IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
            {
                get
                {
                    if (mIIsmCircleTieRebar.LayoutPath == null) return null;
                    return new ZensaTia.CIIsmCurve3D(mIIsmCircleTieRebar.LayoutPath);
                }
                set
                {
                    // Unlike the getter, the setter tests nothing. It unwraps value with
                    // GetInterface and assigns the native curve directly.
                    mIIsmCircleTieRebar.LayoutPath = value.GetInterface();
                }
            }

            /// <summary>
            /// Spacing and ActualSpacing each return their own helper. Both helpers are built
            /// around the same native object.
            /// </summary>
            public INullableDouble Spacing
            {
                get
                {
                    return mSpacing;
                }
            }

            public INullableDouble ActualSpacing
            {
                get
                {
                    return mActualSpacing;
                }
            }

            /// <summary>
            /// Uses INullableInt rather than INullableDouble, matching the integer helper type
            /// built in the constructor.
            /// </summary>
            public INullableInt SpaceCount
            {
                get
                {
                    return mSpaceCount;
                }
            }

            public INullableDouble StartHookDirection
            {
                get
                {
                    return mStartHookDirection;
                }
            }

            public INullableDouble EndHookDirection
            {
                get
                {
                    return mEndHookDirection;
                }
            }

            /// <summary>
            /// All four hook-axes getters follow one pattern. Each reads its own native property,
            /// returns null when that is null, and otherwise creates a new CIIsmRebarHookAxes on
            /// every call.
            /// </summary>
            IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
            {
                get
                {
                    if (mIIsmCircleTieRebar.StartHookLocalAxes == null) return null;
                    return new ZensaTia.CIIsmRebarHookAxes(mIIsmCircleTieRebar.StartHookLocalAxes);
                }
            }

            IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
            {
                get
                {
                    if (mIIsmCircleTieRebar.StartHookGlobalAxes == null) return null;
                    return new ZensaTia.CIIsmRebarHookAxes(mIIsmCircleTieRebar.StartHookGlobalAxes);
                }
            }

            IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
            {
                get
                {
                    if (mIIsmCircleTieRebar.EndHookLocalAxes == null) return null;
                    return new ZensaTia.CIIsmRebarHookAxes(mIIsmCircleTieRebar.EndHookLocalAxes);
                }
            }

            IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
            {
                get
                {
                    if (mIIsmCircleTieRebar.EndHookGlobalAxes == null) return null;
                    return new ZensaTia.CIIsmRebarHookAxes(mIIsmCircleTieRebar.EndHookGlobalAxes);
                }
            }

            /// <summary>
            /// Returns the persistent helper. CalculateBarCount, by contrast, creates a new value
            /// wrapper on each call, or returns null.
            /// </summary>
            public INullableInt AutoBarCount
            {
                get
                {
                    return mAutoBarCount;
                }
            }

            public INullableDouble AutoDetailedLength
            {
                get
                {
                    return mAutoDetailedLength;
                }
            }

            public INullableDouble AutoLayoutLength
            {
                get
                {
                    return mAutoLayoutLength;
                }
            }

            public INullableDouble AutoGroupBarWeight
            {
                get
                {
                    return mAutoGroupBarWeight;
                }
            }

            /// <summary>
            /// The null test is written in the reverse order from the other getters, but the result
            /// is the same. A non-null native list is wrapped in a new WellaNor.CIList_double_, and
            /// null is returned otherwise.
            /// </summary>
            IList_double_ IIsmRebar.CustomBendRadii
            {
                get
                {
                    if (mIIsmCircleTieRebar.CustomBendRadii != null) return new WellaNor.CIList_double_(mIIsmCircleTieRebar.CustomBendRadii);
                    return null;
                }
                set
                {
                    // Assigns the list unwrapped from value, with no null test of its own.
                    mIIsmCircleTieRebar.CustomBendRadii = value.GetInterface();
                }
            }

            /// <summary>
            /// The four custom hook radius and extension getters each return their own
            /// constructor-built helper, never a new object.
            /// </summary>
            public INullableDouble CustomStartHookRadius
            {
                get
                {
                    return mCustomStartHookRadius;
                }
            }

            public INullableDouble CustomEndHookRadius
            {
                get
                {
                    return mCustomEndHookRadius;
                }
            }

            public INullableDouble CustomStartHookExtension
            {
                get
                {
                    return mCustomStartHookExtension;
                }
            }

            public INullableDouble CustomEndHookExtension
            {
                get
                {
                    return mCustomEndHookExtension;
                }
            }

            /// <summary>
            /// The getter wraps the native material in a new CIIsmRebarMaterial, or returns null.
            /// The setter stores the native material unwrapped from value.
            /// </summary>
            IIsmRebarMaterial IIsmRebar.Material
            {
                get
                {
                    if (mIIsmCircleTieRebar.Material == null) return null;
                    return new ZensaTia.CIIsmRebarMaterial(mIIsmCircleTieRebar.Material);
                }
                set
                {
                    mIIsmCircleTieRebar.Material = value.GetInterface();
                }
            }

            public INullableIsmRebarUse Use
            {
                get
                {
                    return mUse;
                }
            }

            /// <summary>
            /// Follows the same get and set pattern as Material, using CIIsmRebarCage as the
            /// wrapper.
            /// </summary>
            IIsmRebarCage IIsmRebar.Cage
            {
                get
                {
                    if (mIIsmCircleTieRebar.Cage == null) return null;
                    return new ZensaTia.CIIsmRebarCage(mIIsmCircleTieRebar.Cage);
                }
                set
                {
                    mIIsmCircleTieRebar.Cage = value.GetInterface();
                }
            }

            /// <summary>
            /// This is read-only here. Membership changes go through AddMember and RemoveMember.
            /// Each read wraps the native list in a new CIList_IIsmSpanningMember_, or returns
            /// null.
            /// </summary>
            IList_IIsmSpanningMember_ IIsmRebar.Members
            {
                get
                {
                    if (mIIsmCircleTieRebar.Members != null) return new ZensaTia.CIList_IIsmSpanningMember_(mIIsmCircleTieRebar.Members);
                    return null;
                }
            }

            /// <summary>
            /// StartHook and EndHook return their cached INullableIsmRebarHook helpers, never null.
            /// </summary>
            public INullableIsmRebarHook StartHook
            {
                get
                {
                    return mStartHook;
                }
            }

            public INullableIsmRebarHook EndHook
            {
                get
                {
                    return mEndHook;
                }
            }

            /// <summary>
            /// Id, ShortId, IsValid, IsSubObject and IsmType pass the native value through
            /// unchanged, with no wrapping.
            /// </summary>
            public string Id
            {
                get
                {
                    return mIIsmCircleTieRebar.Id;
                }
            }

            public string ShortId
            {
                get
                {
                    return mIIsmCircleTieRebar.ShortId;
                }
            }

            public bool IsValid
            {
                get
                {
                    return mIIsmCircleTieRebar.IsValid;
                }
            }

            /// <summary>
            /// Each non-null read creates a new CIIsmModel around the native model.
            /// </summary>
            IIsmModel IIsmObject.Model
            {
                get
                {
                    if (mIIsmCircleTieRebar.Model == null) return null;
                    return new ZensaTia.CIIsmModel(mIIsmCircleTieRebar.Model);
                }
            }

            IsmObjectType IIsmObject.IsmType
            {
                get
                {
                    return mIIsmCircleTieRebar.IsmType;
                }
            }

            /// <summary>
            /// Both the get and the set delegate directly to the native Name, so a value set here
            /// is whatever the native object then reports.
            /// </summary>
            public string Name
            {
                get
                {
                    return mIIsmCircleTieRebar.Name;
                }
                set
                {
                    mIIsmCircleTieRebar.Name = value;
                }
            }

            public bool IsSubObject
            {
                get
                {
                    return mIIsmCircleTieRebar.IsSubObject;
                }
            }

            /// <summary>
            /// The shadow object is always wrapped as a plain CIIsmObject, whatever its native
            /// type.
            /// </summary>
            IIsmObject IIsmObject.ShadowObject
            {
                get
                {
                    if (mIIsmCircleTieRebar.ShadowObject == null) return null;
                    return new ZensaTia.CIIsmObject(mIIsmCircleTieRebar.ShadowObject);
                }
            }

            /// <summary>
            /// This is read-only here. Assignment changes go through AssignToSubStructure and
            /// RemoveFromSubStructure.
            /// </summary>
            IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
            {
                get
                {
                    if (mIIsmCircleTieRebar.AssignedToSubStructures != null) return new ZensaTia.CIList_IIsmSubStructure_(mIIsmCircleTieRebar.AssignedToSubStructures);
                    return null;
                }
            }
            #region Translate to native API

            /// <summary>
            /// This is hidden from COM and returns the stored native object. It performs the same
            /// unwrapping step that this class applies to its own ZensaTia arguments before it
            /// calls the native API.
            /// </summary>
            [ComVisible(false)]
            public Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar GetInterface()
            {
                return mIIsmCircleTieRebar;
            }

            /// <summary>
            /// Both axes are unwrapped and passed in one native call, which is the only way this
            /// class sets SAxis and TAxis.
            /// </summary>
            void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis)
            {
                mIIsmCircleTieRebar.SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
            }

            bool IIsmPerpendicularRebar.HasSkewLayout()
            {
            return mIIsmCircleTieRebar.HasSkewLayout();
            }

            bool IIsmPerpendicularRebar.HasPerpendicularLayout()
            {
            return mIIsmCircleTieRebar.HasPerpendicularLayout();
            }

            INullableInt IIsmPerpendicularRebar.CalculateBarCount()
            {
                // The native call yields an int?. When it is null, the method returns a null
                // reference rather than a wrapper holding null. When the native call yields 12,
                // for example, the caller gets a new CINullableInt wrapping 12.
                int? val =  mIIsmCircleTieRebar.CalculateBarCount();
                if (val == null) return null;
                return new WellaNor.CINullableInt(val);
            }

            INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
            {
                // Uses the same conversion as CalculateBarCount, with a double? wrapped in a new
                // CINullableDouble, or null passed through as null.
                double? val =  mIIsmCircleTieRebar.CalculateDetailedLength();
                if (val == null) return null;
                return new WellaNor.CINullableDouble(val);
            }

            INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
            {
                // Converts the result the same way as CalculateDetailedLength: a new
                // CINullableDouble for a value, or null.
                double? val =  mIIsmCircleTieRebar.CalculateLayoutLength();
                if (val == null) return null;
                return new WellaNor.CINullableDouble(val);
            }

            INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
            {
                // Converts the result the same way as the other Calculate methods: a new
                // CINullableDouble for a value, or null.
                double? val =  mIIsmCircleTieRebar.CalculateGroupBarWeight();
                if (val == null) return null;
                return new WellaNor.CINullableDouble(val);
            }

            void IIsmPerpendicularRebar.PutInStandardForm()
            {
            mIIsmCircleTieRebar.PutInStandardForm();
            }

            /// <summary>
            /// The bool from the native call is returned unchanged. The same holds for FlipSAxis
            /// and the two CopyShadow methods below.
            /// </summary>
            bool IIsmPerpendicularRebar.FlipLayoutPath()
            {
            return mIIsmCircleTieRebar.FlipLayoutPath();
            }

            bool IIsmPerpendicularRebar.FlipSAxis()
            {
            return mIIsmCircleTieRebar.FlipSAxis();
            }

            /// <summary>
            /// The three tolerances are forwarded unchanged. This wrapper applies no range checks.
            /// </summary>
            bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
            {
            return mIIsmCircleTieRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
            }

            bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
            {
            return mIIsmCircleTieRebar.CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
            }

            bool IIsmRebar.AddMember(IIsmSpanningMember member)
            {
            // The member is unwrapped to its native form before the call. RemoveMember does the
            // same, and both return the native bool result.
            return mIIsmCircleTieRebar.AddMember(member.GetInterface());
            }

            bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
            {
            return mIIsmCircleTieRebar.RemoveMember(member.GetInterface());
            }

            void IIsmObject.RemoveFromModel()
            {
            mIIsmCircleTieRebar.RemoveFromModel();
            }

            string IIsmObject.ErrorReportingTag(bool longTag)
            {
            return mIIsmCircleTieRebar.ErrorReportingTag(longTag);
            }

            bool IIsmObject.CopyShadowProperty(string propertyName)
            {
            return mIIsmCircleTieRebar.CopyShadowProperty(propertyName);
            }

            bool IIsmObject.CopyAllShadowProperties()
            {
            return mIIsmCircleTieRebar.CopyAllShadowProperties();
            }

            bool IIsmObject.SupportsCommand(string command)
            {
            return mIIsmCircleTieRebar.SupportsCommand(command);
            }

            object IIsmObject.Command(string command, Object_Array parameters)
            {
            // The parameters are unwrapped from Object_Array, but the returned object is passed
            // back as the native side gave it, without any ZensaTia wrapping.
            return mIIsmCircleTieRebar.Command(command, parameters.GetInterface());
            }

            bool IIsmObject.EquivalentTo(IIsmObject otherObject)
            {
            // The other object is unwrapped first, so the comparison runs between native objects.
            // DifferencesFrom does the same.
            return mIIsmCircleTieRebar.EquivalentTo(otherObject.GetInterface());
            }

            string IIsmObject.DifferencesFrom(IIsmObject otherObject)
            {
            return mIIsmCircleTieRebar.DifferencesFrom(otherObject.GetInterface());
            }

            IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
            {
                // The unwrapped skip list is cast to IEnumerable<string>. That cast throws
                // InvalidCastException if the unwrapped object does not implement it. The native
                // result is wrapped directly, with no null test.
                return new ZensaTia.CIList_IIsmStandardsError_(mIIsmCircleTieRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
            }

            void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
            {
            mIIsmCircleTieRebar.AssignToSubStructure(subStructure.GetInterface());
            }

            void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
            {
            mIIsmCircleTieRebar.RemoveFromSubStructure(subStructure.GetInterface());
            }

            object IIsmPropertyHolder.GetProperty(string propertyName)
            {
            // Property values are raw objects that pass through in both directions, with no
            // wrapping or unwrapping.
            return mIIsmCircleTieRebar.GetProperty(propertyName);
            }

            object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
            {
            return mIIsmCircleTieRebar.GetPropertyOrDefault(propertyName, defaultValue);
            }

            void IIsmPropertyHolder.SetProperty(string propertyName, object value)
            {
            // The value goes to the native side exactly as given, so it must already be in a form
            // the native object accepts.
            mIIsmCircleTieRebar.SetProperty(propertyName, value);
            }

            bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
            {
            return mIIsmCircleTieRebar.IsPropertySupported(propertyName);
            }

            bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
            {
            return mIIsmCircleTieRebar.IsPropertyDefined(propertyName);
            }

            void IIsmPropertyHolder.ClearProperty(string propertyName)
            {
            mIIsmCircleTieRebar.ClearProperty(propertyName);
            }

            IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
            {
                // The native info is read once into a local, tested for null, and only then
                // wrapped in a new CIIsmPropertyInfo.
                Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo temp =  mIIsmCircleTieRebar.GetPropertyInfo(propertyName);
                if (temp == null) return null;
                return new ZensaTia.CIIsmPropertyInfo(temp);
            }

            IList_string_ IIsmPropertyHolder.SupportedProperties()
            {
                // The native string list is wrapped in a new WellaNor.CIList_string_ with no null
                // test. DefinedProperties and DefinedCustomProperties do the same.
                return new WellaNor.CIList_string_(mIIsmCircleTieRebar.SupportedProperties());
            }

            IList_string_ IIsmPropertyHolder.DefinedProperties()
            {
                return new WellaNor.CIList_string_(mIIsmCircleTieRebar.DefinedProperties());
            }

            string IIsmPropertyHolder.GetUserValueString(string propertyName)
            {
            // The user value string and custom property calls that follow all forward their string
            // arguments and results unchanged.
            return mIIsmCircleTieRebar.GetUserValueString(propertyName);
            }

            void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
            {
            mIIsmCircleTieRebar.SetUserValueString(propertyName, userValue);
            }

            string IIsmPropertyHolder.GetCustomProperty(string propertyName)
            {
            return mIIsmCircleTieRebar.GetCustomProperty(propertyName);
            }

            void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
            {
            mIIsmCircleTieRebar.SetCustomProperty(propertyName, value);
            }

            void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
            {
            mIIsmCircleTieRebar.ClearCustomProperty(propertyName);
            }

            void IIsmPropertyHolder.ClearAllCustomProperties()
            {
            mIIsmCircleTieRebar.ClearAllCustomProperties();
            }

            IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
            {
                return new WellaNor.CIList_string_(mIIsmCircleTieRebar.DefinedCustomProperties());
            }

            void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
            {
            // The list of names to keep is unwrapped to its native form before the native call.
            mIIsmCircleTieRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
            }

            #endregion

            #region GetInterface

            /// <summary>
            /// Each explicit GetInterface returns the same stored reference, typed as a different
            /// native interface. These returns compile without casts, so the native circle tie
            /// rebar interface converts implicitly to each of them.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(false)]
            Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar ZensaTia.IIsmPerpendicularRebar.GetInterface()
            {
                return mIIsmCircleTieRebar;
            }

            [System.Runtime.InteropServices.ComVisible(false)]
            Bentley.Structural.Ism.Api_5_0.IIsmRebar ZensaTia.IIsmRebar.GetInterface()
            {
                return mIIsmCircleTieRebar;
            }

            [System.Runtime.InteropServices.ComVisible(false)]
            Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
            {
                return mIIsmCircleTieRebar;
            }

            [System.Runtime.InteropServices.ComVisible(false)]
            Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
            {
                return mIIsmCircleTieRebar;
            }

            [System.Runtime.InteropServices.ComVisible(false)]
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
            {
                return mIIsmCircleTieRebar;
            }
            #endregion

            /// <summary>
            /// Hands back the same native reference as GetInterface, typed as object, for callers
            /// that do not know the native interface type.
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(false)]
            public object GetOriginalObject()
            {
                return mIIsmCircleTieRebar;
            }

        }
}
