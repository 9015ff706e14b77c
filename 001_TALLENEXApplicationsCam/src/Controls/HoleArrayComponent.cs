/*
 * Defines the common base for hole-array list items, plus the converter that lets the property
 * grid expand them and show a one-line summary. The base carries unit settings through
 * IUnitsProvider, hidden from the grid and from designer serialization, and a Clone that
 * subclasses override.
 */
using System;
using System.ComponentModel;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
	class HoleArrayConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Only conversions to string are handled here. An array reads as the array caption plus
		/// its counts (for example "4x1"), a gap reads as the gap caption, and a whole collection
		/// reads as an empty string, so its row shows no summary. Everything else goes to
		/// ExpandableObjectConverter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,
		                                 System.Type destType)
		{
			if (destType == typeof(string) && value is HoleArray)
			{
				HoleArray array = (HoleArray)value;
				return StruCadSystemStrings.ArrayCaption + array.NumHolesX.ToString() + "x" + array.NumHolesY.ToString();
			}
			else if (destType == typeof(string) && value is HoleArrayGap)
			{
				HoleArrayGap gap = (HoleArrayGap)value;
				return StruCadSystemStrings.CustomGapCaption;
			}
			else if (destType == typeof(string) && value is HoleArrayCollection)
			{
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
	
	[TypeConverter(typeof(HoleArrayConverter))]
	public class HoleArrayComponent : IUnitsProvider
	{ 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfMeasurement Units { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfMass UnitsOfMass { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfArea UnitsOfArea { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfVolume UnitsOfVolume { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfNthPower UnitsOfNthPower { get { return default(UnitsOfNthPower); } }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ImperialPrecision { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InchDisplayStyle InchesDisplayStyle { get; set; }

		/// <summary>
		/// The base returns null; HoleArray and HoleArrayGap override it to return filled copies.
		/// </summary>
		public virtual HoleArrayComponent Clone() { return null; }
	}
	
}
