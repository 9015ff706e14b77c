/*
 * Declares COM-visible wrapper interfaces over a structural model API. They cover piping supports
 * and valves, 2D and 3D points, planes and polylines, member point loads, point supports, radial
 * grids, rebar and sections, plus services for property access, property comparison and a document
 * repository. Every interface has a fixed Guid and a GetInterface method hidden from COM, which
 * hands .NET callers the underlying interface of the same name. Derived interfaces redeclare
 * GetInterface with new, so the returned type narrows down the hierarchy. Optional values travel
 * as INullable wrapper interfaces and lists as IList_ wrapper types, because COM cannot marshal
 * generic types.
 */
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
    
    
    /// <summary>
    /// The Guid is this interface's COM identity, so existing COM clients stop binding to it if it
    /// changes. Listing every ancestor is redundant in C#, since IIsmPipingSupport already brings
    /// in the rest. Every INullable member here is get-only, while the three string members can
    /// also be assigned.
    /// </summary>
    [Guid("866BCA14-A95A-44C7-928C-781AEAEE9C58")]
    public interface IIsmPipingSpringSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        /// <summary>
        /// An absent value is reported through the nullable wrapper rather than as a default enum
        /// member, so callers must check for a value before reading it.
        /// </summary>
        INullableIsmPipingSpringSupportDesignMethod DesignMethod {
            get;
        }
        
        INullableDouble MaximumVerticalTravelRange {
            get;
        }
        
        INullableDouble MovementDistance {
            get;
        }
        
        INullableDouble Load {
            get;
        }
        
        INullableDouble LoadVariationRatio {
            get;
        }
        
        INullableDouble Stiffness {
            get;
        }
        
        /// <summary>
        /// Plain strings cannot express "no value" the way the INullable wrappers do, so an empty
        /// or null string is the only way to represent one.
        /// </summary>
        string CatalogName {
            get;
            set;
        }
        
        INullableIsmPipingSupportHangerType SpringType {
            get;
        }
        
        /// <summary>
        /// A three-state flag: true, false, or unset.
        /// </summary>
        INullableBool IsDesigned {
            get;
        }
        
        INullableInt HangerCount {
            get;
        }
        
        string SpringSize {
            get;
            set;
        }
        
        string SpringFigure {
            get;
            set;
        }
        
        /// <summary>
        /// ComVisible(false) keeps this member out of the COM type library, because its return type
        /// is a .NET interface that COM clients cannot consume. The new modifier hides the base
        /// declaration so the return type becomes the spring-support interface rather than the
        /// plain support one.
        /// </summary>
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport GetInterface();
    }
    
    /// <summary>
    /// The common base of the spring, tie-link and vertical-stop support interfaces in this file,
    /// which all inherit its tag, end points, node list and local axes.
    /// </summary>
    [Guid("8F738DE6-07D5-47DD-B213-5500694A33D3")]
    public interface IIsmPipingSupport : IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        string Tag {
            get;
            set;
        }
        
        string AttachmentId {
            get;
            set;
        }
        
        INullableDouble ComponentWeight {
            get;
        }
        
        INullableBool IsConnectedToGround {
            get;
        }
        
        /// <summary>
        /// Points and vectors share the IIsmPoint3D type, so position members and direction members
        /// below are told apart only by their names and by how they are used.
        /// </summary>
        IIsmPoint3D StartPoint {
            get;
            set;
        }
        
        IIsmPoint3D EndPoint {
            get;
            set;
        }
        
        /// <summary>
        /// Returned as a COM-friendly list wrapper rather than IList&lt;T&gt;, so it can be
        /// consumed through COM.
        /// </summary>
        IList_IIsmNode_ NodesInOrder {
            get;
        }
        
        INullableDouble PipeDiameter {
            get;
        }
        
        /// <summary>
        /// The three local axes are read-only here, and SetRAxisSAxis sets R and S together. T has
        /// no setter of its own in this interface.
        /// </summary>
        IIsmPoint3D RAxis {
            get;
        }
        
        IIsmPoint3D SAxis {
            get;
        }
        
        IIsmPoint3D TAxis {
            get;
        }
        
        /// <summary>
        /// Hidden from COM for the same reason as the other GetInterface overloads: its return type
        /// only makes sense to .NET callers.
        /// </summary>
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport GetInterface();
        
        /// <summary>
        /// Takes R and S as a pair rather than through separate setters. The interface exposes no
        /// separate setter for T.
        /// </summary>
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        
        /// <summary>
        /// The tolerance is passed straight through, and the bool result is the only report of
        /// whether a copy took place.
        /// </summary>
        bool CopyShadowId(double tolerance);
    }
    
    /// <summary>
    /// Extends the common support with gap, gap-type and friction values. The new on Stiffness
    /// makes this declaration hide any Stiffness inherited through the base interfaces.
    /// </summary>
    [Guid("8194C7E0-82BB-4E48-93AF-72FC69D906A4")]
    public interface IIsmPipingTieLinkSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        new INullableDouble Stiffness {
            get;
        }
        
        INullableDouble GapForward {
            get;
        }
        
        INullableDouble GapBackward {
            get;
        }
        
        /// <summary>
        /// Shares its wrapper type with the vertical-stop support's GapType, so both support kinds
        /// draw from the same set of gap types.
        /// </summary>
        INullableIsmPipingSupportGapType GapType {
            get;
        }
        
        INullableDouble FrictionCoefficient {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport GetInterface();
    }
    
    /// <summary>
    /// Mirrors the tie-link support but names its gaps GapUp and GapDown and adds a VStopType.
    /// GapType and FrictionCoefficient are declared separately here, because neither support
    /// interface inherits from the other.
    /// </summary>
    [Guid("C05FB53B-5C1A-4268-B9D2-54784E9906E5")]
    public interface IIsmPipingVStopSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        INullableIsmPipingVStopSupportType VStopType {
            get;
        }
        
        INullableDouble GapUp {
            get;
        }
        
        INullableDouble GapDown {
            get;
        }
        
        INullableIsmPipingSupportGapType GapType {
            get;
        }
        
        INullableDouble FrictionCoefficient {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport GetInterface();
    }
    
    /// <summary>
    /// Derives from IIsmPipingComponent rather than IIsmPipingSupport, so a valve has no support
    /// axes or end points. Its placement is the single Location segment instead.
    /// </summary>
    [Guid("138F8A6D-34EC-41F6-82C9-53AF5A175FD8")]
    public interface IIsmPipingValveComponent : IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        string Tag {
            get;
            set;
        }
        
        INullableIsmPipingValveType ValveType {
            get;
        }
        
        /// <summary>
        /// One of the few settable geometric members: a 3D line segment that a caller can replace
        /// as a whole.
        /// </summary>
        IIsmLineSegment3D Location {
            get;
            set;
        }
        
        INullableDouble ValveWeight {
            get;
        }
        
        INullableBool HasActuator {
            get;
        }
        
        INullableDouble ActuatorWeight {
            get;
        }
        
        INullableDouble ActuatorLength {
            get;
        }
        
        string PressureRating {
            get;
            set;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent GetInterface();
    }
    
    /// <summary>
    /// The normal is returned as an IIsmPoint3D used as a vector, the same type that is used for
    /// the origin position.
    /// </summary>
    [Guid("240CC1B9-CA4D-4FB6-8EED-8A9D9C126357")]
    public interface IIsmPlane3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric {
        
        IIsmPoint3D OriginPoint {
            get;
        }
        
        IIsmPoint3D NormalVector {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPlane3D GetInterface();
    }
    
    /// <summary>
    /// Immutable as seen through this interface: X and Y have no setters, and every transform
    /// returns a new IIsmPoint2D instead of changing this one.
    /// </summary>
    [Guid("9F404468-1B47-43B9-B8FE-E136D2191B3A")]
    public interface IIsmPoint2D : IIsmGeometric2D, IIsmGeometric {
        
        double X {
            get;
        }
        
        double Y {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPoint2D GetInterface();
        
        /// <summary>
        /// The 2D cross product returns a scalar, unlike the 3D version, which returns a point used
        /// as a vector.
        /// </summary>
        double DotProduct(IIsmPoint2D other);
        
        double CrossProduct(IIsmPoint2D other);
        
        double Distance(IIsmPoint2D other);
        
        IIsmPoint2D Plus(IIsmPoint2D other);
        
        IIsmPoint2D Minus(IIsmPoint2D other);
        
        IIsmPoint2D Times(double scaleFactor);
        
        double Magnitude();
        
        IIsmPoint2D UnitVector();
        
        IIsmPoint2D Offset(IIsmPoint2D distance);
        
        /// <summary>
        /// Rotated takes only an angle, while RotatedAbout also takes an explicit centre point. The
        /// angle unit is not stated by the signature.
        /// </summary>
        IIsmPoint2D RotatedAbout(IIsmPoint2D center, double angle);
        
        IIsmPoint2D Rotated(double angle);
        
        IIsmPoint2D MirroredAboutYAxis();
        
        /// <summary>
        /// This overload is for IIsmPoint2D and is separate from object.Equals, so which comparison
        /// runs depends on the static type of the argument.
        /// </summary>
        bool Equals(IIsmPoint2D other);
        
        /// <summary>
        /// Takes a proportional and an absolute tolerance, so near-equal coordinates can compare
        /// equal. The plain overload above has no tolerance parameters.
        /// </summary>
        bool Equals(IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance);
    }
    
    /// <summary>
    /// An array wrapper for COM. Its indexer reads and writes elements in place, and Length gives
    /// the bound.
    /// </summary>
    [Guid("D2697D5A-96C4-41D6-8A49-02CBF4A7C75B")]
    public interface IIsmPoint2D_Array {
        
        /// <summary>
        /// The parameter is named Index with a capital letter because that is the name COM clients
        /// see. Valid indexes presumably run from zero to Length minus one, matching the array
        /// GetInterface returns.
        /// </summary>
        IIsmPoint2D this[int Index] {
            get;
            set;
        }
        
        int Length {
            get;
        }
        
        /// <summary>
        /// Returns a .NET array of the underlying point interface rather than this wrapper, so
        /// changes made to that array may not show up through the indexer.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPoint2D[] GetInterface();
    }
    
    /// <summary>
    /// Serves as both position and direction throughout this file, covering locations, axes,
    /// normals, forces and moments. It is read-only, and every operation returns a new IIsmPoint3D.
    /// </summary>
    [Guid("6D665D23-8BC4-4FA0-9355-4230ED62C896")]
    public interface IIsmPoint3D : IIsmGeometric3D, IIsmGeometric {
        
        double X {
            get;
        }
        
        double Y {
            get;
        }
        
        double Z {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPoint3D GetInterface();
        
        bool Equals(IIsmPoint3D other);
        
        bool Equals(IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance);
        
        double Magnitude();
        
        /// <summary>
        /// Returns a point used as a vector, unlike the 2D cross product, which returns a double.
        /// </summary>
        IIsmPoint3D CrossProduct(IIsmPoint3D other);
        
        double DotProduct(IIsmPoint3D other);
        
        double Distance(IIsmPoint3D other);
        
        IIsmPoint3D Offset(IIsmPoint3D distance);
        
        IIsmPoint3D Plus(IIsmPoint3D other);
        
        IIsmPoint3D Minus(IIsmPoint3D other);
        
        IIsmPoint3D Times(double scaleFactor);
        
        IIsmPoint3D UnitVector();
        
        /// <summary>
        /// Two separate checks are needed because they test two different axes, R and T.
        /// </summary>
        bool HasStandardRAxisDirection();
        
        bool HasStandardTAxisDirection();
        
        /// <summary>
        /// The point forms map positions between a coordinate system and global space. The vector
        /// forms below are the ones to use for directions such as RAxis or Force.
        /// </summary>
        IIsmPoint3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        
        IIsmPoint3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        
        /// <summary>
        /// Picking the point form instead of this one for a direction would bring in the coordinate
        /// system's position as well as its orientation.
        /// </summary>
        IIsmPoint3D InLocalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        
        IIsmPoint3D InGlobalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    
    /// <summary>
    /// Same shape as IIsmPoint2D_Array, but holds 3D points.
    /// </summary>
    [Guid("6CF6D787-30B9-4044-B779-688147169DA1")]
    public interface IIsmPoint3D_Array {
        
        IIsmPoint3D this[int Index] {
            get;
            set;
        }
        
        int Length {
            get;
        }
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPoint3D[] GetInterface();
    }
    
    /// <summary>
    /// A concentrated load on a member. Force and Moment are each carried as an IIsmPoint3D vector,
    /// and Location is the point where the load acts.
    /// </summary>
    [Guid("2EC91A03-2D72-45EA-B07D-21D393949EE4")]
    public interface IIsmPointForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        
        /// <summary>
        /// Force, Moment and Location are all settable, while IsNodalLoad is read-only.
        /// </summary>
        IIsmPoint3D Force {
            get;
            set;
        }
        
        IIsmPoint3D Moment {
            get;
            set;
        }
        
        IIsmPoint3D Location {
            get;
            set;
        }
        
        INullableBool IsNodalLoad {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPointForceMemberLoad GetInterface();
    }
    
    /// <summary>
    /// A support at a single point. For each of its three local axes it reports a translation
    /// direction, an effective direction, stiffnesses, and fixed and fully-fixed flags.
    /// </summary>
    [Guid("5ED2D428-0EFC-43AF-A25F-407FA1330568")]
    public interface IIsmPointSupport : IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder {
        
        IIsmPoint3D Location {
            get;
            set;
        }
        
        IIsmPoint3D RAxis {
            get;
        }
        
        IIsmPoint3D SAxis {
            get;
        }
        
        IIsmPoint3D TAxis {
            get;
        }
        
        /// <summary>
        /// The nullable directions can be unset, while the Effective versions below return a plain
        /// IsmFixityDirection that is always present.
        /// </summary>
        INullableIsmFixityDirection RAxisTranslationDirection {
            get;
        }
        
        INullableIsmFixityDirection SAxisTranslationDirection {
            get;
        }
        
        INullableIsmFixityDirection TAxisTranslationDirection {
            get;
        }
        
        /// <summary>
        /// Reads an enum value directly, with no INullable wrapper, so callers get a definite value
        /// even when the nullable direction above is unset.
        /// </summary>
        IsmFixityDirection EffectiveRAxisTranslationDirection {
            get;
        }
        
        IsmFixityDirection EffectiveSAxisTranslationDirection {
            get;
        }
        
        IsmFixityDirection EffectiveTAxisTranslationDirection {
            get;
        }
        
        /// <summary>
        /// Translation and rotation stiffnesses are kept separately for each of the R, S and T
        /// axes, giving six nullable values.
        /// </summary>
        INullableDouble RAxisTranslationStiffness {
            get;
        }
        
        INullableDouble SAxisTranslationStiffness {
            get;
        }
        
        INullableDouble TAxisTranslationStiffness {
            get;
        }
        
        INullableDouble RAxisRotationStiffness {
            get;
        }
        
        INullableDouble SAxisRotationStiffness {
            get;
        }
        
        INullableDouble TAxisRotationStiffness {
            get;
        }
        
        /// <summary>
        /// The Fixed and FullyFixed flag groups are separate nullable booleans for each axis and
        /// each motion.
        /// </summary>
        INullableBool RAxisTranslationFixed {
            get;
        }
        
        INullableBool SAxisTranslationFixed {
            get;
        }
        
        INullableBool TAxisTranslationFixed {
            get;
        }
        
        INullableBool RAxisRotationFixed {
            get;
        }
        
        INullableBool SAxisRotationFixed {
            get;
        }
        
        INullableBool TAxisRotationFixed {
            get;
        }
        
        /// <summary>
        /// A separate flag from the Fixed one above; the two can be read independently.
        /// </summary>
        INullableBool RAxisTranslationFullyFixed {
            get;
        }
        
        INullableBool SAxisTranslationFullyFixed {
            get;
        }
        
        INullableBool TAxisTranslationFullyFixed {
            get;
        }
        
        INullableBool RAxisRotationFullyFixed {
            get;
        }
        
        INullableBool SAxisRotationFullyFixed {
            get;
        }
        
        INullableBool TAxisRotationFullyFixed {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPointSupport GetInterface();
        
        /// <summary>
        /// Has the same signature as the piping support's SetRAxisSAxis, although the two
        /// interfaces are unrelated.
        /// </summary>
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        
        bool CopyShadowId(double tolerance);
    }
    
    /// <summary>
    /// An indexed sequence of points. The separate PointCount and SegmentCount give the valid range
    /// for Point and Segment.
    /// </summary>
    [Guid("D55B9330-F2AD-46D2-9E58-42E23E384089")]
    public interface IIsmPolyline2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric {
        
        /// <summary>
        /// For an open polyline, SegmentCount is normally PointCount minus one. The interface does
        /// not enforce this relation.
        /// </summary>
        int PointCount {
            get;
        }
        
        int SegmentCount {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPolyline2D GetInterface();
        
        /// <summary>
        /// Returns a single vertex by index. Every transform below returns a new polyline instead
        /// of changing this one.
        /// </summary>
        IIsmPoint2D Point(int index);
        
        IIsmPolyline2D Offset(IIsmPoint2D distance);
        
        IIsmPolyline2D RotatedAbout(IIsmPoint2D center, double angle);
        
        IIsmPolyline2D Rotated(double angle);
        
        IIsmPolyline2D MirroredAboutYAxis();
        
        IIsmLineSegment2D Segment(int index);
    }
    
    /// <summary>
    /// Compared with the 2D polyline, this adds Scaled, Reversed and coordinate-system conversions.
    /// Rotate and mirror operations are not offered here.
    /// </summary>
    [Guid("366522DF-F2D2-42AF-8327-2B012ACC0B88")]
    public interface IIsmPolyline3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric {
        
        int PointCount {
            get;
        }
        
        int SegmentCount {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmPolyline3D GetInterface();
        
        IIsmPoint3D Point(int index);
        
        IIsmLineSegment3D Segment(int index);
        
        IIsmPolyline3D Offset(IIsmPoint3D distance);
        
        /// <summary>
        /// Takes a single scale factor, so the same factor applies to all three axes.
        /// </summary>
        IIsmPolyline3D Scaled(double scaleFactor);
        
        IIsmPolyline3D Reversed();
        
        IIsmPolyline3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        
        IIsmPolyline3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    
    /// <summary>
    /// Integration with a document repository. Each method reports success through its bool result
    /// and returns data through out and ref parameters.
    /// </summary>
    [Guid("532328CB-6492-4F7B-A022-D06834A67E58")]
    public interface IIsmProjectWiseApi {
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmProjectWiseApi GetInterface();
        
        bool IsIntegrationAvailable();
        
        /// <summary>
        /// readOnly is ref, so the caller passes in an initial value and may get back a changed
        /// one. The path and title are only meaningful when the call returns true.
        /// </summary>
        bool OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly);
        
        bool SaveRepositoryDialog(string fileName, ref string localFilePath);
        
        /// <summary>
        /// The bool result answers whether the path belongs to the repository. The isOpen and
        /// isCheckedOutToMe flags describe the document's state.
        /// </summary>
        bool IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isCheckedOutToMe);
        
        bool GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker);
        
        IList_string_ GetAllOpenDocuments();
        
        /// <summary>
        /// localFilePath is ref, so the call can replace the path the caller passed in.
        /// </summary>
        bool OpenDocument(ref string localFilePath, bool readOnly);
        
        /// <summary>
        /// The freeDocument flag lets a caller choose whether closing also releases the document.
        /// </summary>
        bool CloseDocument(string localFilePath, bool freeDocument);
    }
    
    /// <summary>
    /// Stores comparison settings keyed by object type and property name, and can load them from,
    /// save them to, or reset them to a file.
    /// </summary>
    [Guid("9B39E62F-080B-4C45-8A38-36963C6659F8")]
    public interface IIsmPropertyComparisonApi {
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyComparisonApi GetInterface();
        
        /// <summary>
        /// Takes a nullable value, while GetTolerance returns a plain double. Passing an unset
        /// value is the only way this signature allows a tolerance to be cleared.
        /// </summary>
        void SetTolerance(IsmObjectType ismType, string propertyName, INullableDouble value);
        
        double GetTolerance(IsmObjectType ismType, string propertyName);
        
        /// <summary>
        /// Uses a nullable setter paired with a plain bool getter, the same pattern as the
        /// tolerance members.
        /// </summary>
        void SetEnabled(IsmObjectType ismType, string propertyName, INullableBool isEnabled);
        
        bool GetEnabled(IsmObjectType ismType, string propertyName);
        
        void ResetSettings();
        
        /// <summary>
        /// Takes a file name as a plain string. Failures can only surface as exceptions, because
        /// the method returns nothing.
        /// </summary>
        void LoadSettings(string fileName);
        
        void SaveSettings(string fileName);
    }
    
    /// <summary>
    /// String-keyed access to an object's properties. Built-in properties are read through
    /// GetProperty and SetProperty, while custom properties have their own set of methods and their
    /// own lists.
    /// </summary>
    [Guid("AA52846B-E33C-49F5-B080-6F974994290E")]
    public interface IIsmPropertyHolder {
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder GetInterface();
        
        /// <summary>
        /// Returns object, so callers must cast the result using the type reported by
        /// GetPropertyInfo.
        /// </summary>
        object GetProperty(string propertyName);
        
        /// <summary>
        /// Takes a defaultValue argument, so callers can skip checking IsPropertyDefined first.
        /// </summary>
        object GetPropertyOrDefault(string propertyName, object defaultValue);
        
        void SetProperty(string propertyName, object value);
        
        /// <summary>
        /// Supported means the object type has the property. Defined means a value is actually set.
        /// SupportedProperties and DefinedProperties list names for those two cases.
        /// </summary>
        bool IsPropertySupported(string propertyName);
        
        bool IsPropertyDefined(string propertyName);
        
        void ClearProperty(string propertyName);
        
        IIsmPropertyInfo GetPropertyInfo(string propertyName);
        
        IList_string_ SupportedProperties();
        
        IList_string_ DefinedProperties();
        
        string GetUserValueString(string propertyName);
        
        void SetUserValueString(string propertyName, string userValue);
        
        /// <summary>
        /// Custom properties hold only strings, unlike the object-valued built-in properties.
        /// </summary>
        string GetCustomProperty(string propertyName);
        
        void SetCustomProperty(string propertyName, string value);
        
        void ClearCustomProperty(string propertyName);
        
        void ClearAllCustomProperties();
        
        IList_string_ DefinedCustomProperties();
        
        /// <summary>
        /// Keeps the custom properties named in the list and clears all the others. Passing an
        /// empty list therefore has the same effect as ClearAllCustomProperties.
        /// </summary>
        void ClearCustomPropertiesExcept(IList_string_ propertiesToKeep);
    }
    
    /// <summary>
    /// Read-only metadata for a single property. Its flags and Type values let callers handle
    /// GetProperty results without knowing the property in advance.
    /// </summary>
    [Guid("F5A9ACDD-FA1C-4847-8707-150714C3DE58")]
    public interface IIsmPropertyInfo {
        
        string Name {
            get;
        }
        
        bool IsWritable {
            get;
        }
        
        bool IsCustomProperty {
            get;
        }
        
        bool IsClearable {
            get;
        }
        
        bool IsGeometricProperty {
            get;
        }
        
        bool IsGeometricListProperty {
            get;
        }
        
        bool IsListProperty {
            get;
        }
        
        bool IsReferenceProperty {
            get;
        }
        
        bool IsReferenceListProperty {
            get;
        }
        
        /// <summary>
        /// When this is true, NullableValueType gives the type inside the wrapper.
        /// PropertyValueType gives the declared type, and ListItemValueType gives the element type
        /// of a list property.
        /// </summary>
        bool IsNullableValueType {
            get;
        }

        System.Type NullableValueType {
            get;
        }
        
        System.Type PropertyValueType {
            get;
        }
        
        System.Type ListItemValueType {
            get;
        }
        
        /// <summary>
        /// A string naming the units that GetUserValueString and SetUserValueString work in.
        /// </summary>
        string UserUnits {
            get;
        }
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo GetInterface();
    }
    
    /// <summary>
    /// A generic object that carries a ProxyType string and one or more pieces of 3D geometry.
    /// </summary>
    [Guid("EBB93552-4F4A-477D-8976-2DDB49DB0917")]
    public interface IIsmProxy : IIsmObject, IIsmPropertyHolder {
        
        string ProxyType {
            get;
            set;
        }
        
        /// <summary>
        /// Location is a list. SetLocation accepts a single geometry, for callers that have only
        /// one shape.
        /// </summary>
        IList_IIsmGeometric3D_ Location {
            get;
            set;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmProxy GetInterface();

        void SetLocation(IIsmGeometric3D geometry);
    }
    
    /// <summary>
    /// Holds radial and circular grid lines, each in two forms: as stored, and sorted in the
    /// InOrder lists. The angle and radius limits are read-only nullable values.
    /// </summary>
    [Guid("14AFBC14-8F51-4A5C-83DC-24801AA19CFC")]
    public interface IIsmRadialGrid : IIsmGrid, IIsmObject, IIsmPropertyHolder {
        
        IList_IIsmCircularGridLine_ CircularGridLines {
            get;
        }
        
        /// <summary>
        /// Presumably sorted by the lines' geometry rather than by insertion order, unlike
        /// CircularGridLines.
        /// </summary>
        IList_IIsmCircularGridLine_ CircularGridLinesInOrder {
            get;
        }
        
        INullableDouble MaximumAngle {
            get;
        }
        
        INullableDouble MaximumRadius {
            get;
        }
        
        INullableDouble MinimumAngle {
            get;
        }
        
        INullableDouble MinimumRadius {
            get;
        }
        
        IList_IIsmRadialGridLine_ RadialGridLines {
            get;
        }
        
        IList_IIsmRadialGridLine_ RadialGridLinesInOrder {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRadialGrid GetInterface();
        
        /// <summary>
        /// Takes separate angle and radius tolerances because radial lines are matched by angle and
        /// circular lines by radius.
        /// </summary>
        bool CopyGridLineShadowIds(double angleTolerance, double radiusTolerance);
        
        /// <summary>
        /// Creates a line from a caller-supplied id and returns it, so the caller can use it
        /// directly without looking it up in the lists.
        /// </summary>
        IIsmRadialGridLine AddRadialGridLine(string id);
        
        IIsmCircularGridLine AddCircularGridLine(string id);
    }
    
    /// <summary>
    /// A radial line that links back to its owning grid. Both its own and its effective minimum and
    /// maximum radii are exposed.
    /// </summary>
    [Guid("21B9EB24-46B4-4D66-983C-BF8D763CA10C")]
    public interface IIsmRadialGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        
        INullableDouble Angle {
            get;
        }
        
        IIsmRadialGrid Grid {
            get;
        }
        
        /// <summary>
        /// Effective values come alongside the line's own MinimumRadius and MaximumRadius, and the
        /// own values can be unset.
        /// </summary>
        INullableDouble EffectiveMaximumRadius {
            get;
        }
        
        INullableDouble EffectiveMinimumRadius {
            get;
        }
        
        IIsmLineSegment3D Line {
            get;
        }
        
        INullableDouble MaximumRadius {
            get;
        }
        
        INullableDouble MinimumRadius {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRadialGridLine GetInterface();
        
        bool CopyShadowId(double tolerance);
    }
    
    /// <summary>
    /// A bar or set of bars. It links to a material and a cage in both directions: the material
    /// lists its bars in UsedByBars, and the cage lists them in Bars.
    /// </summary>
    [Guid("DA5539F8-6D4C-4C7A-9110-FC91720FE1B7")]
    public interface IIsmRebar : IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        
        IList_double_ CustomBendRadii {
            get;
            set;
        }
        
        INullableDouble CustomStartHookRadius {
            get;
        }
        
        INullableDouble CustomEndHookRadius {
            get;
        }
        
        INullableDouble CustomStartHookExtension {
            get;
        }
        
        INullableDouble CustomEndHookExtension {
            get;
        }
        
        /// <summary>
        /// Settable, so a bar's material can be swapped. Whether the old material's UsedByBars
        /// updates is not stated by the signature.
        /// </summary>
        IIsmRebarMaterial Material {
            get;
            set;
        }
        
        INullableIsmRebarUse Use {
            get;
        }
        
        /// <summary>
        /// Settable. IIsmRebarCage.Bars reads the other side of this link.
        /// </summary>
        IIsmRebarCage Cage {
            get;
            set;
        }
        
        /// <summary>
        /// Get-only. AddMember and RemoveMember are the members shown for changing it, and each
        /// returns a bool.
        /// </summary>
        IList_IIsmSpanningMember_ Members {
            get;
        }
        
        INullableIsmRebarHook StartHook {
            get;
        }
        
        INullableIsmRebarHook EndHook {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRebar GetInterface();
        
        /// <summary>
        /// Returns false when the member could not be added.
        /// </summary>
        bool AddMember(IIsmSpanningMember member);
        
        bool RemoveMember(IIsmSpanningMember member);
    }
    
    /// <summary>
    /// A cage groups bars, reached through the read-only Bars list.
    /// </summary>
    [Guid("CF4CEB53-FB7D-40CB-8414-16104162BDAE")]
    public interface IIsmRebarCage : IIsmObject, IIsmPropertyHolder {
        
        IList_IIsmRebar_ Bars {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRebarCage GetInterface();

        /// <summary>
        /// The includeBars flag decides whether the cage's bars are assigned along with the cage.
        /// </summary>
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeBars);
    }
    
    /// <summary>
    /// Gives the bar direction along with hook directions at 0 and 90 degrees. HookDirection covers
    /// any other angle.
    /// </summary>
    [Guid("2C2C0C9C-D33E-48DD-A74A-6D9F61DC3651")]
    public interface IIsmRebarHookAxes {
        
        IIsmPoint3D BarDirection {
            get;
        }
        
        IIsmPoint3D HookDirection_0Degrees {
            get;
        }
        
        IIsmPoint3D HookDirection_90Degrees {
            get;
        }
        
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmRebarHookAxes GetInterface();

        /// <summary>
        /// Takes an angle and returns a direction vector as an IIsmPoint3D. The two fixed
        /// properties above give the 0 and 90 degree directions.
        /// </summary>
        IIsmPoint3D HookDirection(double angle);
    }
    
    /// <summary>
    /// The properties of a rebar material. Its three tolerances for CopyShadowId cover area,
    /// diameter and stress separately.
    /// </summary>
    [Guid("821A8343-81F8-42A5-948D-5FFC10F35349")]
    public interface IIsmRebarMaterial : IIsmObject, IIsmPropertyHolder {
        
        INullableDouble Area {
            get;
        }
        
        INullableDouble Diameter {
            get;
        }
        
        INullableDouble YieldStress {
            get;
        }
        
        INullableIsmRebarCoating Coating {
            get;
        }
        
        INullableIsmRebarSurface Surface {
            get;
        }
        
        IList_IIsmRebar_ UsedByBars {
            get;
        }
        
        INullableIsmRebarDetailingCode DetailingCode {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRebarMaterial GetInterface();
        
        /// <summary>
        /// Takes a separate tolerance for area, for diameter and for yield stress, because each is
        /// compared in its own units.
        /// </summary>
        bool CopyShadowId(double areaTolerance, double diameterTolerance, double stressTolerance);
    }
    
    /// <summary>
    /// Parallel bars arranged in a rectangle. Counts are kept separately for corners and for each
    /// side, along with the overall depth and width.
    /// </summary>
    [Guid("1C5FFAD0-67FF-4A4C-B4E1-9F6DDFCD9FE0")]
    public interface IIsmRectangleParallelRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        
        INullableDouble Depth {
            get;
        }
        
        INullableDouble Width {
            get;
        }
        
        /// <summary>
        /// All five counts are nullable and independent.
        /// </summary>
        INullableInt CornerBarCount {
            get;
        }
        
        INullableInt LeftBarCount {
            get;
        }
        
        INullableInt RightBarCount {
            get;
        }
        
        INullableInt TopBarCount {
            get;
        }
        
        INullableInt BottomBarCount {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRectangleParallelRebar GetInterface();
    }
    
    /// <summary>
    /// Shares Depth and Width with the parallel rectangle, but derives from IIsmPerpendicularRebar,
    /// which puts it in a different branch of the rebar hierarchy.
    /// </summary>
    [Guid("0768162F-63E6-4B60-A7BD-95FE5E6D20E5")]
    public interface IIsmRectangleTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        
        INullableDouble Depth {
            get;
        }
        
        INullableDouble Width {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmRectangleTieRebar GetInterface();
    }
    
    /// <summary>
    /// A section shape. It lists the curve members that use it and reports whether it includes a
    /// material.
    /// </summary>
    [Guid("9B41C04D-7E5A-4CD8-B849-EE7D5FB4413E")]
    public interface IIsmSection : IIsmObject, IIsmPropertyHolder {
        
        /// <summary>
        /// A reverse link: read-only, listing the curve members that reference this section.
        /// </summary>
        IList_IIsmCurveMember_ UsedByCurveMembers {
            get;
        }
        
        bool IncludesMaterial {
            get;
        }
        
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmSection GetInterface();
    }
}
