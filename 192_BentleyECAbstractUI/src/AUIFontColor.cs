/*
 * Keeps per-item display styling as named entries in an AUIDisplayItem's extended data, under
 * three fixed keys: foreground color, background color and font style. Getters read the entry with
 * TryGetValueAs. Setters replace it by removing any existing entry through ExtendedData and then
 * adding through ExtendedDataValueSetter. Every method throws ArgumentNullException for a null
 * item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Bentley.EC.AbstractUI
	{
	public static class AUIFontColor
		{
		/// <summary>
		/// Keys in the item's extended data; renaming them leaves values stored under the old names
		/// unreachable by these getters.
		/// </summary>
		const string AUIFONT_FORECOLOR = "AUIFont_ForeColor";
		const string AUIFONT_BACKCOLOR = "AUIFont_BackColor";
		const string AUIFONT_FONTSTYLE = "AUIFont_FontStyle";

		public static Color GetForegroundColor ( AUIDisplayItem item )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			Color foreColor;
			// The result of TryGetValueAs is ignored, so on a missing entry whatever it leaves in
			// foreColor is returned.
			item.ExtendedData.TryGetValueAs<Color> ( AUIFONT_FORECOLOR, out foreColor );
			return foreColor;
			}

		public static Color GetBackgroundColor ( AUIDisplayItem item )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			Color backColor;
			item.ExtendedData.TryGetValueAs<Color> ( AUIFONT_BACKCOLOR, out backColor );
			return backColor;
			}

		public static void SetForegroundColor ( AUIDisplayItem item, Color foregroundColor )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			// Remove first, then Add, so a second call replaces the earlier color instead of
			// adding alongside it.
			if( item.ExtendedData.ContainsKey ( AUIFONT_FORECOLOR ) )
				{
				item.ExtendedData.Remove ( AUIFONT_FORECOLOR );
				}
			item.ExtendedDataValueSetter.Add ( AUIFONT_FORECOLOR, foregroundColor );
			}

		public static void SetBackgroundColor ( AUIDisplayItem item, Color backgroundColor )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			if ( item.ExtendedData.ContainsKey ( AUIFONT_BACKCOLOR ) )
				{
				item.ExtendedData.Remove ( AUIFONT_BACKCOLOR );
				}
			item.ExtendedDataValueSetter.Add ( AUIFONT_BACKCOLOR, backgroundColor );
			}

		public static FontStyle GetFontStyle ( AUIDisplayItem item )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			FontStyle fontStyle;
			// Same pattern as the colors: a missing entry yields whatever TryGetValueAs leaves in
			// fontStyle.
			item.ExtendedData.TryGetValueAs<FontStyle> ( AUIFONT_FONTSTYLE, out fontStyle );
			return fontStyle;
			}

		public static void SetFontStyle ( AUIDisplayItem item, FontStyle fontStyle )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			if ( item.ExtendedData.ContainsKey ( AUIFONT_FONTSTYLE ) )
				{
				item.ExtendedData.Remove ( AUIFONT_FONTSTYLE );
				}
			item.ExtendedDataValueSetter.Add ( AUIFONT_FONTSTYLE, fontStyle );
			}

		public static void RemoveFontStyle ( AUIDisplayItem item )
			{
			if ( item == null )
				{
				throw new ArgumentNullException ( "item" );
				}
			// Removes only when present; an item without a style is left unchanged.
			if ( item.ExtendedData.ContainsKey ( AUIFONT_FONTSTYLE ) )
				{
				item.ExtendedData.Remove ( AUIFONT_FONTSTYLE );
				}
			}
		}
	}
