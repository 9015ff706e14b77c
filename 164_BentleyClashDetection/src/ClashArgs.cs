using System;
using System.Collections.Generic;
using Bentley.ClashDetection.Utilities;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Passed along when clashes have been grouped.
    /// </summary>
    public class GroupEventArgs:EventArgs
    {
        private List<InterferenceResultGroup> m_groups;

        /// <summary>
        /// Constructor taking a single group.
        /// </summary>
        /// <param name="group">A single group whose clashes have been regrouped</param>
        public GroupEventArgs (InterferenceResultGroup group)
        {
            // A single group is wrapped in a list so that handlers always read Groups the same
            // way, whichever constructor was used.
            List<InterferenceResultGroup> newGroup = new List<InterferenceResultGroup> ();
            m_groups = newGroup;
            newGroup.Add (group);
        }
        /// <summary>
        /// Constructor taking an array of groups. 
        /// </summary>
        /// <param name="groups">An array of groups that have the changed clashes</param>
        public GroupEventArgs(List<InterferenceResultGroup> groups)
        {
            // The caller's list is stored without copying, so later changes to it show through
            // Groups.
            m_groups = groups;
        }
        /// <summary>
        /// The groups of clashes that have changed.
        /// </summary>
        public List<InterferenceResultGroup> Groups
        {
            get
            {
                return m_groups;
            }
        }
    }

    /// <summary>
    /// Passed along when clashes have been updated.
    /// </summary>
    public class ResultEventArgs:EventArgs
    {
        private List<InterferenceResult> m_results;
        /// <summary>
        /// Constructor that takes a single clash.
        /// </summary>
        /// <param name="result">The single clash that has changed.</param>
        internal ResultEventArgs(InterferenceResult result)
        {
            // A single clash is wrapped in a list so that Results has one shape for both
            // constructors.
            List<InterferenceResult> newResult = new List<InterferenceResult> ();
            m_results = newResult;
            newResult.Add (result);
        }
        /// <summary>
        /// Constructor that takes an array of clashes that have changed.
        /// </summary>
        /// <param name="results">The array of results that have changed.</param>
        internal ResultEventArgs(List<InterferenceResult> results)
        {
            // The list is kept by reference, not copied. The caller should not change it after
            // raising the event.
            m_results = results;
        }
        /// <summary>
        /// Results that have been updated.
        /// </summary>
        public List<InterferenceResult> Results
        {
            get
            {
                return m_results;
            }
        }
    }
}
