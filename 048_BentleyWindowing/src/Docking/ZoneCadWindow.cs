using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Base for windows that resize themselves to follow their content; derived classes supply the
	/// actual size update and a minimum dimension.
	/// </summary>
	public abstract class ZoneCadWindow : ZoneWindow
	{
		private string	_cadZoneExtraName = "";

		protected ZoneCadWindow( WindowManager manager, string cadZoneExtraName )
			: base(manager)
		{
			_cadZoneExtraName = cadZoneExtraName;
		}

		internal String CadZoneExtraName
		{
			get { return _cadZoneExtraName; }
		}
		
		/// <summary>
		/// Method that each derived class must implement to handle
		///  the updating of the size of the parent.
		/// </summary>
		protected abstract void InternalUpdateSize();

		/// <summary>
		/// The minimum size that the cad zone is allowed to be shrunk by its child controls
		/// </summary>
		protected abstract int MinimumDimension { get; }

		/// <summary>
		/// Keeps everything synched
		///  as we resize the whole thing.
		/// </summary>
		/// <param name="newSize"></param>
		private void UpdateSize(Size newSize)
		{
            // keeps track if any sides got resized and need the internal update silently
            bool bChanged = false;
			// The docking manager fights for dock space, so keep the parent big enough if we're resizing a bit
			if (Width != newSize.Width)
			{
				Width = newSize.Width;
                bChanged = true;
			}
			else if (Height != newSize.Height)
			{
				Height = newSize.Height;
                bChanged = true;
            }

            // InternalUpdateSize runs only when a dimension actually changed, so setting the same
            // size does not re-enter layout.
            if ( bChanged )
                InternalUpdateSize();
		}
    }
}
