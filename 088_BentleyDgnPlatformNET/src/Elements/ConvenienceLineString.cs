using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;




namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Methods for PointStringElement (MS_ELMDSCR_POINT_STRING)
    ///</summary>
    public partial class PointStringElement : DisplayableElement
        {
        /// <summary>
        /// This factory builds the managed wrapper for a native point string handle.
        /// </summary>
        internal unsafe static Element GetPointStringElement (DgnPlatform.ElementHandle* eh)
            { return new PointStringElement (eh); }
        //==================================================================================
        /// <summary>
        /// Gets a mutable copy of the element as a <see cref="CurvePathEdit"/>.
        /// </summary>
        ///<seealso cref="CurvePathEdit"/>
        public CurvePathEdit AsCurvePathEdit () { return CurvePathEdit.GetAsCurvePathEdit (this); }
        }

    /// <summary>
    /// Methods for LineElement (MS_ELMDSCR_LINE)
    ///</summary>
    public partial class LineElement : DisplayableElement
        {
        /// <summary>
        /// This factory builds the managed wrapper for a native line handle.
        /// </summary>
        internal unsafe static Element GetLineElement (DgnPlatform.ElementHandle* eh) { return new LineElement (eh); }
        //==================================================================================
        /// <summary>
        /// Gets a mutable copy of the element as a <see cref="CurvePathEdit"/>.
        /// </summary>
        ///<seealso cref="CurvePathEdit"/>
        public CurvePathEdit AsCurvePathEdit () { return CurvePathEdit.GetAsCurvePathEdit (this); }
        }

    /// <summary>
    /// Methods for LineStringBaseElement (MS_ELMDSCR_LINE_STRING)
    ///</summary>
    public partial class LineStringBaseElement : DisplayableElement
        {
        /// <summary>
        /// This factory builds the wrapper for a line string base handle. LineStringElement and
        /// ShapeElement derive from this class and inherit AsCurvePathEdit.
        /// </summary>
        internal unsafe static Element GetLineStringBaseElement (DgnPlatform.ElementHandle* eh)
            { return new LineStringBaseElement (eh); }

        //==================================================================================
        /// <summary>
        /// Gets a mutable copy of the element as a <see cref="CurvePathEdit"/>.
        /// </summary>
        ///<seealso cref="CurvePathEdit"/>
        public CurvePathEdit AsCurvePathEdit () { return CurvePathEdit.GetAsCurvePathEdit (this); }
        }

    /// <summary>
    /// Methods for LineStringElement (MS_ELMDSCR_LINE_STRING)
    ///</summary>
    public partial class LineStringElement : LineStringBaseElement
        {
        /// <summary>
        /// This factory builds the wrapper for a native line string handle.
        /// </summary>
        internal unsafe static Element GetLineStringElement (DgnPlatform.ElementHandle* eh)
            { return new LineStringElement (eh); }
        }

    /// <summary>
    /// Methods for ShapeElement (MS_ELMDSCR_SHAPE)
    /// </summary>
    public partial class ShapeElement : LineStringBaseElement
        {
        /// <summary>
        /// This factory builds the wrapper for a native shape handle. Shapes also gain area fill
        /// editing on top of the curve path editing they inherit.
        /// </summary>
        internal unsafe static Element GetShapeElement (DgnPlatform.ElementHandle* eh) { return new ShapeElement (eh); }

        //==================================================================================
        /// <summary>
        /// Gets a mutable copy of the element as a <see cref="AreaFillPropertiesEdit"/>.
        /// </summary>
        ///<seealso cref="AreaFillPropertiesEdit"/>
        public AreaFillPropertiesEdit AsAreaFillPropertiesEdit () { return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit (this); }
        }
    }
