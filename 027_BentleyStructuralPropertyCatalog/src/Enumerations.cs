/*
 * Declares the client library's shared delegate signatures, the enumerations for property types,
 * section and pipe-support categories, geometry and dimension-line styles, catalog manager state
 * and expression tokens, plus the SpcError value type. Most enums give explicit integer values, so
 * the numbers stay fixed if members are reordered.
 */
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Takes the SpcProperty whose value changed, so one handler can serve many properties.
    /// </summary>
    public delegate void PropertyValueChangedHandler(SpcProperty p);     
    /// <summary>
    /// Signature for a function that maps one double X to one double Y.
    /// </summary>
    public delegate double DonGetFunctionY(double X);


    /// <summary>
    /// SCUnknown is 0, so a field of this type that is never assigned reads as SCUnknown.
    /// </summary>
    public enum SpcPropertyType
    {
        SCUnknown = 0,
        SCDouble = 1,
        SCString = 2
    }



    public enum SpcSectionCategory
    {
        SolidSection = 0,
        OpenThinWalledSection = 1,
        ClosedThinWalledSection = 2,
        RolledSection = 3,
        Other = 4,
    }

    public enum SpcTemplateState
    {
        Local = 0,
        Dirty = 1,
        Uptodate = 2
    }


    public enum SpcErrorType
    {
        ServerError = 0,
        ServerWarning = 1,
        ClientError = 2,
        ClientWarning = 3
    }


    ///Calculation method
    public enum CalculationMethod
    {
        FiniteElement = 0,
        ThinWalled = 1,
        Custom = 2
    }

    public enum CMSPipeSupportCategory
    {
        SolidPipeSupport = 0,
        OpenThinWalledPipeSupport = 1,
        ClosedThinWalledPipeSupport = 2,
        General = 3,
    }
    /// <summary>
    /// Uses the same names and values as SpcTemplateState, so an integer cast between the two maps
    /// Local to Local, Dirty to Dirty and Uptodate to Uptodate.
    /// </summary>
    public enum CMSPipeSupportTemplateState
    {
        Local = 0,
        Dirty = 1,
        Uptodate = 2
    }

    //CMS System Types
    public enum CMSGeomEntityType
    {
        cmsPoint = 0,
        cmsLine = 1,
        cmsDimentionLine = 2,
        cmsPolyLine = 3,
        cmsCurve = 4,
        cmsPolygon = 5,
        cmsSinCurve = 6,
        cmsSegment = 7
    }

    public enum CMSLineEndStyle
    {
        Simple = 0,
    }

    public enum CMSLineTextDirection
    {
        Inline = 0,
        AlongLine = 1
    }

    public enum CMSLineTextPoint
    {
        Centre = 0,

    }

    public enum CMSConstructionGeomType
    {
        cmsConstructionPoint = 0,
        cmsContructionSinCurve = 1
    }

    //Catalog manager state
    public enum SpcCatalogManagerState
    {
        NotInitialized = 0,
        Connected = 1,
        Faulted = 2
    }

    //structural 3d enums
    public enum SpcDimLineEndStyle
    {
        Simple=0,
        Stroke =1,
        BackStroke=2,
        Bar = 3

    }

    public enum SpcDimLineTextDirection
    {
        Inline = 0,
        AlongLine=1,
        PerpendicularInside=2,
        PerpendicularOutside =3,
        PerpendicularCentre=4
    }

    public enum SpcDimLineTextPoint
    {
        Centre=0,
        Start=1,
        End=2

    }
    public enum SpcClosedRegionType
    {
        Polygonal = 0,
        Circular =1,
        Elliptical = 2,
        CircularShell = 3,
        EllipticalShell = 4

    }

    /// <summary>
    /// Has no explicit values, so members number from 0 in declaration order (Variable 0 through
    /// Error 7), and inserting or reordering members changes those numbers.
    /// </summary>
    public enum ExpType
    {
        Variable,
        Value,
        Operator,
        Function,
        Result,
        Bracket,
        Comma,
        Error
    }

    /// <summary>
    /// A default SpcError has ErrorType ServerError, because that member is 0, and null code and
    /// message strings.
    /// </summary>
    public struct SpcError
    {       
        public SpcErrorType ErrorType; 
        public string ErrorCode;
        public string ErrorMessage;
    }

    
    //Rigid outside enum
    public enum ERigid
    {
        eRigid0 = 0,        
    }

  
}

namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    /// <summary>
    /// Values are explicit, 0 to 2, matching the order in which the members are declared.
    /// </summary>
    internal enum SpcOperationType
    {
        Translate = 0,          //translate section asy in y and x direction
        Rotate = 1,             //rotate section asy
        Mirror = 2              //mirror section asy
    }
}
