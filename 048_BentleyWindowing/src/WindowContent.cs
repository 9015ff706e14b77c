using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Bentley.Windowing.Docking;

namespace Bentley.Windowing
{
	/// <summary>
	/// A control managed by the WindowManager as a dockable panel or toolbar: its id, caption, sizes
	/// and docking permissions. The zone showing it is found through the control's parents.
	/// </summary>
	public class WindowContent
	{
		/// <summary>
		/// Last known placement of every content id, filled while a layout is loaded and when zones
		/// are saved, and written at the end of a saved layout. Shared by the process, like the zones.
		/// </summary>
		private static Hashtable s_zoneInfo = new Hashtable();

		private Control _content;
		private object _id;
		private string _caption;
		private WindowContentType _contentType;
		private ContentSize _sizeInfo;
		private FormBorderStyle _formBorderStyle = FormBorderStyle.Sizable;
		private Size _minimumSize;
		private Icon _icon;
		private bool _closeable = true;

		public event EventHandler MinimumSizeChanged;
		public event ContentCloseEventHandler Closing;
		public event ContentTabActivationChangedHandler ContentTabActivationChanged;

		/// <summary>
		/// An empty horizontal or vertical size takes the control's current size; the floating size
		/// starts as the control's size, or the horizontal size when the control has none.
		/// </summary>
		public WindowContent(Control content, object id, string caption, WindowContentType contentType, Size horizontalSize, Size verticalSize)
		{
			if (content == null)
				throw new ArgumentNullException("content");
			_content = content;
			_id = id;
			_caption = caption;
			_contentType = contentType;
			if (horizontalSize.IsEmpty)
				horizontalSize = content.Size;
			if (verticalSize.IsEmpty)
				verticalSize = content.Size;
			_sizeInfo = new ContentSize(horizontalSize, verticalSize, content.Size.IsEmpty ? horizontalSize : content.Size);
			_minimumSize = content.MinimumSize;
			CanAutoHide = Undockable = CanDockHorizontally = CanDockVertically = true;
		}

		public Control Content { get { return _content; } }
		public object Id { get { return _id; } }
		public WindowContentType ContentType { get { return _contentType; } }
		public ContentSize SizeInfo { get { return _sizeInfo; } }

		/// <summary>The zone showing this content, or null while it is shown nowhere.</summary>
		public ZoneContent Zone { get { return ZoneContent.FindZoneContent(_content); } }

		public string Caption
		{
			get { return _caption; }
			set
			{
				_caption = value;
				ZoneContent zone = Zone;
				if (zone != null)
				{
					zone.Text = value;
					// A tabbed host shows the caption on the zone's tab.
					if (zone.ParentZone != null)
						zone.ParentZone.SetTextForZone(zone, value);
				}
			}
		}

