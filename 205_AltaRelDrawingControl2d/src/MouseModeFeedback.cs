using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Base class for optional mouse feedback objects
	/// for user input modes.  The object must create,
	/// control and abandon any cursor it is going to uses.
	/// </summary>
	internal abstract class MouseArea
	{
		/// <summary>
		/// Draw this object onto the screen
		/// </summary>
		/// <param name="layer">Layer to draw input into</param>
		public abstract void Draw(Layer layer);
	}

	/// <summary>
	/// A rubber-band box in screen pixels that is anchored at the press point and clamped to the
	/// control's client area.
	/// </summary>
	internal class MouseBox : MouseArea
	{
		Size m_limit;
		Rectangle m_rectBox;
		Point m_origin;

		public MouseBox(Point origin, Size sizeLimit)
		{
			m_rectBox.X = origin.X;
			m_rectBox.Y = origin.Y;
			m_rectBox.Width = m_rectBox.Height = 0;
			m_limit = sizeLimit;

			/* We always want to stay inside the fringe - so the box doesn't start to seem
			 * as though it might get clipped as it reaches the edge*/
			m_limit.Width -= 1;
			m_limit.Height -= 1;
			
			m_origin = origin;
		}

		public Rectangle Box
		{
			get { return m_rectBox; }
		}

		internal bool SetBox(Point newPoint, ref bool clipped)
		{
			clipped = false;
			Rectangle rectBox = new Rectangle();
			int origX = m_origin.X, origY = m_origin.Y;
			int newX = newPoint.X, newY = newPoint.Y;

			/* Make sure box resize to within drawing area 
			 * - means we can't select outside the CAD screen */
			if(newX < 0)
			{
				newX = 0;
				clipped = true;
			}
			else if(newX > m_limit.Width)
			{
				newX = m_limit.Width;
				clipped = true;
			}

			if(newY < 0)
			{
				newY = 0;
				clipped = true;
			}
			else if(newY > m_limit.Height)
			{
                newY = m_limit.Height;
                clipped = true;
			}

			// The rectangle is normalised, so the width and height are never negative whichever
			// way the mouse is dragged.
			if(newX < origX)
			{
				rectBox.X = newX;
				rectBox.Width = origX - newX;
			}
			else
			{
				rectBox.X = origX;
				rectBox.Width = newX - origX;
			}

			if(newY < origY)
			{
				rectBox.Y = newY;
				rectBox.Height = origY - newY;
			}
			else
			{
				rectBox.Y = origY;
				rectBox.Height = newY - origY;
			}

			// The return value tells the caller whether a redraw is needed. clipped reports
			// separately whether the point was pulled inside the limits.
			if(m_rectBox != rectBox)
			{
				m_rectBox = rectBox;
				return true;
			}
			else
			{
				return false;
			}
		}

		public override void Draw(Layer layer)
		{
			// This works only during a layer build, because AddScreenBox is ignored at any other
			// time.
			layer.AddScreenBox(m_rectBox);
		}
	}

	/// <summary>
	/// Optional mouse feedback
	/// </summary>
	public class MouseModeFeedback 
	{
		bool m_isActive;

		public MouseModeFeedback()
		{
			m_isActive = false;
		}

		internal virtual void Activate()
		{
			m_isActive = true;
		}

		internal virtual void DeActivate()
		{
			m_isActive = false;
		}

		/// <summary>
		/// Is this feedback object currently active?
		/// </summary>
		internal bool IsActive
		{
			get { return m_isActive;  }
		}

        /// <summary>
        /// Does this currently have any feedback to
        /// draw?
        /// </summary>
        protected internal virtual bool HasFeedbackToDraw
        {
        	get { return false; }
        }

		/// <summary>
		/// Draw this object onto the screen
		/// </summary>
		/// <param name="layer">Layer to draw input into</param>
		protected internal virtual void Draw(Layer layer)
		{
		}
	}

	/// <summary>
	/// Feedback that draws its MouseArea only while active. A null area means there is nothing to
	/// draw.
	/// </summary>
	class MouseAreaFeedback : MouseModeFeedback
	{
		MouseArea m_mouseArea;

		public MouseAreaFeedback(MouseArea mouseArea)
		{
			m_mouseArea = mouseArea;
		}

		protected internal override void Draw(Layer layer)
		{
			if(m_mouseArea != null)
				m_mouseArea.Draw(layer);
		}

        /// <summary>
        /// Does this currently have any feedback to
        /// draw?
        /// </summary>
        protected internal override bool HasFeedbackToDraw
        {
			get { return IsActive && m_mouseArea != null; }
        }
	}
}
