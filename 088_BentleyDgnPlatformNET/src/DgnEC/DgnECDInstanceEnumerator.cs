/*
 * Enumerates the DgnECInstance results of an ECQuery over a DgnModel by stepping a native
 * iteration state. The constructor records the model, the query and the model's read-only flag,
 * then calls InitializeEnumerator; Reset calls the same method to start over. MoveNext consults
 * Module1.cps and Module1.cpr on the native state. Dispose and the finalizer both lead to native
 * cleanup, and Dispose suppresses finalization so the collector does not repeat it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.DgnPlatformNET;
using COMPILER_INFO = System.Runtime.CompilerServices;
using SWIG = System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal partial class DgnECDInstanceEnumerator : IEnumerator<DgnECDInstance>, IDisposable
        {
        /// <summary>
        /// Read once in the constructor, so it holds the model's IsReadOnly value at construction
        /// time and does not follow later changes.
        /// </summary>
        private bool m_isReadOnlyModel;
        private unsafe Bentley.DgnPlatform.InstanceIterationData* m_nativeIterationDataP;
        private unsafe Bentley.DgnPlatform.InstanceIterationState* m_instanceIterationState;
        private ECQuery  m_query;
        private DgnModel m_dgnModel;

        #region System.Collections.IEnumerator
        /// <summary>
        /// Returns the typed Current, so the generic and non-generic interfaces yield the same
        /// object.
        /// </summary>
        object System.Collections.IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }
        #endregion System.Collections.IEnumerator

        #region Constructors
        /// <summary>
        /// Setup runs inside the constructor, so the enumerator is ready for MoveNext as soon as it
        /// is built.
        /// </summary>
        public DgnECDInstanceEnumerator (DgnModel dgnModel, ECQuery query)
            {
            m_dgnModel = dgnModel;
            m_query = query;
            m_isReadOnlyModel = dgnModel.IsReadOnly;
            InitializeEnumerator ();
            }

        private bool m_atFirstElement;
        #endregion Constructors
        #region IDgnECInstanceEnumerator Members
        /// <summary>
        /// Returns false when there is no iteration state or when Module1.cps returns true for it.
        /// Otherwise, while m_atFirstElement is set, the call clears the flag and returns true
        /// without calling cpr. Every later call returns Module1.cpr's result.
        /// </summary>
        public virtual unsafe bool MoveNext ()
            {
            if (null != this.m_instanceIterationState && !Bentley.DgnPlatformNET.Module1.cps (this.m_instanceIterationState))
                {
                if (this.m_atFirstElement)
                    {
                    this.m_atFirstElement = false;
                    return true;
                    }
                else
                    return Bentley.DgnPlatformNET.Module1.cpr (this.m_instanceIterationState);

                }

            else
                return false;
            }

        #endregion IDgnECInstanceEnumerator Members

        #region IEnumerator Members

        public virtual void Reset ()
            {
            InitializeEnumerator ();
            }
        #endregion IEnumerator Members
        #region IDisposable Members
        private void ReleaseOnFinalize ()
            {
            this.DisposeNativeResources(true);
            }

		/// <summary>
		/// disposing is true from Dispose and false from the finalizer. Only the finalizer path
		/// reaches ReleaseOnFinalize, which passes true to DisposeNativeResources.
		/// </summary>
		protected virtual void Dispose (bool disposing)
            {
            if (disposing)
            {
			this.ReleaseOnDispose ();
            }
			else
            {
			this.ReleaseOnFinalize ();
            }
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        ~DgnECDInstanceEnumerator ()
            {
            Dispose (false);
            }
        #endregion IDisposable Members
        }
    }