		public Icon Icon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				ZoneContent zone = Zone;
				if (zone != null)
				{
					zone.Icon = value;
					if (zone.ParentZone != null)
						zone.ParentZone.SetIconForZone(zone, value);
				}
			}
		}

		/// <summary>Border style of the host form while the content floats.</summary>
		public FormBorderStyle FormBorderStyle
		{
			get { return _formBorderStyle; }
			set { _formBorderStyle = value; }
		}

		/// <summary>Starts as the control's minimum size; setting it grows the zones that show it.</summary>
		public Size MinimumSize
		{
			get { return _minimumSize; }
			set
			{
				_minimumSize = value;
				if (MinimumSizeChanged != null)
					MinimumSizeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>The same minimum applies to every kind of request.</summary>
		public Size GetMinimumSize(MinimumSizeType type)
		{
			return _minimumSize;
		}

		public bool CanAutoHide { get; set; }
		public bool Undockable { get; set; }
		public bool CanDockHorizontally { get; set; }
		public bool CanDockVertically { get; set; }
		public bool CanDockInCenter { get; set; }
		/// <summary>A floating host of this content turns half transparent while the mouse is away.</summary>
		public bool EnableTransparency { get; set; }
		/// <summary>A floating host of this content rolls up to its caption while the mouse is away.</summary>
		public bool CanRollUpFloating { get; set; }

		public bool Closeable
		{
			get { return _closeable; }
			set
			{
				_closeable = value;
				ZoneContent zone = Zone;
				if (zone != null)
					zone.InvalidateCaption();
			}
		}

		public bool Tabbed
		{
			get
			{
				ZoneContent zone = Zone;
				return zone != null && zone.ParentZone != null && zone.ParentZone.HostType == ZoneHostType.Tabbed;
			}
		}

		public bool Active
		{
			get
			{
				ZoneContent zone = Zone;
				return zone != null && zone.IsActiveZone;
			}
		}

		/// <summary>True when the window holding the content is minimized.</summary>
		public bool Minimized
		{
			get
			{
				ZoneContent zone = Zone;
				Form form = zone == null ? null : zone.FindForm();
				return form != null && form.WindowState == FormWindowState.Minimized;
			}
		}

		public bool AutoHideCollapsed
		{
			get
			{
				ZoneContent zone = Zone;
				return zone != null && zone.Unpinned && zone.AutoHideState == AutoHideState.UnpinnedCollapsed;
			}
		}

		public bool AutoHideExpanded
		{
			get
			{
				ZoneContent zone = Zone;
				return zone != null && zone.Unpinned && zone.AutoHideState == AutoHideState.UnpinnedExpanded;
			}
		}

		public void AutoHideExpand()
		{
			ZoneContent zone = Zone;
			if (zone != null)
				zone.Expand();
		}

		public void AutoHideCollapse()
		{
			ZoneContent zone = Zone;
			if (zone != null)
				zone.Collapse();
		}

		/// <summary>Brings the content's tab to the front and makes its zone the active one.</summary>
		public void Focus()
		{
			ZoneContent zone = Zone;
			if (zone == null)
				return;
			if (zone.ParentZone != null)
				zone.ParentZone.DisplaySelectedZone(zone);
			zone.SetActiveStatus(true);
			zone.SetFocus();
		}

		/// <summary>Closes the content as if by code rather than by the user.</summary>
		public void Close()
		{
			ZoneContent zone = Zone;
			if (zone != null)
				zone.CloseZone(false);
			else
				CloseContent(new CancelEventArgs(), false);
		}

		/// <summary>
		/// Called by the zone once its listeners have been asked. Closing disposes the content unless
		/// a Closing handler cancels or picks another action. Hide only hides the zone; Remove
		/// takes the content out of the manager and disposes its zone, and Dispose also disposes the
		/// control. The zone's placement is recorded first, so content created again with the same id
		/// returns there.
		/// </summary>
		internal void CloseContent(CancelEventArgs e, bool userAction)
		{
			if (e.Cancel)
				return;
			ContentCloseEventArgs args = new ContentCloseEventArgs(ContentCloseAction.Dispose, userAction);
			if (Closing != null)
				Closing(this, args);
			if (args.Cancel || args.Action == ContentCloseAction.Disabled)
			{
				e.Cancel = true;
				return;
			}
			ZoneContent zone = Zone;
			if (args.Action == ContentCloseAction.Hide)
			{
				if (zone != null)
					zone.Hide();
				return;
			}
			if (zone != null)
			{
				WriteZoneContentInfo();
				WindowManager manager = zone.WindowManager;
				zone.RemoveContent();
				zone.UpdateOwner(null);
				zone.Dispose();
				if (manager != null)
					manager.RemoveContent(this);
			}
			if (args.Action == ContentCloseAction.Dispose)
				_content.Dispose();
		}

		internal void OnContentTabActivationChanged(bool activated)
		{
			if (ContentTabActivationChanged != null)
				ContentTabActivationChanged(this, new ContentTabActivationChangedEventArgs(activated));
		}

		#region Placement table
		public static void CreateZoneInfoTable()
		{
			s_zoneInfo = new Hashtable();
		}

		public static void DestroyZoneInfoTable()
		{
			s_zoneInfo.Clear();
		}

		/// <summary>The recorded placement of a content id, or WindowContentZoneInfo.Empty.</summary>
		public static WindowContentZoneInfo GetContentInfo(string contentId)
		{
			WindowContentZoneInfo info = contentId == null ? null : s_zoneInfo[contentId] as WindowContentZoneInfo;
			return info ?? WindowContentZoneInfo.Empty;
		}

		/// <summary>Records a placement read from a layout; missing owner ids are Guid.Empty.</summary>
		public static void AddContentZoneInfo(string contentId, string zoneId, string dockedOwnerId, string floatingOwnerId, string autoHideOwnerId, ZoneState state)
		{
			s_zoneInfo[contentId] = new WindowContentZoneInfo(ToGuid(zoneId), ToGuid(dockedOwnerId), ToGuid(floatingOwnerId), ToGuid(autoHideOwnerId), state);
		}

		/// <summary>Records where this content's zone is now; nothing when it is shown nowhere.</summary>
		public void WriteZoneContentInfo()
		{
			ZoneContent zone = Zone;
			if (zone != null)
				s_zoneInfo[_id.ToString()] = new WindowContentZoneInfo(zone.Id, zone.DockedOwnerId, zone.FloatingOwnerId, zone.AutoHideOwnerId, zone.State);
		}

		public static void WriteContentZoneInfoToXML(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("ContentZoneInfos");
			xmlOut.WriteAttributeString("count", s_zoneInfo.Count.ToString());
			foreach (DictionaryEntry entry in s_zoneInfo)
			{
				WindowContentZoneInfo info = (WindowContentZoneInfo)entry.Value;
				xmlOut.WriteStartElement("ContentZoneInfo");
				xmlOut.WriteAttributeString("content-id", (string)entry.Key);
				xmlOut.WriteAttributeString("id", info.Id.ToString());
				xmlOut.WriteAttributeString("docked-owner-id", info.DockedOwnerId.ToString());
				xmlOut.WriteAttributeString("floating-owner-id", info.FloatingOwnerId.ToString());
				xmlOut.WriteAttributeString("autohide-owner-id", info.AutoHideOwnerId.ToString());
				xmlOut.WriteAttributeString("state", ((int)info.State).ToString());
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();
		}

		/// <summary>Reads what WriteContentZoneInfoToXML wrote; the end tag exists only with entries.</summary>
		public static void ReadContentZoneInfoFromXML(XmlTextReader xmlIn)
		{
			int count = Convert.ToInt32(xmlIn.GetAttribute("count"));
			xmlIn.ReadStartElement("ContentZoneInfos");
			for (int i = 0; i < count; i++)
			{
				AddContentZoneInfo(xmlIn.GetAttribute("content-id"), xmlIn.GetAttribute("id"),
					xmlIn.GetAttribute("docked-owner-id"), xmlIn.GetAttribute("floating-owner-id"),
					xmlIn.GetAttribute("autohide-owner-id"), (ZoneState)Convert.ToInt32(xmlIn.GetAttribute("state")));
				xmlIn.ReadStartElement("ContentZoneInfo");
			}
			if (count > 0)
				xmlIn.ReadEndElement();
		}

		private static Guid ToGuid(string value)
		{
			return string.IsNullOrEmpty(value) ? Guid.Empty : new Guid(value);
		}
		#endregion
	}
}
