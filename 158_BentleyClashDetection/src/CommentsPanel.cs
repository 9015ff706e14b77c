/*
 * Builds the comments area of the viewer inside a host panel. A container filling the host uses
 * the horizontal pop-out layout and holds one group panel. That panel's content is an EC grid with
 * paging, filter, row numbers and the modified marker turned off. Layout on the host and the
 * container stays suspended while the children are added.
 */
namespace Bentley.ClashDetection
{
    using System.Windows.Forms;

    using Bentley.EC.Controls;
    using Bentley.UI.Controls.WinForms;
    using Bentley.UI.Controls.WinForms.GroupPanel;

    /// <summary>
    /// The Comments panel for the Clash Detection Viewer window.
    /// </summary>
    internal class CommentsPanel : UserControl
    {
        private ECGridControl m_commentsGrid;

        internal CommentsPanel()
        {
        }

        #region Comments
        /// <summary>
        /// The host panel is passed in. The container and the grid both dock to fill, so the grid
        /// takes all the space the group panel gives it.
        /// </summary>
        private void InitializeComments(Panel commentsPanel)
        {
            commentsPanel.SuspendLayout();

            ////
            //// CommentGroupPanelContainer
            ////
            GroupPanelContainer commentsGroupPanelContainer = new GroupPanelContainer("Bentley::ClashDetection::CommentsPanel");
            commentsGroupPanelContainer.SuspendLayout();
            commentsGroupPanelContainer.Dock = DockStyle.Fill;
            commentsGroupPanelContainer.LayoutPreset = GroupLayoutPreset.HorizontalPopout;
            commentsPanel.Controls.Add(commentsGroupPanelContainer);

            ////
            //// commentsGridControl
            ////
            m_commentsGrid = new ECGridControl();
            m_commentsGrid.Dock = DockStyle.Fill;
            m_commentsGrid.PagingControlVisible = false;
            m_commentsGrid.ShowModifiedImage = false;
            m_commentsGrid.ShowRowNumbers = false;
            m_commentsGrid.FilterVisible = false;
            ////
            //// commentsGroupPanel
            ////
            GroupPanel commentsGroupPanel = Utility.CreateGroupPanel("GroupHeader_Comments", m_commentsGrid, "Comment");
            // The group opens maximized.
            commentsGroupPanel.DisplayState = GroupDisplayState.AnimatedMaximized;
            commentsGroupPanel.ContentPanel.RecolorChildren = false;
            commentsGroupPanelContainer.Controls.Add(commentsGroupPanel);

            // Layout is resumed in the reverse order of suspension: first the inner container,
            // then the host panel.
            commentsGroupPanelContainer.ResumeLayout();
            commentsPanel.ResumeLayout();
        }
        #endregion
    }
}
