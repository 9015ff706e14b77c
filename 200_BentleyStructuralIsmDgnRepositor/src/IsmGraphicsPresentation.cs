/*
 * Holds the display attributes for ISM graphics: color, weight, level name, and a line style given
 * either by code or by name. The name constructor sets the style code to 0, and the code
 * constructor sets the name to null. All values are read-only except the level filter, which
 * starts Unassigned and can be set later.
 */
using System;
using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
	internal class IsmGraphicsPresentation
	{
		private int m_color;
		private int m_styleCode;
		private string m_styleName;
		private UInt32 m_weight;
		private string m_levelName;
		private IsmLevelFilter m_levelFilter;

		/// <summary>
		/// The style is identified by name here, so the style code is fixed at 0.
		/// </summary>
		public IsmGraphicsPresentation (int color, string styleName, UInt32 weight, string levelName)
		{
			m_color = color;
			m_styleCode = 0;
			m_styleName = styleName;
			m_weight = weight;
			m_levelName = levelName;
			m_levelFilter = IsmLevelFilter.Unassigned;
		}

		/// <summary>
		/// The style is identified by code here, so the style name stays null.
		/// </summary>
		public IsmGraphicsPresentation (int color, int styleCode, UInt32 weight, string levelName)
		{
			m_color = color;
			m_styleCode = styleCode;
			m_styleName = null;
			m_weight = weight;
			m_levelName = levelName;
			m_levelFilter = IsmLevelFilter.Unassigned;
		}

		public int Color
		{
			get { return m_color; }
		}

		public int StyleCode
		{
			get { return m_styleCode; }
		}

		public string StyleName
		{
			get { return m_styleName; }
		}

		public UInt32 Weight
		{
			get { return m_weight; }
		}

		public string LevelName
		{
			get { return m_levelName; }
		}

		public IsmLevelFilter LevelFilter
		{
			get { return m_levelFilter; }
			set { m_levelFilter = value; }
		}
	}
}
