using System;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Base of the grids that a GridGuide snaps to: a local coordinate system placed at the origin in
	/// the drawing, with primary lines PrimaryIncrement apart, each primary cell split into
	/// PrimaryToSecondaryRatio secondary and those into SecondaryToTertiaryRatio tertiary cells.
	/// </summary>
	public abstract class Grid
	{
		private PointF m_origin;
		private float m_primaryIncrement = 1.0f;
		private int m_primaryToSecondaryRatio = 1;
		private int m_secondaryToTertiaryRatio = 1;
		private GridDrawStyle m_activeStyle;
		private GridDrawStyle m_inactiveStyle;

		protected Grid(PointF origin)
		{
			m_origin = origin;
			// Each grid copies the guide preferences as they stand when it is made.
			m_activeStyle = new GridDrawStyle(GuidePreferences.ActiveLinearStyle, GuidePreferences.ActivePointStyle);
			m_inactiveStyle = new GridDrawStyle(GuidePreferences.InactiveLinearStyle, GuidePreferences.InactivePointStyle);
		}

		public float PrimaryIncrement
		{
			get { return m_primaryIncrement; }
			set { m_primaryIncrement = value; }
		}

		/// <summary>Secondary cells per primary cell; 1 or less means no secondary level.</summary>
		public int PrimaryToSecondaryRatio
		{
			get { return m_primaryToSecondaryRatio; }
			set { m_primaryToSecondaryRatio = value; }
		}

		/// <summary>Tertiary cells per secondary cell; 1 or less means no tertiary level.</summary>
		public int SecondaryToTertiaryRatio
		{
			get { return m_secondaryToTertiaryRatio; }
			set { m_secondaryToTertiaryRatio = value; }
		}

		/// <summary>Draws the grid into a feedback layer with its active or inactive style.</summary>
		public void DrawForFeedback(Layer layer, bool isActive)
		{
			Draw(layer, isActive ? m_activeStyle : m_inactiveStyle);
		}

		protected abstract void Draw(Layer layer, GridDrawStyle style);

		/// <summary>Offers the grid points near the finder's mouse point to the finder.</summary>
		public abstract void FindPoint(Guide guide, GuidedPointFinder finder);

		/// <summary>Moves local grid points to drawing coordinates, in place.</summary>
		protected void LocalToDrawingPoints(PointF[] points)
		{
			for (int i = 0; i < points.Length; ++i)
			{
				points[i].X += m_origin.X;
				points[i].Y += m_origin.Y;
			}
		}

		protected PointF DrawingToLocalPoint(PointF point)
		{
			return new PointF(point.X - m_origin.X, point.Y - m_origin.Y);
		}
	}

	/// <summary>
	/// The line and point styles of the three grid levels.
	/// </summary>
	public class GridDrawStyle
	{
		private LinearItemFeedbackStyle[] m_linear = new LinearItemFeedbackStyle[3];
		private PointItemFeedbackStyle[] m_point = new PointItemFeedbackStyle[3];

		/// <summary>Every level starts as a copy of the given styles.</summary>
		public GridDrawStyle(LinearItemFeedbackStyle linearStyle, PointItemFeedbackStyle pointStyle)
		{
			for (int i = 0; i < 3; ++i)
			{
				m_linear[i] = linearStyle.CreateClone();
				m_point[i] = pointStyle.CreateClone();
			}
		}

		public LinearItemFeedbackStyle PrimaryLinearStyle { get { return m_linear[0]; } }
		public LinearItemFeedbackStyle SecondaryLinearStyle { get { return m_linear[1]; } }
		public LinearItemFeedbackStyle TertiaryLinearStyle { get { return m_linear[2]; } }
		public PointItemFeedbackStyle PrimaryPointStyle { get { return m_point[0]; } }
		public PointItemFeedbackStyle SecondaryPointStyle { get { return m_point[1]; } }
		public PointItemFeedbackStyle TertiaryPointStyle { get { return m_point[2]; } }
	}
}
