using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using System.Drawing;

namespace Bentley.DesignSync.Controls
{

    /// <summary>
    /// Differencing plugins use this interface to make tab pages and settings forms.
    /// </summary>
    public interface ITabPagePlugin
    { 
        /// <summary>
        /// Get the tab pages of a control plugin;
        /// may be more than one in a plugin 
        /// </summary>
        IList<TabPage> TabPages { get; }
        /// <summary>
        /// Get or set RowHighlightColor
        /// this allows the plugin to tell the host the highlight color of the rows that are modified;
        /// the host changes the highlighting of the rows accordingly
        /// </summary>
        Color? RowHighlightColor { get; set; }
        /// <summary>
        /// Call initialize with the parent differencing control before making tabpages
        /// </summary>
        /// <param name="differencingControl"></param>
        void Initialize(IDifferencingControlBase differencingControl);
        /// <summary>
        /// Ask the plugin to accept changes.
        /// </summary>
        void AcceptChanges();
        /// <summary>
        /// Ask the plugin to reject changes.
        /// </summary>
        void RejectChanges();
        /// <summary>
        /// Close the control(s).
        /// </summary>
        void Close();
        /// <summary>
        /// This is called when the Selection changes
        /// </summary>
        /// <param name="diffItems"></param>
        void SelectionChanged(IList<IObjectStatus> diffItems);
        /// <summary>
        /// This is called when the Selection cleared
        /// </summary>
        void SelectionCleared();
        /// <summary>
        /// Get the options form tab page for this plugin
        /// </summary>
        TabPage SettingsFormTabPage { get;  }
        /// <summary>
        /// Ask the options form tab page plugin to save its changes
        /// </summary>
        void SettingsForm_SaveChanges();
        /// <summary>
        /// Ask the options form tab page plugin to cancel its changes
        /// </summary>
        void SettingsForm_CancelChanges(); 
    }

}
