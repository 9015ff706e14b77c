namespace Bentley.ClashDetection
{
    using System;
    using System.Windows.Forms;

    using Bentley.MicroStation.WinForms;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.UI.Controls.WinForms;

    /// <summary>
    /// Event args which are passed when the active group changes.
    /// </summary>
    public class ActiveGroupChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both groups are stored exactly as given, with no null check, so either property returns
        /// null if the caller passed null.
        /// </summary>
        private InterferenceResultGroup m_previousGroup;
        private InterferenceResultGroup m_activatedGroup;

        /// <summary>
        /// Initializes a new instance of the ActiveGroupChangedEventArgs class.
        /// </summary>
        /// <param name="previousGroup">
        /// The old InterferenceResultGroup that was active.
        /// </param>
        /// <param name="activatedGroup">
        /// The new InterferenceResultGroup that is now active.
        /// </param>
        public ActiveGroupChangedEventArgs(
            InterferenceResultGroup previousGroup,
            InterferenceResultGroup activatedGroup)
        {
            m_previousGroup = previousGroup;
            m_activatedGroup = activatedGroup;
        }

        /// <summary>
        /// Gets the group which was active prior to the event firing.
        /// </summary>
        public InterferenceResultGroup PreviousGroup
        {
            get
            {
                return m_previousGroup;
            }
        }

        /// <summary>
        /// Gets the group which is now active.
        /// </summary>
        public InterferenceResultGroup ActivatedGroup
        {
            // Read-only: the groups are fixed at construction, so every handler of the event sees
            // the same pair.
            get
            {
                return m_activatedGroup;
            }
        }
    }
}
