using System;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Property level AcceptRejectStatusManagement
    /// </summary>
    public interface IPropertyStatus
    {
        /// <summary>
        /// Sets the AcceptedState for the property
        /// </summary>
        /// <param name="acceptState">Indicates whether to accept the property or not</param>
        /// <param name="updateObjectStatus">Indicates whether the corresponding object status has to be updated</param> 
        void SetAcceptedState(AcceptState acceptState, Boolean updateObjectStatus);

        /// <summary>
        /// Indicates whether the accepted state is explicitly set (false) or deafult state set on creation of the Status object (true)
        /// </summary>
        bool IsDefaultAcceptedState { get; set;}

        /// <summary>
        /// Indicates the status object is readonly
        /// </summary>
        bool IsReadOnly { get; set; }

        /// <summary>
        /// Actual Property to which this status object reflects
        /// </summary>
        String PropertyName { get; }

        /// <summary>
        /// This will give the AcceptState of the Property
        /// </summary>
        AcceptState AcceptedState { get; }
    }
}
