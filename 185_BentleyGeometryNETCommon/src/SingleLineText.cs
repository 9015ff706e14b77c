/*
 * Holds one line of text: its placement, string, font name, character width and height, and a
 * justification code. All are fixed by the constructor and read back together through
 * GetSingleLineText. No value is checked or converted, so null strings, a null placement, or zero
 * or negative sizes pass through as given.
 */
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// nullGeometry type for a single SingleLineText point.
    /// Stroke display of SingleLineText is not supported.
    /// </summary>
    [Serializable]
    public class SingleLineText: NullGeometry, ISingleLineText
        {
        /// <summary>
        /// Kept as an interface reference, so GetSingleLineText hands back the same placement
        /// object the constructor received.
        /// </summary>
        IPlacement mPlacement;
        string mTextString;
        string mFontName;
        double mCharacterXSize;
        double mCharacterYSize;
        /// <summary>
        /// The justification code is stored as a raw integer and is not interpreted here.
        /// </summary>
        int mJustificatioin;


        public SingleLineText([Description("Center and orientation")] IPlacement placement,
                [Description("text string.")] string textString,
                [Description("Font Name")] string fontName,
                [Description("character width.")] double characterXSize,
                [Description("character height.")] double characterYSize,
                [Description("Justification code..")] int justification)
            {
            mPlacement = placement;
            mTextString = textString;
            mFontName = fontName;
            mCharacterXSize = characterXSize;
            mCharacterYSize = characterYSize;
            mJustificatioin = justification;
            }

        /// <summary>
        /// Returns TextString value.
        /// </summary>
        public void GetSingleLineText([Description("Center and orientation")] out IPlacement placement,
                    [Description("text string.")] out string textString,
                    [Description("Font Name")] out string fontName,
                    [Description("character width.")] out double characterXSize,
                    [Description("character height.")] out double characterYSize,
                    [Description("Justification code..")] out int justification)
            {
            // Each out parameter is assigned from its matching field, in the same order as the
            // constructor arguments.
            placement = mPlacement;
            textString = mTextString;
            fontName = mFontName;
            characterXSize = mCharacterXSize;
            characterYSize = mCharacterYSize;
            justification = mJustificatioin;
            }
        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
