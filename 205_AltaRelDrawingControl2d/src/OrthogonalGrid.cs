/*
 * Builds an axis-aligned lattice around the grid origin, spaced by PrimaryIncrement, with optional
 * secondary and tertiary subdivisions set by the two ratios. Draw works in grid-local coordinates
 * and emits its output in three tiers. Line segments go to the layer first, tertiary then
 * secondary then primary, and dots follow. Every point array is mapped through
 * LocalToDrawingPoints just before it is added. FindPoint finds the primary cell under the mouse
 * and hands its four corners to GuidedPointFinder.TestQuadEdges, which snaps to corners and then
 * to subdivision points inside the cell.
 */
using System;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// An orthogonal Grid has an orthogonal coordinate system with
	/// regularly spaced grid lines parallel to each of the axes.
	/// </summary>
	/// 
	public class  OrthogonalGrid : Grid
	{
		/// <summary>
		/// These are the number of primary increments the grid reaches on the negative and positive
		/// side of the origin along X. The Y pair works the same way, so each axis spans neg + pos
		/// cells.
		/// </summary>
		private int m_pointsNegX; 
		private int m_pointsPosX; 
		private int m_pointsNegY; 
		private int m_pointsPosY; 

		/// <summary>
		/// This grid extends only toward positive X and Y. For example, pointsX = 4 puts vertical
		/// primary lines at 0 through 4 increments.
		/// </summary>
		public OrthogonalGrid(System.Drawing.PointF origin, float primaryIncrement,
								 int pointsX,      int pointsY)
							 : base(origin)
		{
			PrimaryIncrement = primaryIncrement; 
			m_pointsNegX = 0; 
			m_pointsPosX = pointsX; 
			m_pointsNegY = 0; 
			m_pointsPosY = pointsY; 
		}
		
		public OrthogonalGrid(PointF origin, float primaryIncrement, 
								int pointsNegX, int pointsPosX, 
								int pointsNegY, int pointsPosY)
							 : base(origin)
		{
			PrimaryIncrement = primaryIncrement; 
			m_pointsNegX = pointsNegX; 
			m_pointsPosX = pointsPosX; 
			m_pointsNegY = pointsNegY; 
			m_pointsPosY = pointsPosY; 
		}

		protected override void Draw(Layer layer, GridDrawStyle style)
		{
			// This is the number of primary lines per axis, counting the one through the origin.
			// For example, neg 2 and pos 3 give 6 lines spanning -2*incr to 3*incr.
			int divX = 1 + m_pointsNegX + m_pointsPosX; 
			int divY = 1 + m_pointsNegY + m_pointsPosY; 
			float incr = PrimaryIncrement; 
			float minY = -m_pointsNegY * incr; 
			float maxY =  m_pointsPosY * incr; 
			float minX = -m_pointsNegX * incr; 
			float maxX =  m_pointsPosX * incr; 

			bool primary = style.PrimaryLinearStyle.Enabled; 
			// A finer tier of lines needs the coarser tier enabled and a ratio above 1, so
			// tertiary lines are drawn only when secondary and primary lines are too.
			bool secondary = primary && style.SecondaryLinearStyle.Enabled && 
								PrimaryToSecondaryRatio > 1; 
			bool tertiary = secondary && style.TertiaryLinearStyle.Enabled && 
								SecondaryToTertiaryRatio > 1; 

			int cutTotal;
			if (tertiary)
			{
				int ratio1 = PrimaryToSecondaryRatio; 
				int ratio2 = SecondaryToTertiaryRatio; 
				// nOldDivs is the number of tertiary steps in one primary cell.
				int nOldDivs = ratio1 * ratio2; 

				float newIncr = incr / nOldDivs; 

				if (divY > 1 && divX > 2)
				{
					PointF[] vPt1 = new PointF[(divX - 1) * ratio1 * (ratio2 - 1) * 2]; 
	 
					cutTotal = 0;
					for (int i = -m_pointsNegX; i < m_pointsPosX; ++i)
					{
						float x1 = i * incr; 
					
						for (int j = 1; j < nOldDivs; ++j)
						{
							// Multiples of ratio2 fall on secondary lines, which the secondary
							// block draws, so they are skipped here. That leaves ratio1*(ratio2-1)
							// lines per cell. For example, ratios 2 and 5 keep j = 1..9 except 5,
							// which is 8 lines and matches the array size.
							if (j % ratio2 == 0)
								continue; 
 
							float deltaY = j * newIncr; 
							float y = x1 + deltaY; 
						
							// Each line takes two consecutive entries, its endpoints at minY and
							// maxY, so cutTotal advances by two per line.
							vPt1[cutTotal].X = y;
							vPt1[cutTotal].Y = minY;
							++cutTotal; 

							vPt1[cutTotal].X = y;
							vPt1[cutTotal].Y = maxY;
							++cutTotal; 
						}
					}
 
					// The points are built in grid-local coordinates and converted to drawing
					// coordinates only here, just before the layer receives them.
					LocalToDrawingPoints(vPt1); 
					layer.AddLines(this, style.TertiaryLinearStyle.Pen, vPt1);
				}

				if (divX > 1 && divY > 2)
				{
					PointF[] vPt2 = new PointF[(divY - 1) * ratio1 * (ratio2 - 1) * 2]; 
					
					cutTotal = 0;
					for (int i = -m_pointsNegY; i < m_pointsPosY; ++i)
					{
						float y1 = i * incr; 
						
						for (int j = 1; j < nOldDivs; ++j)
						{
							if (j % ratio2 == 0)
								continue; 
 
							float deltaY = j * newIncr;
							float x = y1 + deltaY; 
						
							vPt2[cutTotal].X = minX;
							vPt2[cutTotal].Y = x;
							++cutTotal;

							vPt2[cutTotal].X = maxX;
							vPt2[cutTotal].Y = x;
							++cutTotal;
						}
					}
				
					LocalToDrawingPoints(vPt2);
					layer.AddLines(this, style.TertiaryLinearStyle.Pen, vPt2);
				}

			}

			if (secondary)
			{
				int ratio1 = PrimaryToSecondaryRatio; 
				float newIncr = incr / ratio1; 
 
				if (divY > 1 && divX > 2)
				{
					// Each primary cell holds ratio1 - 1 interior secondary lines, with two
					// endpoints apiece.
					PointF[] vPt1 = new PointF[(divX - 1) * (ratio1 - 1) * 2]; 
	 
					cutTotal = 0;
					for (int i = -m_pointsNegX; i < m_pointsPosX; ++i)
					{
						float x1 = i * incr; 
					
						for (int j = 1; j < ratio1; ++j)
						{
							float deltaY = j * newIncr; 
							float y = x1 + deltaY; 
						
							vPt1[cutTotal].X = y;
							vPt1[cutTotal].Y = minY;
							++cutTotal; 

							vPt1[cutTotal].X = y;
							vPt1[cutTotal].Y = maxY;
							++cutTotal; 
						}
					}
 
					LocalToDrawingPoints(vPt1); 
					layer.AddLines(this, style.SecondaryLinearStyle.Pen, vPt1);
				}

				if (divX > 1 && divY > 2)
				{
					PointF[] vPt2 = new PointF[(divY - 1) * (ratio1 - 1) * 2]; 
					
					cutTotal = 0;
					for (int i = -m_pointsNegY; i < m_pointsPosY; ++i)
					{
						float y1 = i * incr; 
						
						for (int j = 1; j < ratio1; ++j)
						{
							float deltaY = j * newIncr;
							float x = y1 + deltaY; 
						
							vPt2[cutTotal].X = minX;
							vPt2[cutTotal].Y = x;
							++cutTotal;

							vPt2[cutTotal].X = maxX;
							vPt2[cutTotal].Y = x;
							++cutTotal;
						}
					}
				
					LocalToDrawingPoints(vPt2);
					layer.AddLines(this, style.SecondaryLinearStyle.Pen, vPt2);
				}
			}

			if (primary)
			{
				if (divY > 1)
				{
					PointF[] vPt1 = new PointF[divX * 2]; 

					cutTotal = 0;
					// The bound is inclusive, so divX lines are produced, including both outer
					// edges.
					for (int i = -m_pointsNegX; i <= m_pointsPosX; ++i)
					{
						float y = i * incr; 
						
						vPt1[cutTotal].X = y;
						vPt1[cutTotal].Y = minY;
						++cutTotal;

						vPt1[cutTotal].X = y;
						vPt1[cutTotal].Y = maxY;
						++cutTotal;
					}

					LocalToDrawingPoints(vPt1);
					layer.AddLines(this, style.PrimaryLinearStyle.Pen, vPt1);
				}

				if (divX > 1)
				{
					PointF[] vPt2 = new PointF[divY * 2]; 
					
					cutTotal = 0;
					for (int i = -m_pointsNegY; i <= m_pointsPosY; ++i)
					{
						float x = i * incr; 
					
						vPt2[cutTotal].X = minX;
						vPt2[cutTotal].Y = x;
						++cutTotal;

						vPt2[cutTotal].X = maxX;
						vPt2[cutTotal].Y = x;
						++cutTotal;
					}

					LocalToDrawingPoints(vPt2);
					layer.AddLines(this, style.PrimaryLinearStyle.Pen, vPt2);
				}
			}
			
			// The dot tiers are chosen independently of the line flags, so dots can appear at a
			// tier whose lines are off.
			primary = style.PrimaryPointStyle.Enabled;
			secondary = style.SecondaryPointStyle.Enabled && PrimaryToSecondaryRatio > 1; 
			tertiary = style.TertiaryPointStyle.Enabled && SecondaryToTertiaryRatio > 1;

			if (primary || secondary || tertiary)
			{
				PointF[] vPt1 = null;
				PointF[] vPt2 = null;
				PointF[] vPt3 = null;

				int nPt1 = 0;
				int nPt2 = 0;
				int nPt3 = 0;
				// This ends up as the number of finest-lattice steps per primary increment, and
				// the loop below walks that finest lattice.
				int ratioToBiggestDiv = 1;  // default for non-existent secondary grid

				if (primary)
				{
					nPt1 = divX * divY; 
					vPt1 = new PointF[nPt1]; 
				}

				if (secondary)
				{
					ratioToBiggestDiv = PrimaryToSecondaryRatio; 
					// This is all lattice points at secondary spacing minus those already counted
					// as primary. For example, divX = divY = 3 with ratio 2 gives 5*5 - 9 = 16.
					nPt2 = ((divX - 1) * ratioToBiggestDiv + 1) * 
						   ((divY - 1) * ratioToBiggestDiv + 1) - nPt1; 
					vPt2 = new PointF[nPt2];
				}

				if (tertiary)
				{
					ratioToBiggestDiv = PrimaryToSecondaryRatio * SecondaryToTertiaryRatio; 
					nPt3 = ((divX - 1) * ratioToBiggestDiv + 1) * 
						   ((divY - 1) * ratioToBiggestDiv + 1) - nPt2;
					vPt3 = new PointF[nPt3];
				}

				float ratio = 1.0f / ratioToBiggestDiv; 

				int nVertices1 = 0; 
				int nVertices2 = 0; 
				int nVertices3 = 0; 
				PointF pt;
				pt = new PointF();
				bool primaryOnly = primary && !secondary && !tertiary; 

				for (int j = -m_pointsNegX * ratioToBiggestDiv; 
					 j <= m_pointsPosX * ratioToBiggestDiv; ++j)
				{
					pt.X = j * incr * ratio; 
					
					for (int k = -m_pointsNegY * ratioToBiggestDiv; 
						 k <= m_pointsPosY * ratioToBiggestDiv; ++k)
					{
						pt.Y = k * incr * ratio; 

						// C# remainders are zero at exact multiples even for negative indices (-4
						// % 2 == 0), so points left of or below the origin are classified the same
						// way as the rest.
						if (primaryOnly || (primary && 
							j % ratioToBiggestDiv == 0 && k % ratioToBiggestDiv == 0))
						{
							vPt1[nVertices1++] = pt;
						}
						else if (secondary && (!tertiary || (j % 
							SecondaryToTertiaryRatio == 0 && k % 
							SecondaryToTertiaryRatio == 0)))
						{
							vPt2[nVertices2++] = pt;
						}
						else // tertiary
						{
							vPt3[nVertices3++] = pt;
						}
					}
				}

				if (primary)
				{
					LocalToDrawingPoints(vPt1);
					layer.AddDots(this, style.PrimaryPointStyle.BrushId, 
						style.PrimaryPointStyle.Style, vPt1);
				}

				if (secondary)
				{
					LocalToDrawingPoints(vPt2);
					layer.AddDots(this, style.SecondaryPointStyle.BrushId, 
						style.SecondaryPointStyle.Style, vPt2);
				}

				if (tertiary)
				{
					LocalToDrawingPoints(vPt3);
					layer.AddDots(this, style.TertiaryPointStyle.BrushId, 
						style.TertiaryPointStyle.Style, vPt3);
				}
			}
		}

		//
		// ItemInLayer member function overrides
		//
		public override void FindPoint(Guide guide, GuidedPointFinder finder)
		{
			// The mouse point is taken into local coordinates, so a cell index is just the floor
			// of a coordinate divided by the increment.
			PointF pt = DrawingToLocalPoint(finder.MousePoint); 
			
			int i1, i2, j1, j2;
			PointF[] vPt = new PointF[] 
				{ new PointF(), new PointF(), new PointF(), new PointF() };

			// For example, with increment 10, X = 23 and pos 5, i1 is 2 and i2 is 3, giving edges
			// at 20 and 30. Outside the range, both indices clamp to the same boundary line, which
			// collapses the quad along that axis; X = 50 or more gives i1 = i2 = 5.
			i1 = (int)Math.Floor(pt.X / PrimaryIncrement); 
			if (i1 < -m_pointsNegX)
			{
				i1 = i2 = -m_pointsNegX;
			}
			else if (i1 >= m_pointsPosX) 
			{
				i1 = i2 = m_pointsPosX;
			}
			else
			{
				i2 = i1 + 1;
			}
			// The corners are laid out as 0=(i1,j1), 1=(i1,j2), 2=(i2,j1), 3=(i2,j2). SubDivideBox
			// treats 0-2/1-3 and 0-1/2-3 as opposite edge pairs, and TestQuadEdges compares
			// corners 0 and 3 to detect a collapsed quad.
			vPt[0].X = vPt[1].X = i1 * PrimaryIncrement;
			vPt[2].X = vPt[3].X = i2 * PrimaryIncrement;

			j1 = (int)Math.Floor(pt.Y / PrimaryIncrement); 
			if (j1 < -m_pointsNegY)
			{
				j1 = j2 = -m_pointsNegY;
			}
			else if (j1 >= m_pointsPosY) 
			{
				j1 = j2 = m_pointsPosY;
			}
			else
			{
				j2 = j1 + 1;
			}
			vPt[0].Y = vPt[2].Y = j1 * PrimaryIncrement;
			vPt[1].Y = vPt[3].Y = j2 * PrimaryIncrement;
			LocalToDrawingPoints(vPt);
			// The two ratios become subdivision counts. The corners are tested first, then the
			// edges are split PrimaryToSecondaryRatio ways, then the narrowed quad is split
			// SecondaryToTertiaryRatio ways.
			finder.TestQuadEdges(guide, vPt, PrimaryToSecondaryRatio, 
				SecondaryToTertiaryRatio); 
		}
	}
}
