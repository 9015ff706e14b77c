/*
 * Restricts a control collection so that adding anything but a GroupPanel throws, unless
 * IgnoreInvalidControls is switched on. With that switch on, any non-null control is accepted.
 */
using System;
using System.Windows.Forms;
using Bentley.UI.Drawing;

using Bentley.UI.Threading;

namespace Bentley.UI.Controls.WinForms.GroupPanel
	{
	/// <summary>
	/// Control collection that only accepts <see cref="GroupPanel"/> controls unless invalid controls are ignored.
	/// </summary>
	public sealed class GroupPanelContainerControlCollection : Control.ControlCollection
		{
		private bool m_ignoreInvalidControls;
		internal bool IgnoreInvalidControls
			{
			get { return m_ignoreInvalidControls; }
			set { m_ignoreInvalidControls = value; }
			}

		public GroupPanelContainerControlCollection(Control owner) : base(owner) 
			{
			// Starts strict.
			m_ignoreInvalidControls = false;
			}

		public override void Add(Control value)
			{
			// A null is dropped before the type check, so it never throws, even when the
			// collection is strict.
			if(null == value)
				return;

			if(!IgnoreInvalidControls && !(value is GroupPanel))
				throw new InvalidOperationException("Only GroupPanel controls can be added to this control collection.");

			base.Add(value);
			}
		}	
	}
