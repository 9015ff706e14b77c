using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    #region enumerations
    //! @see DimStyleProp_General_Alignment
    //! @ingroup DimensionalStylePropertyTypedef
    //! General
    public enum DimStyleProp_General_Alignment
        {
        //! Dimension's plane: XY View plane
        View       = 0,
        //! Dimension's plane: MDL Design plane
        Drawing    = 1,
        //! Dimension's plane: World plane projection
        True       = 2,
        //! Dimension's plane: User-defined plane
        Arbitrary  = 3,
        //! Count of DimAlignment
        Count       = 4,
        };

    //! @see DimStyleProp_General_RadialMode
    //! @ingroup DimensionalStylePropertyTypedef
    //! General
    public enum DimStyleProp_General_RadialMode
        {
        //! Display center mark
        CenterMark           = 0,
        //! Display distance to center
        Radius               = 1,
        //! Display distance to center extended with leader lines
        RadiusExtended       = 2,
        //! Double the neasured distance
        Diameter             = 3,
        //! Double the neasured distance extended with leader lines
        DiameterExtended     = 4,
        //! Count of DimensionStyleRadialMode
        Count                = 5,
        };

    //! @see DimStyleProp_BallAndChain_Alignment
    //! @ingroup DimensionalStylePropertyTypedef
    //! BallAndChain
    public enum DimStyleProp_BallAndChain_Alignment
        {
        /// <summary>
        /// Count (3) is one past the last alignment, so valid values are 0 to 2.
        /// </summary>
        Auto        = 0,
        Left        = 1,
        Right       = 2,
        //! Count of DimBallAndChainAlignment
        Count       = 3,
        };

    //! @see DimStyleProp_BallAndChain_ChainType
    //! @ingroup DimensionalStylePropertyTypedef
    //! BallAndChain
    public enum DimStyleProp_BallAndChain_ChainType
        {
        /// <summary>
        /// Count (4) bounds the chain types, so valid values are 0 to 3.
        /// </summary>
        None        = 0,
        Line        = 1,
        Arc         = 2,
        BSpline     = 3,
        //! Count of DimBallAndChainChainType
        Count       = 4,
        };

    //! @see DimStyleProp_BallAndChain_Mode
    //! @ingroup DimensionalStylePropertyTypedef
    //! BallAndChain
    public enum DimStyleProp_BallAndChain_Mode
        {
        /// <summary>
        /// OdeCOUNT (3) is the count, not a mode, so valid modes are 0 to 2.
        /// </summary>
        OdeNone     = 0,
        OdeOn       = 1,
        OdeAuto     = 2,
        OdeCOUNT    = 3,
        };

    //! @see DimStyleProp_Terminator_Arrowhead
    //! @ingroup DimensionalStylePropertyTypedef
    //! Terminator
    public enum DimStyleProp_Terminator_Arrowhead
        {
        //! Arrow head is drawn as open triangle
        Open       = 0,
        //! Arrow head is drawn as closed triangle, triangle interior is background color.
        Closed     = 1,
        //! Arrow head is drawn as closed triangle, triangle interior is dimension line color.
        Filled     = 2,
        //! Count of DimTerminatorArrowhead
        Count       = 3
        };

    //! @see DimStyleProp_Terminator_Mode
    //! Terminator
    //! @ingroup DimensionalStylePropertyTypedef
    public enum DimStyleProp_Terminator_Mode
        {
        //! Auto reverse when dimension line length is too small
        Auto     = 0,
        //! Fixed position relative to dimension line start point
        Reversed = 1,
        //! Always draw between the dimension line end points
        Inside   = 2,
        //! Always draw outside the dimension line end points
        Outside  = 3,
        //! Count of DimTerminatorMode
        Count    = 4
        };

    //! @see DimStyleProp_Symbol_Standard
    //! @ingroup DimensionalStylePropertyTypedef
    //! Symbol
    public enum DimStyleProp_Symbol_Standard
        {
        //! Do not show diameter, radius, area or spherical symbol
        None               = 0,
        //! Show diameter symbol
        Diameter           = 1,
        //! Show radius symbol
        Radius             = 2,
        //! Show area symbol
        Area               = 3,
        //! Show spherical radius symbol
        SphericalRadius    = 4,
        //! Show spherical diameter symbol
        SphericalDiameter  = 5,
        //! Count of DimSymbolStandard
        Count              = 6
        };

    //! @see DimStyleProp_Symbol_PreSufType
    //! @ingroup DimensionalStylePropertyTypedef
    //! Symbol
    public enum DimStyleProp_Symbol_PreSufType
        {
        //! Do not show prefix or suffix
        None        = 0,
        //! Show a prefix or suffix character
        Character   = 1,
        //! Show a prefix or suffix cell
        Cell        = 2,
        //! Count of DimPrefixSuffixType
        Count       = 3
        };

    //! @see DimStyleProp_Symbol_TermType
    //! @ingroup DimensionalStylePropertyTypedef
    //! Symbol
    public enum DimStyleProp_Symbol_TermType
        {
        //! Use default terminator character
        Default     = 0,
        //! Use specified terminator character
        Character   = 1,
        //! Use specified terminator cell
        Cell        = 2,
        //! Count of DimTerminatorType
        Count       = 3
        };

    //! @see DimStyleProp_Symbol_CustomType
    //! @ingroup DimensionalStylePropertyTypedef
    //! Symbol
    public enum DimStyleProp_Symbol_CustomType
        {
        //! Use default custom combination symbols
        Default     = 0,
        //! Use specified custom prefix/suffix character combination symbols
        Character   = 1,
        //! Count of DimCustomType
        Count       = 2
        };

    //! @see DimStyleProp_Placement_TextPosition
    //! @ingroup DimensionalStylePropertyTypedef
    //! Placement
    public enum DimStyleProp_Placement_TextPosition
        {
        //! Locate text manually
        Manual      = 0,
        //! Automatically locate text except when manipulating
        SemiAuto    = 1,
        //! Automatically locate text
        Auto        = 2,
        //! Count of DimTextPosition
        Count       = 3
        };

    //! @see DimStyleProp_Terminator_Type
    //! @ingroup DimensionalStylePropertyTypedef
    //! Terminator
    public enum DimStyleProp_Terminator_Type
        {
        //! No first/left terminator
        None    = 0,
        //! Arrowhead terminator (tool type 19)
        Arrow   = 1,
        //! Single stroke from leader line (location tool)
        Stroke  = 2,
        //! Dot terminator (tool type 18) - size locate
        Origin  = 3,
        //! Dot terminator (tool type 18) - definition point at origin
        Dot     = 4,
        //! Note cell terminator - definition point at note origin
        Note    = 5,
        //! Count of DimTermType
        Count   = 6,
        };

    //! @see DimStyleProp_Value_Format
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_Format
        {
        //! Display value in master units (no label)
        MU              = 0,
        //! Display value in master units (with label)
        MU_Label        = 1,
        //! Display value in master units, divided by sub units (no label)
        SU              = 2,
        //! Display value in master units, divided by sub units (with label)
        SU_Label        = 3,
        //! Display value over master units, divided by sub units (no label)
        MU_dash_SU      = 4,
        //! Display value over master units (with label), divided by sub units (with label)
        MU_Label_SU_Label=5,
        //! Display value in master units (with label), divided by sub units (with label)
        MU_Label_dash_SU_Label=6,
        //! Count of DimValueFormat
        Count            =7,
        };

    //! @see DimStyleProp_Value_Comparison
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_Comparison
        {
        //! Alt value when value is less than the given threshold
        Less        = 0,
        //! Alt value when value is greater than the given threshold
        Greater     = 1,
        //! Alt value when value is less than or equal to the given threshold
        LessOrEqual = 2,
        //! Alt value when value is greater than or equal to the given threshold
        GreaterOrEqual=3,
        //! Count of DimValueComparison
        Count           =4,
        };

    //! @see DimStyleProp_Value_LabelLineFormat
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_LabelLineFormat
        {
        /// <summary>
        /// Count (8) bounds the label line formats, so valid values are 0 to 7. The values index
        /// the layouts rather than combining as flags; for example, LengthAngleAbove (6) is not
        /// LengthAbove | AngleAbove (2 | 3 = 3).
        /// </summary>
        Standard              = 0,
        AngleOverLength       = 1,
        LengthAbove           = 2,
        AngleAbove            = 3,
        LengthBelow           = 4,
        AngleBelow            = 5,
        LengthAngleAbove      = 6,
        LengthAngleBelow      = 7,
        //! Count of DimValueLabelLineFormat
        Count                 = 8,
        };

    //! @see DimStyleProp_Value_ThousandsOpts
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_ThousandsOpts
        {
        //! Group thousands with no separator.
        SeparatorNone    = 0,
        //! Group thousands with a space separator.
        SeparatorSpace   = 1,
        //! Group thousands with a comma separator.
        SeparatorComma   = 2,
        //! Count of DimValueThousandsOpts
        Count = 3,
        };

    //! @see DimStyleProp_MLNote_FrameType
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_FrameType
        {
        //! None selected
        None               = 0,
        //! Line drawn below text
        Line               = 1,
        //! Rectangular frame
        Box                = 2,
        //! Rectangular frame rotated with text
        RotatedBox         = 3,
        //! Circular frame
        Circle             = 4,
        //! Stadium shape frame
        Capsule            = 5,
        //! Hexagon shape frame
        Hexagon            = 6,
        //! Hexagon shape frame rotated with text
        RotatedHexagon     = 7,
        //! Triangle shape frame
        Triangle           = 8,
        //! Pentagon shape frame
        Pentagon           = 9,
        //! Octagon shape frame
        Octagon            = 10,
        //! Count of DimFrameType
        Count              = 11,
        };

    //! @see DimStyleProp_MLNote_Justification
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_Justification
        {
        //! Anchor point at left
        Left        = 0,
        //! Anchor point at right
        Right       = 1,
        //! Justification controlled by attachment settings
        Dynamic     = 2,
        //! Anchor point at center
        Center      = 3,
        //! Count of DimMLNoteJustification
        Count       = 4,
        };

    //! @see DimStyleProp_MLNote_TextRotation
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_TextRotation
        {
        //! Text will always be drawn horizontal.
        Horizontal          = 0,
        //! Text will always be drawn vertical.
        Vertical            = 1,
        //! Text orientation aligned to the dimension line.
        Inline              = 2,
        //! Count of DimMLNoteTextRotation
        Count               = 3,
        };

    //! @see DimStyleProp_MLNote_HorAttachment
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_HorAttachment
        {
        //! Choose left or right attachment based on proximity to the dimension line start.
        Auto        = 0,
        //! Always attach to the left end of the dimension line.
        Left        = 1,
        //! Always attach to the right end of the dimension line.
        Right       = 2,
        //! Count of DimMLNoteHorAttachment
        Count       = 3,
        };

    //! @see DimStyleProp_MLNote_VerAttachment
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_VerAttachment
        {
        //! Attach to top line.
        Top           = 0,
        //! Attach to corner formed by top line and vertical line.
        TopLine       = 1,
        //! Attach to the middle of text.
        Middle        = 2,
        //! Attach to corner formed by half height underline and vertical line.
        BottomLine    = 3,
        //! Attach to the bottom of text.
        Bottom        = 4,
        //! Choose any of the above 5 attachments based on the leader angle.
        DynamicLine   = 5,
        //! Choose Top or Bottom attachment based on the leader angle.
        DynamicCorner = 6,
        //! Attach at underline position. Underline placement can be set if underlined.
        Underline     = 7,
        //! Count of DimMLNoteVertAttachment
        Count         = 8,

        };

    //! @see DimStyleProp_MLNote_VerticalJustification
    //! @ingroup DimensionalStylePropertyTypedef
    //! MLNote
    public enum DimStyleProp_MLNote_VerticalJustification
        {
        //! Anchor point at top
        Top         = 0,
        //! Anchor point at center
        Center      = 1,
        //! Anchor point at bottom
        Bottom      = 2,
        //! Choose Top or Bottom anchor location based on the leader angle.
        Dynamic     = 3,
        //! Count of DimMLNotVerticalJustification
        Count       = 4,
        };

    //! @see DimStyleProp_Text_Justification
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_Justification
        {
        //! Center of text on dimension line (horizontal only)
        Offset      = 0,
        //! Left of text on dimension line (horizontal only)
        Left        = 1,
        //! Center left of text on dimension line (horizontal only)
        CenterLeft  = 2,
        //! Right of text on dimension line (horizontal only)
        Right      = 3,
        //! Center right of text on dimension line (horizontal only)
        CenterRight = 4,
        //! Count of DimTextJustification
        Count       = 5,
        };

    //! @see DimStyleProp_Text_FrameType
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_FrameType
        {
        //! No frame around text
        None     = 0,
        //! Rectangular frame drawn around text
        Box      = 1,
        //! Stadium shaped frame drawn around text
        Capsule  = 2,
        //! Count of DimFrameType
        Count    = 3,
        };

    //! @see DimStyleProp_Text_Location
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_Location
        {
        //! Text on dimension line and break for text
        Inline   = 0,
        //! Text above dimension line, center to left or right vertex depending on fit option.
        Above    = 1,
        //! Text outside at center of line instead of at vertex
        Outside  = 2,
        //! Text always outside and above left end of dimension line
        TopLeft  = 3,
        //! Count of DimTextLocation
        Count    = 4,
        };

    //! @see DimStyleProp_Text_Vertical
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_Vertical
        {
        //! Always use horizontal text
        Never  = 0,
        //! Always use vertical text
        Always = 1,
        //! Use horizontal if text fits, otherwise use vertical
        NoFit  = 2,
        //! Count of DimVerticalText
        Count  = 3,
        };

    //! @see DimStyleProp_Text_StackedFractionAlignment
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_StackedFractionAlignment
        {
        //! Align numerator stacked fractions to top.
        Top    = 0,
        //! Align numerator stacked fractions to center.
        Center = 1,
        //! Align numerator stacked fractions to baseline.
        Bottom = 2,
        //! Count of DimStackedFractionAlignment
        Count  = 3,
        };

    //! @see DimStyleProp_Text_StackedFractionType
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_StackedFractionType
        {
        //! Use style from font for fraction character.
        FromFont   = 0,
        //! Use the current text style to draw a horizontal fraction bar.
        Horizontal = 1,
        //! Use the current text style to draw a diagonal fraction bar.
        Diagonal   = 2,
        //! Count of DimStackedFractionType
        Count      = 3,
        };

    //! @see DimStyleProp_Text_SuperscriptMode
    //! @ingroup DimensionalStylePropertyTypedef
    //! Text
    public enum DimStyleProp_Text_SuperscriptMode
        {
        //! Use superscript characters for the superscript portion of the value
        FromFont   = 0,
        //! Use the current text style on the superscript portion of the value
        Generated  = 1,
        //! Count of DimValueMarkerMode
        Count      = 2,
        };

    //! @see DimStyleProp_FitOptions
    //! @ingroup DimensionalStylePropertyTypedef
    //! General
    public enum DimStyleProp_FitOptions
        {
        //! If terminators and text don't fit, move terminators first to fit, then text
        MoveTermsFirst      = 0,
        //! If terminators and text don't fit, reverse terminators first to fit, then move text
        ReverseTerms        = 1,
        //! If terminators and text don't fit, keep terminators inside and move text.
        KeepTermsInside     = 2,
        //! If terminators and text don't fit, keep terminators inside and move text to outside of terminators.
        KeepTermsOutside    = 3,
        //! If terminators and text don't fit, keep text inside and move terminators
        KeepTextInside      = 4,
        //! If terminators and text don't fit, move text and terminators (both may be moved)
        MoveTextFirst       = 5,
        //! If terminators and text don't fit, move text and terminators (but they are never moved independently)
        MoveBoth            = 6,
        //! If terminators and text don't fit, move text or terminators, whichever fits well
        MoveEither          = 7,
        //! Count of DimFitOptions
        Count               = 8,
        };



    //! @see DimStyleProp_Value_Accuracy
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_Accuracy
        {
        //! whole
        Whole              = 0,
        //! 1 decimal
        Use1Decimal        = 0x81,
        //! 2 decimals
        Use2Decimals       = 0x82,
        //! 3 decimals
        Use3Decimals       = 0x84,
        //! 4 decimals
        Use4Decimals       = 0x88,
        //! 5 decimals
        Use5Decimals       = 0x90,
        //! 6 decimals
        Use6Decimals       = 0xa0,
        //! 7 decimals
        Use7Decimals       = 0xc0,
        //! 8 decimals
        Use8Decimals       = 0x80,
        //! half
        Half               = 0x01,
        //! quarter
        Quarter            = 0x02,
        //! 8th
        Eighth             = 0x04,
        //! 16th
        Sixteenth          = 0x08,
        //! 32nd
        ThirtySecond       = 0x10,
        //! 64th
        SixtyFourth        = 0x20,
        //! 1 digit
        Scientific1Decimal = 0x40,
        //! 2 digits
        Scientific2Decimals= 0x41,
        //! 3 digits
        Scientific3Decimals= 0x42,
        //! 4 digits
        Scientific4Decimals= 0x43,
        //! 5 digits
        Scientific5Decimals= 0x44,
        //! 6 digits
        Scientific6Decimals= 0x45,
        //! 7 digits
        Scientific7Decimals= 0x46,
        //! 8 digits
        Scientific8Decimals= 0x47,
        }

    //! @see DimStyleProp_Value_AngleFormat
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_AngleFormat
        {
        //! 68°21'11.87025" displayed as "68.21"
        Degrees     = 0,
        //! 68°21'11.87025" displayed as "68° 21' 11.87""
        DegMinSec   = 1,
        //! 68°21'11.87025" displayed as "75.91 grad"
        Centesimal  = 2,
        //! 68°21'11.87025" displayed as "1.92 radian"
        Radians     = 3,
        //! 68°21'11.87025" displayed as "68° 21.11'"
        DegMin      = 4,
        //! Count of  DimValueAngleFormat
        Count        = 5
        };

    //! @see DimStyleProp_Value_AnglePrecision
    //! @ingroup DimensionalStylePropertyTypedef
    //! Value
    public enum DimStyleProp_Value_AnglePrecision
        {
        //! Round to whole degrees
        Whole    = 0,
        //! Round to 1 decimal places of a degree
        Use1Place = 1,
        //! Round to 2 decimal places of a degree
        Use2Places= 2,
        //! Round to 3 decimal places of a degree
        Use3Places= 3,
        //! Round to 4 decimal places of a degree
        Use4Places= 4,
        //! Round to 5 decimal places of a degree
        Use5Places= 5,
        //! Round to 6 decimal places of a degree
        Use6Places= 6,
        //! Count of DimValueAnglePrecision
        Count    = 7
        };

    //! DimensionElement properties for creating new dimension elements or comparing against output of GetProperties.
    //! @ingroup DimensionElementProperties
    public enum DimStyleProp
        {
        //! Invalid property id
        Invalid                                 = 0,
        /// <summary>
        /// Property ids are grouped in blocks of one hundred per category: 1xx ball and chain, 2xx
        /// extension line, 3xx general, 4xx multi-line note, 5xx placement, 6xx symbol, 7xx
        /// terminator, 8xx text, 9xx tolerance and 10xx value. The suffix after the last underscore
        /// names the kind of value the property carries (INTEGER, BOOLINT, DOUBLE, DISTANCE, COLOR,
        /// MSWCHAR and so on). A getter or setter must be matched to that kind.
        /// </summary>
        BallAndChain_Alignment_INTEGER          = 101,
        BallAndChain_ChainTerminator_INTEGER    = 102,
        BallAndChain_ChainType_INTEGER          = 103,
        BallAndChain_IsActive_BOOLINT           = 104,
        BallAndChain_ShowTextLeader_BOOLINT     = 105,
        BallAndChain_NoDockOnDimLine_BOOLINT    = 106,
        BallAndChain_ElbowLength_DOUBLE         = 107,
        /// <summary>
        /// This MLNote property sits inside the ball-and-chain block at 108, not in the 4xx MLNote
        /// block. Its id is fixed by value, so it must not be moved to match its name.
        /// </summary>
        MLNote_ElbowLength_DOUBLE              = 108,
        BallAndChain_UseElbowLength_BOOLINT        = 109,

        /// <summary>
        /// The mode property takes its values from DimStyleProp_BallAndChain_Mode, whose valid
        /// range is 0 to 2.
        /// </summary>
        BallAndChain_Mode_INTEGER                = 110,

        /// <summary>
        /// The numbers are the property ids themselves, so a renumbered member would address a
        /// different property.
        /// </summary>
        ExtensionLine_Color_COLOR               = 201,
        ExtensionLine_Extend_DOUBLE             = 202,
        ExtensionLine_Join_BOOLINT              = 203,
        ExtensionLine_Left_TEMPLATEFLAG         = 204,
        ExtensionLine_LineStyle_LINESTYLE       = 205,
        ExtensionLine_Offset_DOUBLE             = 206,
        ExtensionLine_OverrideColor_BOOLINT     = 207,
        ExtensionLine_OverrideLineStyle_BOOLINT = 208,
        ExtensionLine_OverrideWeight_BOOLINT    = 209,
        ExtensionLine_Right_TEMPLATEFLAG        = 210,
        ExtensionLine_ShowAny_BOOLINT           = 211,
        ExtensionLine_Weight_WEIGHT             = 212,
        /// <summary>
        /// A member added to this block must take an unused id such as 214; reusing one would alias
        /// two properties.
        /// </summary>
        ExtensionLine_AngleChordAlign_TEMPLATEFLAG = 213,




        /// <summary>
        /// Holds a DimStyleProp_General_Alignment value, 0 to 3.
        /// </summary>
        General_Alignment_INTEGER               = 301,
        General_CenterMarkSize_DISTANCE         = 302,
        General_Color_COLOR                     = 303,
        General_DimensionScale_DOUBLE           = 304,
        General_DimStyleDescription_MSWCHAR     = 305,
        General_DimStyleName_MSWCHAR            = 306,
        General_Font_FONT                       = 307,
        General_IgnoreLevelSymbology_BOOLINT    = 308,
        General_LineStyle_LINESTYLE             = 309,
        General_OverrideColor_BOOLINT           = 310,
        General_OverrideLineStyle_BOOLINT       = 311,
        General_OverrideWeight_BOOLINT          = 312,
        /// <summary>
        /// Holds a DimStyleProp_General_RadialMode value, 0 to 4.
        /// </summary>
        General_RadialMode_INTEGER              = 313,
        General_RelativeDimLine_BOOLINT         = 314,
        General_ShowCenterMark_TEMPLATEFLAG     = 315,
        General_Stacked_TEMPLATEFLAG            = 316,
        General_StackOffset_DISTANCE            = 317,
        General_Weight_WEIGHT                   = 318,
        /// <summary>
        /// Holds a DimStyleProp_FitOptions value, 0 to 7.
        /// </summary>
        General_FitOption_INTEGER               = 319,
        General_SuppressUnfitTerminators_BOOLINT = 320,
        General_PushTextRight_BOOLINT           = 321,
        General_TightFitTextAbove_BOOLINT       = 322,
        General_UseMinLeader_BOOLINT            = 323,
        General_FitInclinedTextBox_BOOLINT      = 324,
        General_FrozenInSharedCell_BOOLINT      = 325,
        General_ExtendDimLineUnderText_BOOLINT  = 326,

        /// <summary>
        /// Holds a DimStyleProp_MLNote_FrameType value, 0 to 10.
        /// </summary>
        MLNote_FrameType_INTEGER                = 401,
        MLNote_Justification_INTEGER            = 402,
        MLNote_ShowLeader_BOOLINT               = 403,
        MLNote_VerticalJustification_INTEGER    = 404,
        MLNote_LeaderType_BOOLINT               = 405,
        MLNote_TextRotation_INTEGER             = 406,
        /// <summary>
        /// Holds a DimStyleProp_MLNote_HorAttachment value, 0 to 2. The left and right vertical
        /// attachments that follow each take a DimStyleProp_MLNote_VerAttachment value, 0 to 7.
        /// </summary>
        MLNote_HorAttachment_INTEGER            = 407,
        MLNote_VerLeftAttachment_INTEGER        = 408,
        MLNote_VerRightAttachment_INTEGER       = 409,
        MLNote_LeftMargin_DOUBLE                = 410,
        MLNote_LowerMargin_DOUBLE               = 411,
        MLNote_ScaleFrame_BOOLINT               = 412,
        MLNote_FrameScale_DOUBLE                = 413,

        Placement_CompatibleV3_BOOLINT          = 501,
        Placement_LevelLevel                    = 502,
        Placement_OverrideLevel_BOOLINT         = 503,
        /// <summary>
        /// Holds a DimStyleProp_Placement_TextPosition value, 0 to 2.
        /// </summary>
        Placement_TextPosition_INTEGER          = 504,
        Placement_UseReferenceScale_BOOLINT     = 505,
        Placement_UseStyleAnnotationScale_BOOLINT       = 506,
        Placement_AnnotationScale_DOUBLE        = 507,

        Symbol_DiameterChar_CHAR                    = 601,
        Symbol_DiameterFont_FONT                    = 602,
        Symbol_DiameterType_INTEGER                 = 603,
        Symbol_LowerPrefixChar_CHAR                 = 604,
        Symbol_LowerSuffixChar_CHAR                 = 605,
        Symbol_MainPrefixChar_CHAR                  = 606,
        Symbol_MainSuffixChar_CHAR                  = 607,
        Symbol_PlusMinusChar_CHAR                   = 608,
        Symbol_PlusMinusType_INTEGER                = 609,
        Symbol_Prefix_TEMPLATEFLAG                  = 610,
        Symbol_PrefixCellName_MSWCHAR               = 611,
        Symbol_PrefixChar_CHAR                      = 612,
        Symbol_PrefixFont_FONT                      = 613,
        Symbol_PrefixType_INTEGER                   = 614,
        Symbol_Suffix_TEMPLATEFLAG                  = 615,
        Symbol_SuffixCellName_MSWCHAR               = 616,
        Symbol_SuffixChar_CHAR                      = 617,
        Symbol_SuffixFont_FONT                      = 618,
        Symbol_SuffixType_INTEGER                   = 619,
        Symbol_TolPrefixChar_CHAR                   = 620,
        Symbol_TolSuffixChar_CHAR                   = 621,
        Symbol_UpperPrefixChar_CHAR                 = 622,
        Symbol_UpperSuffixChar_CHAR                 = 623,

        Terminator_ArrowCellName_MSWCHAR            = 701,
        Terminator_ArrowChar_CHAR                   = 702,
        Terminator_ArrowFont_FONT                   = 703,
        /// <summary>
        /// Each terminator *Type property takes a DimStyleProp_Symbol_TermType value, 0 to 2. That
        /// value selects whether the matching Char, Font or CellName property is used.
        /// </summary>
        Terminator_ArrowType_INTEGER                = 704,
        Terminator_Color_COLOR                      = 705,
        Terminator_DotCellName_MSWCHAR              = 706,
        Terminator_DotChar_CHAR                     = 707,
        Terminator_DotFont_FONT                     = 708,
        Terminator_DotType_INTEGER                  = 709,
        Terminator_First_TEMPLATEFLAG               = 710,
        Terminator_Height_DOUBLE                    = 711,
        Terminator_Joint_TEMPLATEFLAG               = 712,
        Terminator_Left_TEMPLATEFLAG                = 713,
        Terminator_LineStyle_LINESTYLE              = 714,
        Terminator_MinLeader_DOUBLE                 = 715,
        /// <summary>
        /// Holds a DimStyleProp_Terminator_Mode value, 0 to 3.
        /// </summary>
        Terminator_Mode_INTEGER                     = 716,
        Terminator_NoLineThruArrow_BOOLINT          = 717,
        Terminator_NoLineThruDot_BOOLINT            = 718,
        Terminator_NoLineThruOrigin_BOOLINT         = 719,
        Terminator_NoLineThruStroke_BOOLINT         = 720,
        Terminator_OriginCellName_MSWCHAR           = 721,
        Terminator_OriginChar_CHAR                  = 722,
        Terminator_OriginFont_FONT                  = 723,
        Terminator_OriginType_INTEGER               = 724,
        Terminator_OverrideColor_BOOLINT            = 725,
        Terminator_OverrideLineStyle_BOOLINT        = 726,
        Terminator_OverrideWeight_BOOLINT           = 727,
        Terminator_Right_TEMPLATEFLAG               = 728,
        /// <summary>
        /// Holds a DimStyleProp_Terminator_Arrowhead value, 0 to 2.
        /// </summary>
        Terminator_Arrowhead_INTEGER                = 729,
        Terminator_StrokeCellName_MSWCHAR           = 730,
        Terminator_StrokeChar_CHAR                  = 731,
        Terminator_StrokeFont_FONT                  = 732,
        Terminator_StrokeType_INTEGER               = 733,
        Terminator_Weight_WEIGHT                    = 734,
        Terminator_Width_DOUBLE                     = 735,
        Terminator_Note_INTEGER                     = 736,
        Terminator_NoteType_INTEGER                 = 737,
        Terminator_NoteCellName_MSWCHAR             = 738,
        Terminator_NoteChar_CHAR                    = 739,
        Terminator_NoteFont_FONT                    = 740,
        Terminator_UniformCellScale_BOOLINT         = 741,
        Terminator_DimLineThruArrow_BOOLINT         = 742,
        Terminator_DimLineThruDot_BOOLINT           = 743,
        Terminator_DimLineThruOrigin_BOOLINT        = 744,
        Terminator_DimLineThruStroke_BOOLINT        = 745,

        Text_ArcLengthSymbol_TEMPLATEFLAG           = 801,
        Text_AutoLift_BOOLINT                       = 802,
        Text_Box_BOOLINT                            = 803,
        Text_Capsule_BOOLINT                        = 804,
        Text_Color_COLOR                            = 805,
        Text_DecimalComma_BOOLINT                   = 806,
        Text_Embed_BOOLINT                          = 807,
        Text_Font_BOOLINT                           = 808,
        Text_Height_DISTANCE                        = 809,
        Text_Horizontal_BOOLINT                     = 810,
        Text_HorizontalMargin_DOUBLE                = 811,
        /// <summary>
        /// Holds a DimStyleProp_Text_Justification value, 0 to 4.
        /// </summary>
        Text_Justification_INTEGER                  = 812,
        Text_LeadingZero_BOOLINT                    = 813,
        Text_NoFitVertical_TEMPLATEFLAG             = 814,
        Text_OmitLeadingDelimiter_BOOLINT           = 815,
        Text_OverrideColor_BOOLINT                  = 816,
        Text_OverrideHeight_BOOLINT                 = 817,
        Text_OverrideWeight_BOOLINT                 = 818,
        Text_OverrideWidth_BOOLINT                  = 819,
        Text_SecLeadingZero_BOOLINT                 = 820,
        Text_ShowSecondary_BOOLINT                  = 821,
        Text_Underline_BOOLINT                      = 822,
        Text_Vertical_TEMPLATEFLAG                  = 823,
        Text_VerticalMargin_DOUBLE                  = 824,
        Text_Weight_WEIGHT                          = 825,
        Text_Width_DISTANCE                         = 826,
        Text_TextStyle_TEXTSTYLE                    = 827,
        Text_TextStyleID_INTEGER                    = 828,
        Text_StackedFractionAlignment_INTEGER       = 829,
        Text_StackedFractions_BOOLINT               = 830,
        Text_StackedFractionType_INTEGER            = 831,
        Text_StackedFractionScale_DOUBLE            = 832,
        Text_OverrideStackedFractions_BOOLINT       = 833,
        Text_OverrideUnderline_BOOLINT              = 834,
        /// <summary>
        /// Holds a DimStyleProp_Text_Location value, 0 to 3. The frame type two ids later takes a
        /// DimStyleProp_Text_FrameType value, 0 to 2.
        /// </summary>
        Text_Location_INTEGER                       = 835,
        Text_VerticalOpts_TEMPLATEFLAG              = 836,
        Text_FrameType_INTEGER                      = 837,
        Text_InlineTextLift_DOUBLE                  = 838,
        Text_SuperscriptMode_INTEGER                = 839,

        Tolerance_LowerValue_DISTANCE               = 901,
        Tolerance_Mode_BOOLINT                      = 902,
        Tolerance_Show_BOOLINT                      = 903,
        Tolerance_StackEqual_BOOLINT                = 904,
        Tolerance_TextHorizontalMargin_DOUBLE       = 905,
        Tolerance_TextScale_DOUBLE                  = 906,
        Tolerance_TextVerticalMargin_DOUBLE         = 907,
        Tolerance_TextVerticalSeparation_DOUBLE     = 908,
        Tolerance_UpperValue_DISTANCE               = 909,
        /// <summary>
        /// ACCURACY properties take DimStyleProp_Value_Accuracy values. Those are not a contiguous
        /// range: 0, 0x01 to 0x20, 0x40 to 0x47 and 0x80 to 0xc0. A simple bounds check cannot
        /// validate them.
        /// </summary>
        Tolerance_Accuracy_ACCURACY                 = 910,
        Tolerance_SecAccuracy_ACCURACY              = 911,
        Tolerance_ShowSignForZero_BOOLINT           = 912,

        Value_Accuracy_ACCURACY                     = 1001,
        Value_AltAccuracy_ACCURACY                  = 1002,
        Value_AltIsActive_BOOLINT                   = 1003,
        Value_AltSecAccuracy_ACCURACY               = 1004,
        Value_AltSecIsActive_BOOLINT                = 1005,
        Value_AltSecShowDelimiter_BOOLINT           = 1006,
        Value_AltSecShowMasterUnit_BOOLINT          = 1007,
        Value_AltSecShowSubUnit_BOOLINT             = 1008,
        Value_AltSecShowUnitLabel_BOOLINT           = 1009,
        Value_AltSecShowWhenThresholdEqual_BOOLINT  = 1010,
        Value_AltSecShowWhenThresholdLess_BOOLINT   = 1011,
        Value_AltSecShowZeroMasterUnit_BOOLINT      = 1012,
        Value_AltSecThreshold_DISTANCE              = 1013,
        Value_AltShowDelimiter_BOOLINT              = 1014,
        Value_AltShowMasterUnit_BOOLINT             = 1015,
        Value_AltShowSubUnit_BOOLINT                = 1016,
        Value_AltShowUnitLabel_BOOLINT              = 1017,
        Value_AltShowWhenThresholdEqual_BOOLINT     = 1018,
        Value_AltShowWhenThresholdLess_BOOLINT      = 1019,
        Value_AltShowZeroMasterUnit_BOOLINT         = 1020,
        Value_AltThreshold_DISTANCE                 = 1021,

        /// <summary>
        /// Id 1022 has no member, so the value block continues at 1023. Holds a
        /// DimStyleProp_Value_AngleFormat value, 0 to 4.
        /// </summary>
        Value_AngleFormat_INTEGER                   = 1023,
        Value_AngleLeadingZero_BOOLINT              = 1024,
        Value_AngleMeasure_BOOLINT                  = 1025,
        /// <summary>
        /// Holds a DimStyleProp_Value_AnglePrecision value, 0 to 6, meaning the number of decimal
        /// places of a degree.
        /// </summary>
        Value_AnglePrecision_INTEGER                = 1026,
        Value_AngleTrailingZeros_BOOLINT            = 1027,
        Value_RoundLSD_BOOLINT                      = 1028,
        Value_SecAccuracy_ACCURACY                  = 1029,
        Value_SecShowDelimiter_BOOLINT              = 1030,
        Value_SecShowMasterUnit_BOOLINT             = 1031,
        Value_SecShowSubUnit_BOOLINT                = 1032,
        Value_SecShowTrailingZeros_BOOLINT          = 1033,
        Value_SecShowUnitLabel_BOOLINT              = 1034,
        Value_SecShowZeroMasterUnit_BOOLINT         = 1035,
        Value_ShowDelimiter_BOOLINT                 = 1036,
        Value_ShowMasterUnit_BOOLINT                = 1037,
        Value_ShowSubUnit_BOOLINT                   = 1038,
        Value_ShowTrailingZeros_BOOLINT             = 1039,
        Value_ShowUnitLabel_BOOLINT                 = 1040,
        Value_ShowZeroMasterUnit_BOOLINT            = 1041,
        Value_NoReduceFraction_BOOLINT              = 1042,
        Value_NoReduceAltFraction_BOOLINT           = 1043,
        Value_NoReduceTolFraction_BOOLINT           = 1044,
        Value_SuperscriptLSD_BOOLINT                = 1045,
        Value_ThousandsSeparator_BOOLINT            = 1046,
        Value_ThousandsSpace_BOOLINT                = 1047,
        Value_Unit_UNITS                            = 1048,
        Value_UnitLabelMaster_MSWCHAR               = 1049,
        Value_UnitLabelSecMaster_MSWCHAR            = 1050,
        Value_UnitLabelSecSub_MSWCHAR               = 1051,
        Value_UnitLabelSub_MSWCHAR                  = 1052,
        Value_UnitSec_UNITS                         = 1053,
        Value_UseWorkingUnits_BOOLINT               = 1054,
        Value_OrdDecrementReverse_BOOLINT           = 1055,
        Value_OrdUseDatumValue_BOOLINT              = 1056,
        Value_OrdDatumValue_DISTANCE                = 1057,
        Value_LabelLineSuppressAngle_BOOLINT        = 1058,
        Value_LabelLineSuppressLength_BOOLINT       = 1059,
        Value_LabelLineInvertLabels_BOOLINT         = 1060,
        Value_NoReduceSecFraction_BOOLINT           = 1061,
        Value_NoReduceAltSecFraction_BOOLINT        = 1062,
        Value_NoReduceTolSecFraction_BOOLINT        = 1063,
        Value_LabelLineAdjacentLabels_BOOLINT       = 1064,
        Value_OrdFreeLocation_BOOLINT               = 1065,

        /// <summary>
        /// The four format properties take DimStyleProp_Value_Format values, 0 to 6. The two
        /// threshold comparisons that follow take DimStyleProp_Value_Comparison values, 0 to 3.
        /// </summary>
        Value_Format_INTEGER                        = 1066,
        Value_AltFormat_INTEGER                     = 1067,
        Value_SecFormat_INTEGER                     = 1068,
        Value_AltSecFormat_INTEGER                  = 1069,
        Value_AltThresholdComparison_INTEGER        = 1070,
        Value_AltSecThresholdComparison_INTEGER     = 1071,
        /// <summary>
        /// Holds a DimStyleProp_Value_ThousandsOpts value, 0 to 2.
        /// </summary>
        Value_ThousandsOpts_INTEGER                 = 1072,
        Value_UnitMaster_ONEUNIT                    = 1073,
        Value_UnitSub_ONEUNIT                       = 1074,
        Value_SecUnitMaster_ONEUNIT                 = 1075,
        Value_SecUnitSub_ONEUNIT                    = 1076,
        /// <summary>
        /// Holds a DimStyleProp_Value_LabelLineFormat value, 0 to 7.
        /// </summary>
        Value_LabelLineFormat_INTEGER               = 1077,
        Value_ShowZeroSubUnit_BOOLINT               = 1078,
        Value_AltShowZeroSubUnit_BOOLINT            = 1079,
        Value_SecShowZeroSubUnit_BOOLINT            = 1080,
        Value_AltSecShowZeroSubUnit_BOOLINT         = 1081,
        Value_DMSPrecisionMode_INTEGER              = 1082,
        Value_RoundOff_DOUBLE                       = 1083,
        Value_SecRoundOff_DOUBLE                    = 1084,
        Value_SpaceAfterNonStackedFraction_BOOLINT  = 1085,
        };
    #endregion

    /// <summary>
    /// Describes a text part of a Dimension
    /// </summary>
    //=======================================================================================    
    //! @ingroup DimensionGroup
    public enum DimensionTextPartType
        {
        //! Default dimension text is primary, used for normal dimension texts
        Primary = 0x03,

        //! Alternate dimenions text is secondary.
        Secondary = 0x04,
        };

    /// <summary>
    /// Sub type of a dimension text
    /// </summary>
    //=======================================================================================    
    //! @ingroup DimensionGroup
    public enum DimensionTextPartSubType
        {
        //! Main dimension text portion
        Main = 0,

        //! Tolerance dimension text portion
        TolerancePlus = 1,

        //! Tolerance minus text portion
        ToleranceMinus = 2,

        //! Limit upper text portion
        LimitUpper = 4,

        //! Limit lower text portion
        LimitLower = 5
        };
    /// <summary>
    /// Type of dimension.
    /// </summary>
    //=======================================================================================    
    //! @ingroup DimensionGroup
    public enum DimensionType
        {
        /// <summary>
        /// Zero means no dimension type, so a default-initialized value of this enum is None.
        /// </summary>
        None                    =  0,
        SizeArrow               =  1,
        SizeStroke              =  2,
        LocateSingle            =  3,
        LocateStacked           =  4,
        AngleSize               =  5,
        ArcSize                 =  6,
        AngleLocation           =  7,
        ArcLocation             =  8,
        AngleLines              =  9,
        AngleAxis               = 10,
        Radius                  = 11,
        Diameter                = 12,
        DiameterParallel        = 13,
        DiameterPerpindicular   = 14,
        CustomLinear            = 15,
        Ordinate                = 16,
        RadiusExtended          = 17,
        DiameterExtended        = 18,
        Center                  = 19,
        /// <summary>
        /// Values 20 to 49 have no member. The types continue at 50, so a loop from None to Max
        /// meets undefined values.
        /// </summary>
        AngleAxisX              = 50,
        AngleAxisY              = 51,
        LabelLine               = 52,
        Note                    = 53,
        /// <summary>
        /// Max equals Note (53), so a range check written as value &lt;= Max includes Note.
        /// Enum.GetName for 53 can return either of the two names.
        /// </summary>
        Max                     = 53,
        }

    /// <summary>
    /// Modes for displaying directions.
    /// </summary>
    //=======================================================================================    
    public enum DirectionMode
        {
        /// <summary>
        /// Zero is Invalid, so a default-initialized DirectionMode is neither azimuth nor bearing.
        /// </summary>
        Invalid                     = 0,
        Azimuth                     = 1,
        Bearing                     = 2,
        };

    /// <summary>
    /// Options for stretching elements with a fence.
    /// </summary>
    //=======================================================================================    
    //! @ingroup GROUP_DgnElementAgenda
    [Flags]
    public enum FenceStretchFlags
        {
        /// <summary>
        /// Because None is zero, HasFlag(FenceStretchFlags.None) is true for every value. Test for
        /// no options with equality instead.
        /// </summary>
        None                        = 0,
        //! Copy entire shared cell if origin is included in fence.
        Cells                       = (1 << 0),
        };     // FenceStretchFlags

    /// <summary>
    /// Options for clipping elements to a fence.
    /// </summary>
    //=======================================================================================    
    //! @ingroup GROUP_DgnFence
    [Flags]
    public enum FenceClipFlags
        {
        /// <summary>
        /// Because None is zero, HasFlag(None) is true for every value, so compare against None
        /// with equality.
        /// </summary>
        None                        = 0,
        //! Opt to use faster clip algorithm
        Optimized                   = (1 << 0),
        };     // FenceClipFlags

    /// <summary>
    /// Options for clipping elements to a fence.
    /// </summary>
    //=======================================================================================    
    //! @ingroup GROUP_DgnFence
    public enum FenceClipMode
        {
        /// <summary>
        /// This enum has no Flags attribute, yet Copy is (1 &lt;&lt; 1) | Original = 3. So Copy
        /// always includes the Original bit, and (mode &amp; Original) != 0 holds for both Original
        /// and Copy. Compare with equality to tell them apart.
        /// </summary>
        None                        = 0,
        //! Original portions of elements not inside fence
        Original                    = (1 << 0),
        //! Clipped portions of elements inside fence
        Copy                        = (1 << 1) | Original,
        };     // FenceClipMode

    //=======================================================================================    
    //! @private
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=24)]
    [NativeCppClass]
    unsafe struct FenceParamsDeleter
        {
        /// <summary>
        /// The declared Size of 24 bytes, not the single 8-byte field, fixes this struct's size for
        /// layout and marshalling. The size must stay in step with the native object the struct
        /// stands for.
        /// </summary>
        long m_fenceParamsP;
        }

    /// <summary>
    /// Supported dot shapes.
    /// </summary>
    //=======================================================================================    
    public enum DotType
        {
        /// <summary>
        /// Zero is Square, so a default-initialized DotType is Square.
        /// </summary>
        Square = 0,
        Hexagon = 1,
        Cube = 2,
        };

    //=======================================================================================    
    //! @ingroup DimensionGroup
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=24)]
    [NativeCppClass]
    unsafe struct ElemDisplayParamsDeleter
        {
        /// <summary>
        /// Size is fixed at 24 bytes by the attribute, not by this 8-byte field. It must stay in
        /// step with the native object.
        /// </summary>
        long m_elemDisplayParamsP;
        }

    //=======================================================================================    
    //! @ingroup GROUP_DgnElementAgenda
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=16)]
    [NativeCppClass]
    unsafe struct ElementGraphicsProcessorImpl
        {
        /// <summary>
        /// Size is fixed at 16 bytes by the attribute, not by this 8-byte field. It must stay in
        /// step with the native object.
        /// </summary>
        long  m_elementGraphicsProcessorP;
        }
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=16)]
    [NativeCppClass]
    unsafe struct EditPropertiesImpl
        {
        /// <summary>
        /// Size is fixed at 16 bytes by the attribute, not by this 8-byte field. It must stay in
        /// step with the native object.
        /// </summary>
        long   m_editPropertiesP;
        }

    /// <summary>
    /// Purpose for which element properties are edited.
    /// </summary>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    public enum EditPropertyPurpose
        {
        /// <summary>
        /// Zero is Change, so a default-initialized purpose means a change edit, not a remap.
        /// </summary>
        Change                          = 0,
        Remap                           = 1,
        };

    /// <summary>
    /// Properties to be compared or remapped.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    /// @eg <see cref="Bentley.DgnPlatformNET.EditProperties.Compare(EditProperties)"/> <see cref="Bentley.DgnPlatformNET.ElementTemplate.Create(EditElementHandle, ElementProperties)"/> or <see cref="Bentley.DgnPlatformNET.Scope.Remap(EditProperties, ElementProperties)"/>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    [Flags]
    public enum ElementProperties
        {
        /// <summary>
        /// None -No behavior.
        /// </summary>
        None                            = 0,
        /// <summary>
        /// Level -The element's level.
        /// </summary>
        Level                           = (1 << 0),
        /// <summary>
        /// Color -The element's color.
        /// </summary>
        Color                           = (1 <<  1),
        /// <summary>
        /// Linestyle -The element's linestyle.
        /// </summary>
        Linestyle                       = (1 << 2),
        /// <summary>
        /// Font -The element's font.
        /// </summary>
        Font                            = (1 <<  3),
        /// <summary>
        /// TextStyle -The element's text style.
        /// </summary>
        TextStyle                       = (1 <<  4),
        /// <summary>
        /// DimStyle -The element's dimension style.
        /// </summary>
        DimStyle                        = (1 <<  5),
        /// <summary>
        /// MLineStyle -The element's multi-line style.
        /// </summary>
        MLineStyle                      = (1 <<  6),
        /// <summary>
        /// Material -The element's material(legacy render material or <see cref="RenderMaterial"/>).
        /// </summary>
        Material                        = (1 <<  7),
        /// <summary>
        /// Weight -The element's weight.
        /// </summary>
        Weight                          = (1 <<  8),
        /// <summary>
        /// ElementClass -The element's class.
        /// </summary>
        ElementClass                    = (1 <<  9),
        /// <summary>
        /// Transparency -The element's transparency.
        /// </summary>
        Transparency                    = (1 << 10),
        /// <summary>
        /// DisplayPriority -The element's display priority.
        /// </summary>
        DisplayPriority                 = (1 << 11),
        /// <summary>
        /// ElementTemplate -The element's template id.
        /// </summary>
        ElementTemplate                 = (1 << 12),
        /// <summary>
        /// Thickness -The element's thickness.
        /// </summary>
        Thickness                       = (1 << 13),
        /// <summary>
        /// MaterialAssignment -The element's material by key.
        /// </summary>
        MaterialAssignment              = (1 << 14),

        /// <summary>
        /// LastValue equals MaterialAssignment (1 &lt;&lt; 14 = 16384), the highest single bit
        /// defined. A loop over single bits can shift from 1 up to LastValue inclusive.
        /// </summary>
        LastValue                       = (1 << 14),
        /// <summary>
        /// ~0 is -1, with every bit set, including bits above LastValue that name no property. So
        /// (value &amp; All) is nonzero for any nonzero value, and All never equals an OR of the
        /// named bits.
        /// </summary>
        All                             = (~0),
        }

    /// <summary>
    /// Describes the behavior of <see cref="Bentley.DgnPlatformNET.LocalizationManager"/> methods when there is extra input during error message generation
    /// </summary>
    /// <ingroup GROUP_Messages>
    /// @bsiclass
    //=======================================================================================    
    //! @ingroup GROUP_Messages
    public enum EndBehavior
        {
        /// <summary>
        /// Reset - All format descriptors without corresponding input are omitted
        /// </summary>
        Reset               = 0,
        /// <summary>
        /// Constant -All extra format descriptors will be replaced by a constant(often - 1)
        /// </summary>
        Constant            = 1,
        /// <summary>
        /// Repeat- All format descriptors (except argument addressing) will assume sequential addresses.
        /// </summary>
        Repeat              = 2,
        /// <summary>
        /// Oscillate -As with Repeat, but returns to using the same sequence of format descriptors once inputs are expended.
        /// </summary>
        Oscillate           = 3,
        /// <summary>
        /// OffsetRepeat -As with Repeat, but returns to using the same sequence of format descriptors starting at an offset #.
        /// </summary>
        OffsetRepeat        = 4,
        /// <summary>
        /// Linear -Format descriptors can be used any number of timesduring an argument list.
        /// </summary>
        Linear              = 5,
        /// <summary>
        /// None -No behavior.
        /// </summary>
        None                = 6,
        };

    //=======================================================================================    
    //! @ingroup GROUP_DgnElementAgenda
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=48)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct ElementAgendaWrapper
        {
        /// <summary>
        /// This is the only public native wrapper here. CLSCompliant(false) marks it as unusable
        /// from languages that require compliance. Its 48-byte size comes from the attribute, not
        /// from the 8-byte field.
        /// </summary>
        long m_agendaP;
        }

    //=======================================================================================    
    //! @ingroup DisplayStyleGroup
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=40)]
    [NativeCppClass]
    struct ExpressionContext
        {
        /// <summary>
        /// Size is fixed at 40 bytes by the attribute, not by this 8-byte field.
        /// </summary>
        long  m_contextScopeP;
        }

    /// <summary>
    /// Provides properties defining how an element is displayed.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    public partial class ElementDisplayAction : IDisplayRuleAction
        {
        /// <summary>
        /// The instance holds a raw native pointer, so its lifetime is tied to a native object the
        /// managed garbage collector does not track.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ElementDisplayAction* m_action;
        }

    //=======================================================================================    
    //! @ingroup DimensionGroup  
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=88)]
    [NativeCppClass]
    unsafe struct DimensionStyleEnumeratorImpl
        {
        /// <summary>
        /// Size is fixed at 88 bytes by the attribute, not by this 8-byte field.
        /// </summary>
        long m_DimensionStyleEnumeratorP;
        }

    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    [StructLayout(LayoutKind.Sequential, Size=8)]
    [NativeCppClass]
    unsafe struct DisplayRuleSetEventHandler
        {
        /// <summary>
        /// Here the declared Size of 8 bytes matches the single 64-bit field exactly.
        /// </summary>
        long m_displayRuleSetEventHandlerP;
        }


    /// <summary>
    /// Supported angle output formats
    /// </summary>
    //=======================================================================================    
    public enum DwgUnitFormat
        {
        /// <summary>
        /// Zero means the format carries no angle support.
        /// </summary>
        None = 0, // Angles are not supported by the format
        Scientific = 1, // For strictly Linear
        Decimal = 2, // For Linear and Angular
        Engineering = 3, // For Liner only
        Architectural = 4, // For Linear only
        Fractional = 5, // For Linear only
        };

    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    public class DwgHatchDefLine
        {
        /// <summary>
        /// The native data is held as a managed byte array, so its contents are copied rather than
        /// pointed to.
        /// </summary>
        private byte[] m_native;
        };


    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    public enum ElementLinkageId
        {
        None                    = 0,
        /// <summary>
        /// These ids are compared against values stored with elements, so renumbering a member
        /// would stop it matching existing data. Members are listed in ascending id order.
        /// </summary>
        RefExtractor            = 0x3415,
        DdeLink                 = 0x4f3d,
        Node                    = 0x4f85,
        CellDef                 = 0x4f94,
        ACS                     = 0x4fa5,
        AssociatedElements      = 0x4faa,
        UvVertex                = 0x513f,
        RenderVertex            = 0x51a3,
        AnimatorCompressionCell = 0x51a8,
        Feature                 = 0x5229,
        EmbeddedBRep            = 0x522e,
        Profile                 = 0x5231,
        Compression             = 0x5237,
        TextNode                = 0x56cc,
        Text                    = 0x56cd,
        Dependency              = 0x56d0,
        String                  = 0x56d2,
        Bitmask                 = 0x56d3,
        Thickness               = 0x56d4,
        DoubleArray             = 0x56d5,
        ToolTemplate            = 0x56d6,
        AssocRegion             = 0x56d8,
        SeedPoints              = 0x56da,
        MultipleLevels          = 0x56db,
        ClipBoundary            = 0x56dc,
        FilterMember            = 0x56dd,
        DimExtensionLinkage     = 0x56de,
        Symbology               = 0x56e1,
        Xml                     = 0x56e3,
        XData                   = 0x56e4,
        BoundaryAssociations    = 0x56e5,
        LoopOEDCode             = 0x56e7,
        LevelLibrary            = 0x56e8,
        InfiniteLine            = 0x56e9,
        }

    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    public enum ECSchemaPersistence
        {
        /// <summary>
        /// All is 255, not a bitwise OR of the other members; Stored | External is 3. Treat All as
        /// a separate request value rather than a flag combination.
        /// </summary>
        Unknown = 0,
        Stored = 1,
        External = 2,
        All = 255,
        }

    /// <summary>
    /// Provides properties defining how an element's display priority.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    public partial class ElementPriorityAction : IDisplayRuleAction
        {
        /// <summary>
        /// The instance holds a raw native pointer whose lifetime the managed garbage collector
        /// does not track.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ElementPriorityAction* m_action;
        }

    //=======================================================================================    
    //! @ingroup DisplayStyleGroup
    //! Describes what kind of draw/pick is being done.
    //=======================================================================================    
    public enum DrawPurpose
        {
            //! None specified.
            NotSpecified                =  0,
        /// <summary> Draw normal update. </summary>
        Update                      =  1,
        /// <summary> Draw normal update during dynamics. </summary>
        UpdateDynamic               =  2,
        /// <summary> Draw slow update to healing display. </summary>
        UpdateHealing               =  3,
        /// <summary> Draw element hilited. </summary>
        Hilite                      =  5,
        /// <summary> Draw element unhilited. </summary>
        Unhilite                    =  6,
        /// <summary> Draw element for erase (occurs before erase). </summary>
        ChangedPre                  =  9,
        /// <summary> Draw element for add (occurs after add). </summary>
        ChangedPost                 = 10,
        /// <summary> Draw element for delete undo of an erase (occurs before restore). </summary>
        RestoredPre                 = 11,
        /// <summary> Draw element for undelete of an erase (occurs after restore). </summary>
        RestoredPost                = 12,
        /// <summary> Draw element as part of DgnDynamics on top of other updates </summary>
        Dynamics                    = 15,
        /// <summary> Calculate range of element for display. </summary>
        RangeCalculation            = 20,
        /// <summary> Draw element with color map for plotting. </summary>
        Plot                        = 21,
        /// <summary> Draw element for element and data point location. </summary>
        Pick                        = 22,
        /// <summary> Draw element with blank fill for flash. </summary>
        Flash                       = 23,
        /// <summary> Draw transient element (for loadLocate callback).</summary>
        TransientChanged            = 25,
        /// <summary> Capture the current element display graphics and all their associated assets</summary>
        CaptureGeometry             = 26,
        /// <summary> Draw for thumbnail creation.</summary>
        GenerateThumbnail           = 27,
        /// <summary> Force a full redraw of everything. </summary>
        ForceRedraw                 = 29,
        /// <summary> Hilite elements in fence for fence accept</summary>
        FenceAccept                 = 30,
        /// <summary> Use graphics to select region during a DgnElementAgendaRegionFlood </summary>
        RegionFlood                 = 31,
        /// <summary> Draw a texture to fit a view</summary>
        FitView                     = 32,
        /// <summary> Create XGraphics for an element for EDP</summary>
        XGraphicsCreate             = 34,
        /// <summary> Capture the element's Shadow list into caller's array</summary>
        CaptureShadowList           = 35,
        /// <summary> Export the visible edges of the model</summary>
        ExportVisibleEdges          = 36,
        /// <summary>elements checked for interference</summary>
        InterferenceDetection       = 37,
        /// <summary> Create an XGraphics from an element cut</summary>
        CutXGraphicsCreate          = 38,
        /// <summary> Triangulate an element for HIDAC purposes</summary>
        ModelFacet                  = 39,
        /// <summary> Elements being measured (as opposed those that are being snapped to). </summary>
        Measure                     = 40,
        /// <summary> For 2d voluem rendering -- turns on portion are lights that should be visible</summary>
        VisibilityCalculation       = 41,
        /// <summary>This indicates a proxy hash is being extracted from the element</summary>              
        ProxyHashExtraction         = 42,
        /// <summary>This indicates a proxy range is being computed from a model ref with an attachment</summary>
        ProxyComputeModelRefRange   = 43,

        };

    /// <summary>
    /// Describes whether a display style can be applied.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    public enum DisplayStyleApplyValidity
        {
        /// <summary>
        /// Only zero means the style can be applied. Every nonzero value names a reason it cannot.
        /// </summary>
        CanBeApplied = 0,
        NonWireframeForSheet = 1,
        ShadowedOn2DModel = 2,
        NotValidForHandler = 3
        };

    /// <summary>
    /// Display rule action that overrides the display style.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    public partial class DisplayStyleOverrideAction : IDisplayRuleAction
        {
        /// <summary>
        /// The instance holds a raw native pointer whose lifetime the managed garbage collector
        /// does not track.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DisplayStyleOverrideAction* m_action;
        }

    /// <summary>
    /// Identifies the kind of a display rule action.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    public enum DisplayRuleActionId
        {
        /// <summary>
        /// Element display property action id.
        /// </summary>
        ElementDisplay      = 0,
        /// <summary>
        /// Color override action id.
        /// </summary>
        ColorOverride       = 1,
        /// <summary>
        /// Fill color override action id.
        /// </summary>
        FillColorOverride   = 2,
        /// <summary>
        /// Line style override action id.
        /// </summary>
        StyleOverride       = 3,
        /// <summary>
        /// Weight override action id.
        /// </summary>
        WeightOverride      = 4,
        /// <summary>
        /// Transparency override action id.
        /// </summary>
        TransparencyOverride = 5,
        /// <summary>
        /// Element priority action id.
        /// </summary>
        ElementPriority     = 6,
        /// <summary>
        /// Display style override action id.
        /// </summary>
        DisplayStyleOverride = 7,
        /// <summary>
        /// Area hatch action id.
        /// </summary>
        AreaHatch           = 8,
        /// <summary>
        /// Area pattern action id.
        /// </summary>
        AreaPattern         = 9,
        };

    /// <summary>
    /// Result of importing a display style.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    public enum DisplayStyleImportStatus
        {
        /// <summary>
        /// Zero is the failure case, so a default-initialized status reads as an invalid source
        /// index, not as success.
        /// </summary>
        InvalidSourceIndex          = 0,
        NotRemapped                 = 1,
        RemappedToExistingStyle     = 2,
        RemappedToNewStyle          = 3,
        };

    //=======================================================================================    
    public delegate void DisplayRuleSetChangedHandler(object sender, DisplayRuleSetChangedEventArgs args);

    /// <summary>
    /// Kind of change made to a display rule set.
    /// </summary>
    //=======================================================================================    
    public enum DisplayRuleSetChangedState
        {
        /// <summary>
        /// Zero is Added, so a default-initialized state reads as Added.
        /// </summary>
        Added = 0,
        Removed = 1,
        Modified = 2
        };

    /// <summary>
    /// Reason for exposing child elements.
    /// </summary>
    /// <ingroup GROUP_DisplayStyle>
    //=======================================================================================    
    public enum ExposeChildrenReason
        {
        /// <summary>
        /// Expose children reason cannot be determined.
        /// </summary>
        None    = 0,
        /// <summary>
        /// Children are being exposed for read access.
        /// </summary>
        Query   = 200,
        /// <summary>
        /// Children are being exposed for write access.
        /// </summary>
        Edit    = 300,
        };

    //=======================================================================================    
    //! @ingroup GROUP_DisplayStyle
    //=======================================================================================    
    public enum EdfJustification 
        {
        /// <summary>
        /// Draws from the start point leftwards to end point in a straight line.    
        /// </summary>
        Left                = 0xFF,
        /// <summary>
        /// Draws centered on the start point in a straight line.
        /// </summary>
        Center              = 0x0,
        /// <summary>
        /// Draws from the start point rightwards to end point in a straight line.
        /// </summary>
        Right               = 0x1,
        } 


    //=======================================================================================    
    //! @ingroup GROUP_Messages
    //=======================================================================================    
    public enum EnvironmentDisplay
        {
        /// <summary>
        /// Color -Linear environment mapping
        /// </summary>
        Color               = 0,
        /// <summary>
        /// Luxology -(NOT SUPPORTED) Spherical environment mapping
        /// </summary>
        Luxology            = 1,
        };
    }
