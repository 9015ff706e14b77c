using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace vision
{
	/// <summary>
	/// To support query element's Properties
	/// </summary>
	public class PropertyAnalyzer : Bentley.DgnPlatformNET.QueryProperties
	{
		/// <summary>
		/// Each field holds the last value its callback reported. A property that is never reported
		/// keeps its default of zero, or the default struct value.
		/// </summary>
		private LevelId levelId_;
		private uint weight_;
		private uint color_;
		private uint line_style_;
		private double transparency_;
		private double thickness_;
		private double priority_;
		private DgnElementClass class_;
		private uint font_;
		private ElementId template_;
		private ElementId dim_style_;
		private ElementId mline_style_;
		private ElementId material_;
		private uint text_style_;

		public LevelId LevelId
		{
			get
			{
				return this.levelId_;
			}
		}

		public uint Weight
		{
			get
			{
				return this.weight_;
			}
		}

		public uint Color
		{
			get
			{
				return this.color_;
			}
		}

		/// <summary>
		/// The stored uint is cast back to int. In an unchecked context the int-to-uint-to-int
		/// round trip returns the original value, so -1 stays -1.
		/// </summary>
		public int LineStyle
		{
			get
			{
				return (int)line_style_;
			}
		}

		public double Transparency
		{
			get
			{
				return this.transparency_;
			}
		}

		public double Thickness
		{
			get
			{
				return thickness_;
			}
		}

		public double DisplayPriority
		{
			get
			{
				return priority_;
			}
		}

		public DgnElementClass ElementClass
		{
			get
			{
				return this.class_;
			}
		}

		public uint Font
		{
			get
			{
				return this.font_;
			}
		}

		public ElementId ElementTemplate
		{
			get
			{
				return this.template_;
			}
		}

		public ElementId DimStyle
		{
			get
			{
				return this.dim_style_;
			}
		}

		public ElementId MLineStyle
		{
			get
			{
				return this.mline_style_;
			}
		}

		public ElementId MaterialId
		{
			get
			{
				return this.material_;
			}
		}

		public uint TextStyle
		{
			get
			{
				return this.text_style_;
			}
		}

		/// <summary>
		/// Callback to support query element's LevelId,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachLevelCallback(EachLevelArgument arg)
		{
			// Each call overwrites the field. If a query reports more than one level, the last one
			// wins.
			LevelId value = arg.StoredValue;

			levelId_ = value;
		}

		/// <summary>
		/// Callback to support query element's Weight,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachWeightCallback(EachWeightArgument arg)
		{
			weight_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's Color,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachColorCallback(EachColorArgument arg)
		{
			color_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's LineStyle,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachLineStyleCallback(EachLineStyleArgument arg)
		{
			// The value is stored as uint. The LineStyle getter casts it back to int.
			line_style_ = (uint)arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's Transparency,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachTransparencyCallback(EachTransparencyArgument arg)
		{
			// Transparency and the other double-valued properties are stored exactly as reported,
			// with no range check.
			transparency_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's Thickness,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachThicknessCallback(EachThicknessArgument arg)
		{
			thickness_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's DisplayPriority,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachDisplayPriorityCallback(EachDisplayPriorityArgument arg)
		{
			priority_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's ElementClass,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachElementClassCallback(EachElementClassArgument arg)
		{
			class_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's Font,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="arg">value</param>
		public override void EachFontCallback(EachFontArgument arg)
		{
			font_ = arg.StoredValue;
		}

		/// <summary>
		/// Callback to support query element's ElementTemplate,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="value">value</param>
		public override void EachElementTemplateCallback(EachElementTemplateArgument value)
		{
			// Element ids are stored as reported. An element without a template keeps whatever id
			// the platform reports, or the default if none is reported.
			ElementId id = value.StoredValue;

			template_ = id;
		}

		/// <summary>
		/// Callback to support query element's DimStyle,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="value">value</param>
		public override void EachDimStyleCallback(EachDimStyleArgument value)
		{
			ElementId id = value.StoredValue;

			dim_style_ = id;
		}

		/// <summary>
		/// Callback to support query element's Material,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="value">value</param>
		public override void EachMaterialCallback(EachMaterialArgument value)
		{
			ElementId id = value.StoredValue;

			material_ = id;
		}

		/// <summary>
		/// Callback to support query element's MLineStyle,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="value">value</param>
		public override void EachMLineStyleCallback(EachMLineStyleArgument value)
		{
			ElementId id = value.StoredValue;

			mline_style_ = id;
		}

		/// <summary>
		/// Callback to support query element's TextStyle,store value to analyzer's instance member as it called.
		/// </summary>
		/// <param name="value">value</param>
		public override void EachTextStyleCallback(EachTextStyleArgument value)
		{
			text_style_ = value.StoredValue;
		}

		/// <summary>
		/// constructor
		/// </summary>
		public PropertyAnalyzer()
		{
		}
	}
}
