/*
 * Describes an object's change-tracked state and carries optional named extended data, with an
 * accessor type keyed by the descriptor. The state is fixed once constructed; extended data may be
 * given up front or reached later through the setter and reader properties.
 */
using System;
using BE = Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    public class ChangeTrackedDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <ChangeTrackedDescriptor, ChangeTrackedDescriptor>
        { }

    [Serializable]
    public class ChangeTrackedDescriptor : IExtendable
        {
        // Backing Store for Properties.
        private ChangeTrackedState m_state;
        /// <summary>
        /// Null unless given to the second constructor; only the setter property passes it by
        /// reference and so can replace it.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;

        // Constructor
        public ChangeTrackedDescriptor(ChangeTrackedState state)
            {
            m_state = state;
            }

        public ChangeTrackedDescriptor(ChangeTrackedState state, OptimizedDictionary<object> extendedData)
            : this(state)
            {
            // A null store is rejected here; the one-argument constructor is the way to leave it
            // unset.
            if (null == extendedData) throw BE.ThrowingPolicy.Apply(new System.ArgumentNullException("extendedData"));
            m_extendedData = extendedData;
            }

        // Properties
        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public ChangeTrackedState State
            {
            get { return m_state; } 
            }

        /// <summary>
        /// Gets the extended data value setter.
        /// </summary>
        /// <value>The extended data setter.</value>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            // The ref argument lets the helper assign this field, so the read accessor then works
            // on that same store.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
            }

        /// <summary>
        /// Gets the extended data.
        /// </summary>
        /// <value>The extended data.</value>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
            }
        }
    }
