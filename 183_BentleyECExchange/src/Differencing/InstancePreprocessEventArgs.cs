using System;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Passed to <see cref="MergeMachine"/> event handlers because so
    /// they can change whether an instance is inserted, updated, deleted, or ignored. 
    /// </summary>
    /// <remarks>Beware that if you're trying to set
    /// the operation to <see cref="DiffStatus.Delete" />.
    /// The instance diff status will <b>not</b> be <see cref="DiffStatus.Delete" />,
    /// because that will indicate to MergeMachine that the item doesn't
    /// exist in the instance repository.  To delete an item, use the <see cref="MergeOptions.DeleteStrategy" />
    /// and set it to <see cref="DeleteStrategy.Destructive" />.</remarks>
    public class InstancePreprocessEventArgs : EventArgs
    {
        private readonly IECInstance m_instance;
        /// <summary>
        /// Writable, so a handler can change the status through these arguments.
        /// </summary>
        private DiffStatus m_status;

        /// <summary>
        /// Constructs a new instance of InstancePreprocessEventArgs.
        /// </summary>
        /// <param name="instance">The instance in question.</param>
        /// <param name="status">The diff status that would be normally applied to the instance.</param>
        public InstancePreprocessEventArgs (IECInstance instance, DiffStatus status)
        {
            // Status is not validated; only the instance must be non-null.
            if (instance == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            this.m_instance = instance;
            this.m_status = status;
        }

        /// <summary>
        /// Gets the instance in question.
        /// </summary>
        public IECInstance Instance
        {
            get {return this.m_instance;}
        }

        /// <summary>
        /// Gets or sets the preset operation instruction for the instance, based on target vs source 
        /// content, and up to date mapping values.
        /// </summary>
        public DiffStatus DiffStatus
        {
            get {return this.m_status;}
            set {this.m_status = value;}
        }
    }
}
