/*
 * Declares the managed wrappers for DgnEC data that lives in native memory. UseFlags holds two
 * gap-handling constants, and ECXARelationshipOrderId orders relationships by a 64-bit id.
 * DgnECInstance reaches its native instance through a byte array plus an offset, with callers
 * pinning the array. StandaloneECInstance reaches its native IECInstance at a fixed 64-byte offset
 * from its native pointer and forwards its typed setters there. DgnECInstanceEnumerable owns one
 * DgnECInstanceEnumerator, built from the model and query, and disposes it when it is itself
 * disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;

using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC.NativeBacked;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence.Query;
using COMPILER_INFO = System.Runtime.CompilerServices;
using SWIG = System.Runtime.InteropServices;


namespace Bentley.DgnPlatformNET.DgnEC
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;
    /// <summary>
    /// Holds constants only; the private constructor keeps it from being instantiated.
    /// </summary>
    public sealed class UseFlags
        {
        private UseFlags ()
            {
            }
        /// <summary>
        /// The values are static readonly rather than const, so callers read them from this class
        /// at run time instead of having them copied in at compile time.
        /// </summary>
        public static readonly UInt16 AddGaps = 0;
        public static readonly UInt16 RemoveGaps = 1;
        }

    /// <summary>
    /// Wraps an Int64 so that ordering, hashing and comparison all follow that number; ids 5 and 9
    /// compare with 5 first.
    /// </summary>
    public class ECXARelationshipOrderId : IComparable<ECXARelationshipOrderId>, IComparable
        {
        internal Int64 m_orderId;

        public ECXARelationshipOrderId (Int64 orderId)
            {
            m_orderId = orderId;
            }
        public Int64 OrderId
            {
            get
                {
                return m_orderId;
                }
            }
        /// <summary>
        /// The hash comes from m_orderId alone, so two ids holding the same number hash alike.
        /// </summary>
        public override int GetHashCode ()
            {
            return m_orderId.GetHashCode ();
            }
        /// <summary>
        /// Performs a strongly typed CompareTo operation.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual int CompareTo (ECXARelationshipOrderId other)
            {
            // other must not be null, since its field is read directly; for ids 3 and 7 the result
            // is negative.
            return m_orderId.CompareTo (other.m_orderId);
            }

        /// <summary>
        /// Performs a CompareTo operation
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo (System.Object obj)
            {
            // The cast throws InvalidCastException when obj is another type, and a null obj fails
            // when its field is read.
            return m_orderId.CompareTo (((ECXARelationshipOrderId) obj).m_orderId);
            }
        }

    /// <summary>
    ///  Definition of ECInstance when used in a Dgn context.
    /// </summary>
    [DefaultMember ("Item")]
    public partial class DgnECInstance : NativeBackedInstance, IDisposable
        {
        /// <summary>
        /// Set by the Query setter or by SelectClause, and read back through SelectClause.
        /// </summary>
        private SelectCriteria			   m_selectClause;
        /// <summary>
        /// Byte offset from the pinned start of m_sleepingNativeInstance to the address that is
        /// read as the native DgnECInstance.
        /// </summary>
        private short m_offsetOfNativeInstance;
        private byte[] m_sleepingNativeInstance;
        private GCHandle m_gcHandleOfResizedNativeInstance;
        internal static readonly string NamedRelationshipKey = "MyNameIs";
        internal static readonly string OrderIdRelationshipKey = "MyOrderIdIs";

        /// <summary>
        /// Returns a reference to element 0 so a caller can pin the array with fixed and pass the
        /// pointer to GetNativeInstanceFromPin. The array must be non-null and non-empty, or the
        /// indexing throws.
        /// </summary>
        internal ref byte GetPinForNativeInstance ()
            {
            return ref this.m_sleepingNativeInstance[0];
            }

        /// <summary>
        /// pin is a byte pointer, so the offset counts bytes: with an offset of 16 the result is
        /// pin + 16. The pointer is meaningful only while the array stays pinned, because the
        /// garbage collector can otherwise move the array.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.DgnECInstance* GetNativeInstanceFromPin (byte* pin)
            {
            return (Bentley.DgnPlatform.DgnECInstance*) (m_offsetOfNativeInstance + pin);
            }

        /// <summary>
        /// The IsAllocated test lets this run more than once, since GCHandle.Free throws on a
        /// handle that is not allocated.
        /// </summary>
        private void FreeResizedNativeInstanceHandle ()
            {
            if (this.m_gcHandleOfResizedNativeInstance.IsAllocated)
                {
                this.m_gcHandleOfResizedNativeInstance.Free ();
                }
            }

        #region IDisposable Members
        /// <summary>
        /// The setter keeps only value.SelectClause, so a null query throws. The getter returns
        /// null rather than the query.
        /// </summary>
        public Bentley.EC.Persistence.Query.ECQuery Query { set { m_selectClause = value.SelectClause; } get { return null; } }

        public SelectCriteria SelectClause
            {
            get { return m_selectClause; }
            set { m_selectClause = value; }
            }

        /// <summary>
        /// Static factory method used by the native function to create an managed DgnECInstance object that wraps a native DgnECInstance - don't use for .NET ECObjects COM layer.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static unsafe DgnECInstance Create (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance)
            {
            DgnECInstance ecInstance = new DgnECInstance (ecClass, instance);

            return ecInstance;
            }

		/// <summary>
		/// Only the disposing path frees the handle; a call with disposing false does nothing.
		/// </summary>
		protected virtual void Dispose (bool disposing)
            {
            if (disposing)
            {
			this.FreeResizedNativeInstanceHandle ();
            }
            }

        /// <summary>
        /// Sealed, so subclasses extend cleanup through the virtual Dispose(bool). SuppressFinalize
        /// keeps any finalizer from running afterward.
        /// </summary>
        public sealed override void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        #endregion IDisposable Members

        }

    [DefaultMember ("Item")]
    public partial class StandaloneECInstance : NativeBackedInstance, IDisposable
        {
        /// <summary>
        /// Native standalone instance. A null value means there is no native object, which
        /// GetNativeInstance turns into a null IECInstance pointer.
        /// </summary>
        private unsafe Bentley.EC.StandaloneECInstance* m_standaloneInstance;

        /// <summary>
        /// Advances the native pointer by 64 bytes and reads that address as an IECInstance. The
        /// same expression recurs in the members below, so every copy must change together if the
        /// offset changes.
        /// </summary>
        internal unsafe Bentley.EC.IECInstance* GetNativeInstance ()
            {
            return (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)));
            }

        /// <summary>
        /// Returns the raw pointer without the offset that GetNativeInstance applies.
        /// </summary>
        internal unsafe Bentley.EC.StandaloneECInstance* GetNativeDgnInstance ()
            {
            return m_standaloneInstance;
            }

        /// <summary>
        /// Gets collection of property values in this instance.  The collection includes properties with NULL values if the <paramref name="includeNullValues"/> is  TRUE.
        /// </summary>
        /// <param name="propertyValue">If NULL, return all properties (which may be limited by <paramref name="includeNullValues"/>).  If a valid, non-null, property value then return all child properties (which may be limited by <paramref name="includeNullValues"/>.</param> 
        /// <param name="includeNullValues">If TRUE then include properties with NULL values.  If FALSE the only include properties with values.</param>
        /// <returns></returns>
        internal override unsafe List<BasePropertyValue> GetPropertyValues (BasePropertyValue propertyValue, bool includeNullValues)
            {
            // Hands the offset IECInstance pointer, or null, to GetPropertyValuesForInstance
            // together with the parent value and the null filter.
            return GetPropertyValuesForInstance (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), propertyValue, includeNullValues);
            }

        internal override unsafe Bentley.EC.ECEnabler* GetNativeEnablerP ()
            {
            // Passes the offset IECInstance pointer to Module1.cki and returns the ECEnabler
            // pointer it gives back.
            return Bentley.DgnPlatformNET.Module1.cki ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64));
            }

        internal override unsafe void SetLongValue (BasePropertyValue propertyValue, System.Int64 value)
            {
            // Each setter passes the offset native pointer, or null, together with this instance,
            // and leaves the write to the matching NativeBackedInstance.SetInstance method.
            NativeBackedInstance.SetInstanceLongValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetIntegerValue (BasePropertyValue propertyValue, int value)
            {
            NativeBackedInstance.SetInstanceIntegerValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetStringValue (BasePropertyValue propertyValue, string value)
            {
            NativeBackedInstance.SetInstanceStringValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetDoubleValue (BasePropertyValue propertyValue, double value)
            {
            NativeBackedInstance.SetInstanceDoubleValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetBooleanValue (BasePropertyValue propertyValue, bool value)
            {
            NativeBackedInstance.SetInstanceBooleanValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetPoint2DValue (BasePropertyValue propertyValue, DPoint2d value)
            {
            NativeBackedInstance.SetInstancePoint2DValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetPoint3DValue (BasePropertyValue propertyValue, DPoint3d value)
            {
            NativeBackedInstance.SetInstancePoint3DValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        internal override unsafe void SetDateTimeValue (BasePropertyValue propertyValue, DateTime value)
            {
            NativeBackedInstance.SetInstanceDateTimeValue (null == m_standaloneInstance ? (Bentley.EC.IECInstance*) (0) : ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64)), this, propertyValue, value);
            }

        /// <summary>
        /// Passes true to DisposeNativeResources; ReleaseOnDispose passes false, which lets the
        /// callee tell the two paths apart.
        /// </summary>
        private void ReleaseOnFinalize ()
            {
            this.DisposeNativeResources (true);
            }

        private void ReleaseOnDispose ()
            {
            this.DisposeNativeResources (false);
            }

        #region IDisposable Members
        /// <summary>
        /// Clears values from element in an instance.
        /// </summary>
        public unsafe void ClearValues ()
            {
            // Module1.ckx derives a MemoryECInstanceBase pointer from the offset IECInstance. When
            // it yields null, nothing is cleared and no error is raised.
            Bentley.EC.MemoryECInstanceBase* instance = Bentley.DgnPlatformNET.Module1.ckx ((Bentley.EC.IECInstance*) (((byte*) m_standaloneInstance) + 64));
            if (null != instance)
                {
                Bentley.DgnPlatformNET.Module1.cxv (instance);
                }
            }

		/// <summary>
		/// Sends Dispose to ReleaseOnDispose and the finalizer to ReleaseOnFinalize, so
		/// DisposeNativeResources learns which path called it.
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

        public sealed override void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        ~StandaloneECInstance ()
            {
            Dispose (false);
            }
        #endregion IDisposable Members
        }


    public partial class DgnECInstanceEnumerable : IEnumerable<DgnECInstance>, IDisposable
        {
        /// <summary>
        /// Created once in the constructor and disposed together with the enumerable.
        /// </summary>
        private DgnECInstanceEnumerator m_instanceEnumerator;

        /// <summary>
        /// Logs an error when reached from the finalizer, since Dispose suppresses finalization and
        /// so was never called. It then disposes the owned enumerator if there is one.
        /// </summary>
        private void DisposeNativeResources (bool calledFromFinalizer)
            {
            if (calledFromFinalizer)
                Log.Logger.error ("Someone failed to call Dispose()/delete on a DgnECInstanceEnumerable!");
            if (null != this.m_instanceEnumerator)
                this.m_instanceEnumerator.Dispose ();
            }

        #region Constructors

        internal DgnECInstanceEnumerable (DgnModel dgnModel, Bentley.EC.Persistence.Query.ECQuery query)
            {
            m_instanceEnumerator = new DgnECInstanceEnumerator (dgnModel, query);
            }
        #endregion Constructors

        #region IEnumerable Members
        /// <summary>
        /// Non-generic access comes here and goes on to the generic GetEnumerator. Overriding
        /// GetEnumerator changes both paths, while overriding this method changes only the
        /// non-generic one.
        /// </summary>
        public virtual IEnumerator RawGetEnumerator ()
            {
            return this.GetEnumerator ();
            }

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return this.RawGetEnumerator ();
            }
        #endregion IEnumerable Members
        
        #region IEnumerable<DgnECInstance> Members
        /// <summary>
        /// Delegates to Instances on each call.
        /// </summary>
        public virtual IEnumerator<DgnECInstance> GetEnumerator ()
            {
            return Instances ();
            }
        #endregion IEnumerable<DgnECInstance> Members
        #region IDisposable Members
        private void ReleaseOnFinalize ()
            {
            this.DisposeNativeResources (true);
            }

        private void ReleaseOnDispose ()
            {
            this.DisposeNativeResources (false);
            }

		/// <summary>
		/// disposing is true from Dispose and false from the finalizer; the false path makes
		/// DisposeNativeResources log the missed Dispose.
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

        ~DgnECInstanceEnumerable ()
            {
            Dispose (false);
            }
        #endregion IDisposable Members
        }
    }
