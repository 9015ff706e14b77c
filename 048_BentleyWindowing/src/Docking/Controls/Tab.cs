/*
 * Holds one tab's caption, hosted control, image source, icon and visual state. Each setter except
 * StartFocus compares the old and new values. Only when they differ does it store the new value
 * and raise PropertyChanged with the property kind and the previous value. StartFocus is stored
 * without any notification.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	public class Tab
	{
		public event TabPropertyChangeEventHandler PropertyChanged;

		private string _caption;
		private Control _control;
		private int _imageIndex;
		private ImageList _imageList;
		private Icon _icon;
		private bool _selected;
		private bool _hot;
		private Control _startFocus;
		private int _gap;

		public Tab(string caption, Control control)
		{
			InternalConstruct(caption, control, null, -1, null);
		}

		public Tab(string caption, Control control, Icon icon)
		{
			InternalConstruct(caption, control, null, -1, icon);
		}

		/// <summary>
		/// Both constructors pass no ImageList and image index -1. They also reset selection, hot
		/// state, gap and start focus, so a new tab starts unselected and not hot.
		/// </summary>
		protected void InternalConstruct
		(
			 string caption,
			 Control control,
			 ImageList imageList,
			 int imageIndex,
			 Icon icon)
		{
			_caption = caption;
			_control = control;
			_imageIndex = imageIndex;
			_imageList = imageList;
			_icon = icon;
			_selected = false;
			_hot = false;
			_startFocus = null;
			_gap = 0;
		}

		public string Caption
		{
			get	{ return _caption; }
			set	
			{ 
				// Strings compare by value, so assigning an equal caption raises nothing.
				if 
				(
					_caption != value
				)
				{
					string oldValue = _caption;
					_caption = value;
					OnPropertyChanged(TabProperty.Caption, oldValue);
				}
			}
		}

		public Control Control
		{
			get { return _control; }
			set 
			{
				if
				(
					_control != value
				)
				{
					Control oldValue = _control;
					_control = value; 
					OnPropertyChanged(TabProperty.Control, oldValue);
				}
			}
		}

		public int ImageIndex
		{
			get {return _imageIndex;}
			set 
			{
				if
				(
					_imageIndex != value
				)
				{
					int oldValue = _imageIndex;
					_imageIndex = value;
					OnPropertyChanged(TabProperty.ImageIndex, oldValue);
				}
			}
		}

		public ImageList ImageList
		{
			get {return _imageList;}
			set 
			{
				if
				(
					_imageList != value
				)
				{
					ImageList oldValue = _imageList;
					_imageList = value;
					OnPropertyChanged(TabProperty.ImageList, oldValue);

				}
			}
		}

		public Icon Icon
		{
			get {return _icon;}
			set 
			{
				// Icon compares by reference, as do Control and ImageList, so a distinct but
				// identical object still raises PropertyChanged.
				if
				(
					_icon != value
				)
				{
					Icon oldValue = _icon;
					_icon = value;
					OnPropertyChanged(TabProperty.Icon, oldValue);
				}
			}
		}

		public bool Selected
		{
			get { return _selected; }
			set 
			{ 
				if
				(
					_selected != value
				)
				{
					bool oldValue = _selected;
					_selected = value;
					OnPropertyChanged(TabProperty.Selected, oldValue);
				}
			}
		}

		public bool Hot
		{
			get { return _hot; }
			set 
			{ 
				if
				(
					_hot != value
				)
				{
					bool oldValue = _hot;
					_hot = value;
					OnPropertyChanged(TabProperty.Hot, oldValue);
				}
			}
		}
			
		public int Gap
		{
			get
			{
				return _gap;
			}
			set
			{
				if (_gap != value)
				{
					int oldValue = _gap;
					_gap = value;
					OnPropertyChanged(TabProperty.Gap, oldValue);
				}
			}
		}

		public Control StartFocus
		{
			get
			{
				return _startFocus;
			}
			set
			{
				_startFocus = value;
			}
		}

		/// <summary>
		/// Ints and bools are boxed into OldValue; the event fires after the field already holds
		/// the new value.
		/// </summary>
		private void OnPropertyChanged(TabProperty prop, object oldValue)
		{
			if (null != PropertyChanged)
				PropertyChanged(this, new TabPropertyChangeEventArgs(this, prop, oldValue));
		}
	}
}
