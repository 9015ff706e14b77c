using System;
using System.Collections.Generic;

using Bentley.Exceptions;

using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Passed to <see cref="MergeMachine"/> event handlers because so
    /// they can change additional properties to copy. 
    /// </summary>
    /// <see cref="MergeMachine.AppendingSourceValues"/>
    /// <see cref="MergeMachine.TransferingSourceValues"/>
    public class CopyValuesEventArgs : EventArgs
    {
        /// <summary>
        /// The source and target are fixed for the life of the event. Handlers can only change the
        /// list of access strings and the Handled flag.
        /// </summary>
        private readonly IECInstance m_sourceInstance;
        private readonly IECInstance m_targetInstance;
        /// <summary>
        /// Never null. The setter replaces null with a new empty list, so handlers can append to it
        /// without checking.
        /// </summary>
        private List<string> m_accessStrings = new List<string>();
        private bool m_handled;

        /// <summary>
        /// Constructs a new instance of CopyValuesEventArgs.
        /// </summary>
        public CopyValuesEventArgs (IECInstance sourceInstance, IECInstance targetInstance)
        {
            // Unlike OriginIDProvider, this uses the result of ThrowingPolicy.Apply in a throw
            // statement, so a null argument always raises an exception here.
            if (sourceInstance == null) {throw ThrowingPolicy.Apply (new ArgumentNullException ("sourceInstance"));}
            if (targetInstance == null) {throw ThrowingPolicy.Apply (new ArgumentNullException ("targetInstance"));}
            this.m_sourceInstance = sourceInstance;
            this.m_targetInstance = targetInstance;
        }

        /// <summary>
        /// Gets the source instance.
        /// </summary>
        public IECInstance SourceInstance
        {
            get {return this.m_sourceInstance;}
        }

        /// <summary>
        /// Gets the target instance.
        /// </summary>
        public IECInstance TargetInstance
        {
            get {return this.m_targetInstance;}
        }

        /// <summary>
        /// Gets or sets list of extra properties to copy.
        /// </summary>
        /// <remarks>If you set this property to <see langword="null" />,
        /// an empty list will be substituted in its place.</remarks>
        public List<string> AccessStrings
        {
            get {return this.m_accessStrings;}
            set {this.m_accessStrings = value ?? new List<string>();}
        }

        /// <summary>
        /// Gets or sets whether copying has already been handled.
        /// </summary>
        public bool Handled
        {
            get {return this.m_handled;}
            set {this.m_handled = value;}
        }
    }
}
