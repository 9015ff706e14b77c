/*
 * Declares shared vocabulary for the ISM API implementation rather than behaviour: API version
 * numbers, literal property-name strings used to address instance properties, small enums
 * describing how a property is located, shaped and edited, and interfaces that let callers inspect
 * properties, classes, relationships, regions and materials without knowing their concrete
 * classes. Nothing here holds state or runs logic. The enum values and string constants are what
 * other code compares against or looks up, so changing a number or a spelling changes that
 * matching.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Units;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The Api versions.
    /// </summary>
    public enum Api
    {
        /// <summary>
        /// The Legacy Api Version 1.0
        /// </summary>
        V1 = 1,

        /// <summary>
        /// The Legacy Api Version 2.0
        /// </summary>
        V2 = 2,

        /// <summary>
        /// The Legacy Api Version 3.0
        /// </summary>
        V3 = 3,
        
        /// <summary>
        /// The Legacy Api Version 4.0
        /// </summary>
        V4 = 4,
        
        /// <summary>
        /// The Api Version 5.0
        /// </summary>
        V5 = 5,
        
        /// <summary>
        /// The latest the Api version.
        /// </summary>
        VN = V5,
    }

    /// <summary>
    /// Nested types are reached through their outer class, as Api1.IsmParametricShapeKind and
    /// Api1.IsmPropName, which keeps them apart from the same-named Api2.IsmPropName below.
    /// </summary>
    internal static class Api1
    {
        /// <summary>
        /// Named members use explicit values spaced by 100, with Unset as 0, so a
        /// default-initialised field reads as Unset. An integer cast in that is not listed here
        /// still converts without error; it just has no name.
        /// </summary>
        public enum IsmParametricShapeKind
        {
            Unset = 0,

            C = 100,

            DoubleL = 200,

            HollowCircle = 300,

            HollowRectangle = 400,

            I = 500,

            L = 600,

            SolidCircle = 700,

            SolidRectangle = 800,

            T = 900
        }

        public static class IsmPropName
        {
            /// <summary>
            /// Each constant is the exact string of a property name, so code that uses these fields
            /// instead of literals cannot misspell the name it looks up.
            /// </summary>
            public const string ParametricShapeKind = "ParametricShapeKind";
            
            public const string D0 = "D0";

            public const string D1 = "D1";

            public const string D2 = "D2";

            public const string D3 = "D3";

            public const string D4 = "D4";

            public const string D5 = "D5";

            public const string D6 = "D6";

            public const string D7 = "D7";

            public const string D8 = "D8";

            public const string D9 = "D9";

            public const string Rotation = "Rotation";

            public const string Orientation = "Orientation";

            public const string Location = "Location";

            public const string ForceInMemberCoordinates = "ForceInMemberCoordinates";
        }
    }
    
    internal static class Api2
    {

        /// <summary>
        /// This is a separate class from Api1.IsmPropName, so every use must name its outer class
        /// to pick the right set of names.
        /// </summary>
        public static class IsmPropName
        {
            public const string Depth = "Depth";

            public const string FlangeThickness = "FlangeThickness";

            public const string FlangeWidth = "FlangeWidth";
            
            public const string WebThickness = "WebThickness";

            public const string Width = "Width";
            
            public const string Thickness = "Thickness";

            public const string Spacing = "Spacing";

            public const string Diameter = "Diameter";

        }

    }
    
    /// <summary>
    /// Utility interface providing additional information about properties
    /// for callers interested in writing code which can handle a wide variety
    /// of ism properties without knowing a-priori the specific property
    /// semantics.
    /// </summary>

    public interface IIsmPropertyAttributes
    {
        /// <summary>
        /// The property is auto determined property. Auto IsmProperty values,
        /// only exist in an immutable state since their value is auto computed
        /// based on the state of the model instance.
        /// </summary>

        bool IsAuto { get; }

        /// <summary>
        /// Hidden properties are internal to the ism and of no external interest
        /// except where specifically noted.
        /// </summary>


        bool IsHidden { get; }

        /// <summary>
        /// The bounds and the tolerance are nullable, so an implementation can report that a
        /// property has no minimum, maximum or tolerance at all. The two bool? members can likewise
        /// be null when not given.
        /// </summary>
        double? MinimumValue { get; }

        bool? EqualMinimumValueOk { get; }

        double? MaximumValue { get; }

        bool? EqualMaximumValueOk { get; }

        double? AbsoluteTolerance { get; }
    }


    /// <summary>
    /// These handlers return void, so a handler reports its outcome only through the args object it
    /// is passed.
    /// </summary>
    public delegate void CopyPropertyHandler(CopyPropertyArgs args);

    public delegate void CreateInstanceHandler(CreateInstanceArgs args);

    public delegate void CreateRelationshipInstanceHandler(CreateRelationshipInstanceArgs args);

    public enum EcInstanceIdHandling
    {
        Unset,

        LeaveUntouched,

        Reassign
    }

    /// <summary>
    /// This is the signature for a caller-supplied relationship lookup. Given a relationship class,
    /// an instance, a direction and the model, it returns the matching relationship instances as an
    /// IList.
    /// </summary>
    public delegate System.Collections.Generic.IList<IECRelationshipInstance> ExternalFindRelationshipDelegate(IECRelationshipClass relationshipClass, IECInstance instance, RelatedInstanceDirection direction, IsmModel ismModel);
    
    /// <summary>
    /// A small abstraction interface for selective wrapping and implementation of ISM.Region.
    /// </summary>

    public interface IIsmRegionFactory
    {
        /// <summary>
        /// A region is built from one outer boundary curve plus an array of hole curves, so the
        /// factory alone decides which IIsmRegion implementation callers get.
        /// </summary>
        IIsmRegion CreateRegion(ICurve outerBoundary, ICurve[] holes);
    }


    /// <summary>
    /// A small abstraction for regions provided internally by the ISM.
    /// </summary>

    public interface IIsmRegion
    {
        bool IsEmpty();

        /// <summary>
        /// A region can hold several solids. OuterBoundary and HoleCount are addressed by solid
        /// index, and HoleBoundary also takes a hole index within that solid.
        /// </summary>
        int SolidCount();

        ICurve OuterBoundary(int solidIndex);

        int HoleCount(int solidIndex);

        ICurve HoleBoundary(int solidIndex, int holeIndex);

        /// <summary>
        /// Results come back through three ref parameters and the method returns void, so callers
        /// must pass assigned variables and read all three afterwards.
        /// </summary>
        void AreaAndCentroid(ref double area, ref double centroidX, ref double centroidY);

        /// <summary>
        /// The Boolean and offset operations each return an IIsmRegion, so calls can be chained,
        /// e.g. a.Union(b).Subtract(c).Offset(d).
        /// </summary>
        IIsmRegion Union(IIsmRegion withRegion);

        IIsmRegion Intersection(IIsmRegion withRegion);

        IIsmRegion Subtract(IIsmRegion regionToSubtract);

        IIsmRegion Offset(double offsetDistance);

        List<ILineSegment> CrossHatchLines(double angleInRadians, double spacing);

        string ToXml(string label);

        string GraphicPointMasks();
    }


    public interface IThreadCheckee
    {
        /// <summary>
        /// OwningThread has a setter as well as a getter, so code outside the object can assign or
        /// move its owning thread.
        /// </summary>
        System.Threading.Thread OwningThread { get; set; }
        bool IsThreadSafe();
        void ThreadClaimDeep();
    }

    public enum PropertyCoordinateSystem
    {
        /// <summary>
        /// Unset comes first and is therefore 0, the value of an uninitialised field, which keeps
        /// "never assigned" apart from an explicit None.
        /// </summary>
        Unset,
        
        None,
        
        ByContext,
        
        ByContextVector,

        Global,

        GlobalVector,
    }

    public enum PropertyGeometryType
    {
        /// <summary>
        /// As with PropertyCoordinateSystem, Unset is 0 and the default, while None is a separate,
        /// deliberate choice.
        /// </summary>
        Unset,
        
        None,
    
        Point2D,

        Curve2D,

        Shape2D,

        General3D,

        Point3D,

        Curve3D,
        
        Surface3D,

        Space3D,

        Volume3D,
    }

    [Flags]
    public enum PropertyEditability
    {
        /// <summary>
        /// Readable, Writable and Clearable are single bits that combine: ReadClearOnly is 2 | 8 =
        /// 10 and Editable is 2 | 4 | 8 = 14. Internal (1) is in no combined value, so it must be
        /// tested on its own mask.
        /// </summary>
        None = 0,
        
        Internal = 1,

        Readable = 2,
        
        Writable = 4,
        
        Clearable = 8,
        
        /// <summary>
        /// ReadOnly, DisplayOnly and Readable all share the value 2, so they compare equal and
        /// cannot be told apart once stored.
        /// </summary>
        ReadOnly = 2,
        DisplayOnly = 2,
        ReadClearOnly = 10,
        Editable = 14
    }

    /// <summary>
    /// This is a predicate over property info: returning true keeps that property, as used by
    /// whatever filtering call accepts it.
    /// </summary>
    public delegate bool PropertyInfoFilter(IsmPropertyInfo info);

    public enum ReferenceRequirement
    {
        /// <summary>
        /// Numbering starts at 1, so a default-initialised value of this type is 0 and matches
        /// neither member.
        /// </summary>
        Optional = 1,

        Required = 2,
    }

    public enum TestComparerMode
    {
        Standard = 0,

        StandardV1 = 1,

        Literal = 2,
    }

    public enum ModelChangeHandling
    {
        Unset = 0,

        ReverseFilter = 1,

        ReverseFilterV1 = 2,

        Strict = 3,
    }
    #region IIsmClassAttributes

    public interface IIsmClassAttributes
    {
        bool IsInternal { get; }

        bool IsAbstract { get; }

        bool IsForImodel { get; }

        string IsmTypeName { get; }

        bool IsConcrete { get; }
    }
    #endregion

    public interface IIsmRelationshipAttributes
    {
        bool IsAttributesDefined { get; }

        string SourcePropertyName { get; }

        string SourcePropertyDisplayLabel { get; }

        string TargetPropertyName { get; }

        string TargetPropertyDisplayLabel { get; }
    }

    #region IsmModel

    public enum IsmPolygonCreationFlags
    {
        None = 0,

        /// <summary>
        /// 0x01 is a single bit, and None (0) means no option is requested.
        /// </summary>
        ConsiderPolylineClosed = 0x01,
    }

    public enum IsmPolylineCreationFlags
    {
        None = 0,

        AddPointToClose = 0x01,
    }
    #endregion

    #region IsmSurfaceMemberModifier

    /// <summary>
    /// Nullable value properties let a region leave placement, bending behaviour, thickness or
    /// offset unset. HasSolidMaterial has only a getter, so it is read, never assigned, through
    /// this interface.
    /// </summary>
    public interface IsmSurfaceMemberRegion
    {
        IsmCurve3D PlanarBoundary { get; set; }

        IsmTrimmedSurface3D Location { get; set; }

        Api_5_0.IsmPlacementSurface? PlacementSurface { get; set; }

        Api_5_0.IsmSurfaceMemberBendingBehavior? BendingBehavior { get; set; }

        double? Thickness { get; set; }

        double? Offset { get; set; }

        IsmPoint3D RAxisOrientation { get; set; }

        IsmSurfaceMemberMaterial Material { get; set; }

        bool HasSolidMaterial { get; }

        bool CopyCompatibleShadowBendingBehavior();

        IsmObject RealIsmObject { get; }
    }
    #endregion

    /// <summary>
    /// Each material interface pairs the lists of objects that use it with RealMaterial, the plain
    /// IsmMaterial behind it. That lets code reach the shared material from any of the three
    /// wrapper kinds.
    /// </summary>
    public interface IsmCurveMemberMaterial
    {
        List<IsmCurveMember> UsedByCurveMembers { get; }

        IsmMaterial RealMaterial { get; }
    }

    public interface IsmFeatureMaterial
    {
        List<IsmFeatureAddition> UsedByFeatures { get; }

        IsmMaterial RealMaterial { get; }
    }

    public interface IsmSurfaceMemberMaterial 
    {
        List<IsmSurfaceMember> UsedBySurfaceMembers { get; }

        List<IsmSurfaceMemberModifier> UsedBySurfaceMemberModifiers { get; }

        bool IsSolidMaterial { get; }

        IsmMaterial RealMaterial { get; }

        bool IncludesThickness { get; }
    }
}
