/*
 * Stores one line of text with its placement, text, font name, character width and height, and an
 * integer justification code. All six values are given once to the constructor and read back
 * together through GetSingleLineText. SingleLineTextProxy offers the same read by forwarding to
 * the ISingleLineText that its GeometryProxy base exposes as Client, so either type can be used
 * wherever an ISingleLineText is expected.
 */
using System;
using System.ComponentModel;
using Bentley.Collections;

namespace Bentley.Geometry.Common { 
	/// <summary>
	/// The Serializable attribute lets runtime serializers such as BinaryFormatter write all six
	/// private fields, including the placement object.
	/// </summary>
	[Serializable()]
	public class SingleLineText : NullGeometry, ISingleLineText 
	{		
		#region ----- constructors -----
		/// <summary>Constructor with supplied coordinates</summary>
		/// <param name="placement">center and orientation</param>
        /// <param name="textString">text to print</param>
        /// <param name="fontName">name of font.</param>
        /// <param name="characterXSize">character width.</param>
        /// <param name="characterYSize">character height.</param>
        /// <param name="justification"></param>
		public SingleLineText(
			[Description("Center and orientation") ]
            IPlacement		placement,
			[Description("text string.") ]
            string      	textString,
			[Description("Font Name") ]
            string      	fontName,
			[Description("character width.") ]
            double           characterXSize,
			[Description("character height.") ]
            double           characterYSize,
			[Description("Justification code..") ]
            int               justification
            )
		{
            // No value is checked: a null placement or null strings, zero or negative sizes, and
            // any justification code are kept exactly as passed. The placement is stored as a
            // reference to the caller's object.
            mPlacement = placement;
            mTextString = textString;
            mFontName = fontName;
            mCharacterXSize = characterXSize;
            mCharacterYSize = characterYSize;
            mJustificatioin = justification;
        }
		#endregion

         
		#region ----- ISingleLineText -----
		/// <summary>ISingleLineText method</summary>
		public void GetSingleLineText(
			[Description("Center and orientation") ]
			out IPlacement placement,
			[Description("text string.") ]
			out string      	textString,
			[Description("Font Name") ]
			out string      	fontName,
			[Description("character width.") ]
			out double           characterXSize,
			[Description("character height.") ]
			out double           characterYSize,
			[Description("Justification code..") ]
			out int               justification
			)
		{
            // Returns the same placement reference the constructor received, so changes made to
            // that object through any other holder also show up here.
            placement = this.mPlacement;
		    textString = this.mTextString;
		    fontName = this.mFontName;
		    characterXSize = this.mCharacterXSize;
		    characterYSize = this.mCharacterYSize;
		    justification = this.mJustificatioin;
        }
		#endregion

        

		#region ----- private data -----		
		private IPlacement mPlacement;
		private string mTextString;
		private string mFontName;
		private double mCharacterXSize;
		private double mCharacterYSize;
		private int mJustificatioin;
        #endregion
        
	}//SingleLineText
	/// <summary> Client Proxy Class.</summary>
    public class SingleLineTextProxy : GeometryProxy<ISingleLineText>, ISingleLineText {
        #region ----- constructors -----
		/// <summary> Constructor</summary>
		public SingleLineTextProxy( ISingleLineText client): base( client ) {}
		#endregion
        
		#region ----- ISingleLineText -----
		/// <summary>ISingleLineText method</summary>
		public void GetSingleLineText(
			[Description("Center and orientation") ]
			out IPlacement placement,
			[Description("text string.") ]
			out string      	textString,
			[Description("Font Name") ]
			out string      	fontName,
			[Description("character width.") ]
			out double           characterXSize,
			[Description("character height.") ]
			out double           characterYSize,
			[Description("Justification code..") ]
			out int               justification
			)
		{
            // Forwards all six outputs straight from the wrapped client. The proxy keeps no copy,
            // so each call reflects the client's current values.
            Client.GetSingleLineText(out placement, out textString, out fontName, out characterXSize, out characterYSize, out justification );
        }
        #endregion
    }//SingleLineTextProxy
}
