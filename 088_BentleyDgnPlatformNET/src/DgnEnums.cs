using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Specifies the dimension style property categories.
    /// </summary>
    public enum DimStyleProp_Category
        {
        /// <summary>
        /// Category values are negative and grouped by hundreds; Root is -10000 and each group's
        /// base ends in 00 with its members numbered just past it.
        /// </summary>
        OrdinateTool=-10706,
        RadialTool=-10705,
        AngleLocTool=-10704,
        ArcSizeTool=-10703,
        AngleTool=-10702,
        LinearTool=-10701,
        Tools=-10700,
        NoteTerm=-10609,
        DotTerm=-10608,
        OriginTerm=-10607,
        StrokeTerm=-10606,
        ArrowTerm=-10605,
        PlusMinus=-10604,
        Suffix=-10602,
        Prefix=-10601,
        Symbols=-10600,
        Notes=-10500,
        FitOptions=-10304,
        Terminators=-10303,
        ExtLines=-10302,
        DimLines=-10301,
        Graphics=-10300,
        DINDimensioning=-10208,
        SecondaryAlt=-10207,
        Secondary=-10206,
        PrimaryAlt=-10205,
        Primary=-10204,
        Angle=-10201,
        Tolerance=-10103,
        BallAndChain=-10102,
        Placement=-10101,
        Root=-10000,
        /// <summary>
        /// None is the only category that is zero; every other category is negative.
        /// </summary>
        None=0,
        General=-10100,
        Diameter=-10603,
        Style=-10402,
        Format=-10401,
        Text = -10400,
        Fractions=-10203,
        Metric=-10202,
        Value=-10200,
        }

    /// <summary>
    /// The values are not declared in order; code that relies on them should use the numbers rather
    /// than the declaration order.
    /// </summary>
    public enum DimStyleProp_Type
        {
        TemplateFlag = 13,
        OneUnit = 12,
        Font = 8,
        Distance = 5,
        BoolInt = 2,
        Accuracy = 1,
        WChar = 11,
        Integer = 7,
        Color = 4,
        None = 0,
        Units = 14,
        Level = 9,
        Double = 6,
        Char = 3,
        Weight = 15,
        LineStyle = 10,
        }

    /// <summary>
    /// The values run 0 to 4 but are declared out of order.
    /// </summary>
    public enum DisplayPathType
        {
        Selection = 1,
        Display = 0,
        Intersection = 4,
        Snap = 3,
        Hit = 2,
        };

    public enum DisplayStyleBuiltInUsage
        {
        View = 0,
        /// <summary>
        /// With no initializer this follows View and is 1.
        /// </summary>
        ClipVolume,
        };

    public enum DisplayStyleListOption
        {
        /// <summary>
        /// IncludeAll sets the low 16 bits, so it takes in IncludeHiddenForPickers and any other
        /// flag in that range.
        /// </summary>
        IncludeAll =  0xFFFF,
        Default = 0,
        IncludeHiddenForPickers = 0x0001,
        };

    public enum DisplayStyleSource
        {
        File,
        /// <summary>
        /// Implicit values make File 0 and HardCodedDefault 1.
        /// </summary>
        HardCodedDefault,
        };

    /// <summary>
    /// Dithering mode.
    /// </summary>
    public enum DitherMode
        {
        /// <summary>
        /// Pattern dithering creates dither patterns.
        /// </summary>
        Pattern,

        /// <summary>
        /// Error dithering sprinkles pixels resulting in a noisy looking image.
        /// </summary>
        ErrorDiffusion
        }

    /// <summary>
    /// ClearQVData is 0x05, which overlaps the Delete bit (0x01); a bitwise test for Delete also
    /// matches it, so compare whole values.
    /// </summary>
    public enum ElementChangeReason
        {
        None = 0x00,
        Modify = 0x02,
        Delete = 0x01,
        ClearQVData = 0x05
        }

    public enum ElementChangeType
        {
        Missing=0,
        Added=1,
        Deleted=2,
        /// <summary>
        /// Values 1, 2 and 4 are distinct bits and 3 is skipped.
        /// </summary>
        Replaced=4,
        }

    public enum ElementHiliteState
        {
        None,
        Normal,               //  Draw the element normally
        Bold,                 //  Draw the element bolder and more solid
        Dashed,
        /// <summary>
        /// The explicit 4 follows Dashed (3); ComponentsOnly becomes 5 and Background 6.
        /// </summary>
        ComponentsNormal =    4,
        ComponentsOnly,
        Background      =     6
        } ;

    /// <summary>
    /// Specifies the kind of element reference.
    /// </summary>
    public enum ElementRefType
        {
        /// <summary>
        /// Element source not set
        /// </summary>
        None = 0,

        /// <summary>
        /// Element is persistent.
        /// </summary>
        Persistent = 1,

        /// <summary>
        /// Element is transient.
        /// </summary>
        TransientElement = 2,

        /// <summary>
        /// Element is a view temporary.
        /// </summary>
        ViewTemporary = 3,
        }

    /// <summary>
    /// Specifies how facet parameters are computed.
    /// </summary>
    public enum FacetParamMode
        {
        ZeroOneBothAxes = 0,
        ZeroOneLargerAxis = 1,
        Distance = 2,
        }

    /// <summary>
    /// Specifies the level-of-detail filtering.
    /// </summary>
    public enum FilterLODType
        {
        Off = 0,
        ShowRange = 1,
        ShowNothing = 2,
        }

    /// <summary>
    /// Limits on loading of reference attachments.
    /// </summary>
    public enum LimitRefLoading
        {
        None = 0,
        DoNotFillCaches = 1,
        IgnoreAttachments = 2,
        }

    /// <summary>
    /// Line cap styles.
    /// </summary>
    public enum LineCap
        {
        None = 0,
        Flat = 1,
        Square = 2,
        Round = 3,
        Triangle = 4,
        }

    /// <summary>
    /// Line join styles.
    /// </summary>
    public enum LineJoin
        {
        None = 0,
        Bevel = 1,
        Miter = 2,
        Round = 3,
        }
    }
