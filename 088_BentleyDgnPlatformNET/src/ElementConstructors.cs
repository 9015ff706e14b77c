// The constructors that build each element class around a native element handle (generated from the factories that call them).
namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class ArcElement { internal unsafe ArcElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class AssocRegionCellHeaderElement { internal unsafe AssocRegionCellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class BrepCellHeaderElement { internal unsafe BrepCellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class BSplineCurveElement { internal unsafe BSplineCurveElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class CellHeaderElement { internal unsafe CellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ChainHeaderElement { internal unsafe ChainHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ComplexHeaderElement { internal unsafe ComplexHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ComplexShapeElement { internal unsafe ComplexShapeElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ComplexStringElement { internal unsafe ComplexStringElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ConeElement { internal unsafe ConeElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class CurveElement { internal unsafe CurveElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class DgnStoreHdrElement { internal unsafe DgnStoreHdrElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class DimensionElement { internal unsafe DimensionElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class EllipseElement { internal unsafe EllipseElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class EllipticArcBaseElement { internal unsafe EllipticArcBaseElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ExtendedElementElement { internal unsafe ExtendedElementElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ExtendedNonGraphicsElement { internal unsafe ExtendedNonGraphicsElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class GroupedHoleElement { internal unsafe GroupedHoleElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class LineElement { internal unsafe LineElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class LineStringBaseElement { internal unsafe LineStringBaseElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class LineStringElement { internal unsafe LineStringElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class MultilineElement { internal unsafe MultilineElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class NoteCellHeaderElement { internal unsafe NoteCellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class OleCellHeaderElement { internal unsafe OleCellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ParametricCellDefinitionElement { internal unsafe ParametricCellDefinitionElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ParametricCellElement { internal unsafe ParametricCellElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class PointCloudElement { internal unsafe PointCloudElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class PointStringElement { internal unsafe PointStringElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class RasterFrameElement { internal unsafe RasterFrameElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class RasterHeaderElement { internal unsafe RasterHeaderElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class ShapeElement { internal unsafe ShapeElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class SharedCellDefinitionElement { internal unsafe SharedCellDefinitionElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class SharedCellElement { internal unsafe SharedCellElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class SolidElement { internal unsafe SolidElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class SurfaceElement { internal unsafe SurfaceElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class SurfaceOrSolidElement { internal unsafe SurfaceOrSolidElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class TagElement { internal unsafe TagElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class TagSetElement { internal unsafe TagSetElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class TextTableElement { internal unsafe TextTableElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    public partial class Type2Element { internal unsafe Type2Element (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { } }
    }
