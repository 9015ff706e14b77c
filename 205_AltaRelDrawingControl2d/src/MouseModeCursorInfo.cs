/*
 * Pairs a cursor with a flag saying whether the holder owns it, the cursor being either given
 * directly or loaded from an assembly's manifest resource.
 */
using System.Windows.Forms;
using System.Reflection;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Structure specifying what Cursor (if any) a mouse mode
	/// is to use.
	/// </summary>
	public struct MouseModeCursorInfo
	{
		internal Cursor m_cursor;
		internal bool m_ownsCursor;

		public MouseModeCursorInfo(Cursor cursor, bool ownsCursor)
		{
			m_cursor = cursor;
			m_ownsCursor = ownsCursor;
		}

		public MouseModeCursorInfo(Assembly assemblyLoad, string cursorName)
		{
			m_cursor = null;
			m_ownsCursor = false;
            System.IO.Stream str = assemblyLoad.GetManifestResourceStream(cursorName);
			if(str != null)
			{
		        Cursor cur = new Cursor(str);
		        if(cur != null)
		        {
		            m_cursor = cur;
		            m_ownsCursor = true;
		        }
		    }

		    if(m_cursor == null)
		    {
		    	// A missing resource falls back to the system arrow cursor, with ownership left
		    	// false because that cursor is shared.
		    	m_cursor = Cursors.Arrow;
		    }
		}
	}
}
