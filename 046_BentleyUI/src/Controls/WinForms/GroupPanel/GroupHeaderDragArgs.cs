using System;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.GroupPanel
	{
	/// <summary>
	/// Data transferred while a group header is dragged.
	/// </summary>
	[Serializable]
	internal class GroupHeaderDragArgs
		{
        #region Private Fields

		private Guid		m_affectedGroupPanelKey;

        #endregion Private Fields


        /// <summary>
		/// Used to connect a data transfer operation to Drag and Drop entirely internally to the component collection.
		/// </summary>
		public static string DataFormatName
			{
			get 
				{ 
				// GetFormat registers the type's full name as a clipboard format on first use and
				// returns the same format afterwards, so drag sources and targets agree on the
				// name.
				DataFormats.Format format = DataFormats.GetFormat(typeof(GroupHeaderDragArgs).FullName);
				return format.Name;
				}
			}

		public Guid AffectedGroupPanelKey
			{
			get { return m_affectedGroupPanelKey; }
			}

		public GroupHeaderDragArgs(GroupPanel affectedGroupPanel)
			{
			// Only the panel's Guid is carried, not the control, so the drop side must resolve it
			// through the manager; a null panel throws here.
			m_affectedGroupPanelKey = affectedGroupPanel.ID;
			}
		}
	}
