/*
 * Exposes native typed arrays (int, uint, DPoint3d, DPoint2d, DVector3d, RgbFactor and FloatRgb),
 * reached through raw pointers and the NativeArrays functions, as enumerable managed collections.
 * Each collection keeps the native pointer, an owning container object and a read-only flag. Its
 * indexer checks the index against the live native count on every access, then reads the element
 * through a getCP pointer, converting struct elements with WrapperHelper. GetEnumerator passes the
 * same pointer and container to a paired enumerator, which steps from index 0 to count minus one
 * and rereads the count at each step. StatusHandler turns a nonzero status or a null argument into
 * an exception.
 */
using Bentley.Bstdcxx;
using Bentley.GeometryNET;
using System;
using System.Collections;
using System.Collections.Generic;
using static NativeArrays;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Shows a norlaniaIntArray as an IEnumerable&lt;int&gt; with bounds-checked reads and writes.
    /// It keeps no copy, so every access goes straight to native memory and sees changes made
    /// elsewhere.
    /// </summary>
    public class Int32Collection : IEnumerable<int>
        {
        /// <summary>
        /// Native array pointer, dereferenced by Count, the indexer and every enumerator, so it
        /// must stay valid for as long as this object or any enumerator it returned is in use.
        /// </summary>
        private unsafe norlaniaIntArray* m_native;
        /// <summary>
        /// Owner object supplied by the creator. Holding the reference keeps it reachable by the
        /// garbage collector while this collection lives, and it is handed on to each enumerator.
        /// </summary>
        private unsafe Object m_container;
        /// <summary>
        /// Set once in the constructor and checked only by the indexer setter.
        /// </summary>
        private bool m_isReadOnly;

        /// <summary>
        /// Throws ArgumentException for an index outside 0 to count minus one, the same test the
        /// indexer writes inline.
        /// </summary>
        private unsafe void ValidateIndex(int index)
            {
            if (index < 0 || index >= norlaniaIntArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
            }
        
        /// <summary>
        /// Internal, so only this assembly can wrap a native pointer. The arguments are stored as
        /// given, without any null check.
        /// </summary>
        internal unsafe Int32Collection(norlaniaIntArray* peer, Object container, bool isReadOnly)
            {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
            }
            
        /// <summary>
        /// Non-generic entry point that returns the same Int32Enumerator as the generic
        /// GetEnumerator.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return GetEnumerator();
            }
            
        /// <summary>
        /// Routes the non-generic IEnumerable call through RawGetEnumerator, so a subclass that
        /// overrides RawGetEnumerator also changes non-generic enumeration.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }
            
        /// <summary>
        /// Each call makes an independent enumerator over the same native array, so values written
        /// through the indexer during a loop show up in it.
        /// </summary>
        public virtual unsafe System.Collections.Generic.IEnumerator<int> GetEnumerator()
            {
            return new Int32Enumerator(m_native, m_container);
            }

        public unsafe int Count
            {
            // Read from native memory on every access and never cached, so it follows any growth
            // or shrinkage of the native array.
            get { return (int)norlaniaIntArray_getCount (m_native); }
            }

        public unsafe int this[int index]
            {
            // A negative index is rejected before the cast to uint, so -1 cannot wrap to a huge
            // unsigned index. For example, with count 4, index 4 throws and index 3 reads the last
            // element.
            get { if (index < 0 || index >= norlaniaIntArray_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                    // getCP yields a pointer to the element, and dereferencing it copies the int
                    // out.
                    return *norlaniaIntArray_getCP (m_native, (uint)index); }
            set 
                {
                // The range check comes before the read-only check, so an out-of-range index on a
                // read-only collection reports "Invalid index".
                if (index < 0 || index >= norlaniaIntArray_getCount (m_native))
                    throw new System.ArgumentException("Invalid index");
                // Writes are refused only when the flag is set. The value is then stored directly
                // into the native element.
                if (m_isReadOnly)
                    throw new System.ArgumentException("Changing readonly data");
                *norlaniaIntArray_getCP (m_native, (uint)index) = value;
                }   
        }

        /// <summary>
        /// True means the indexer setter throws. Reading is unaffected.
        /// </summary>
        public bool IsReadOnly
            {
            get { return m_isReadOnly; }
            }
        }

    /// <summary>
    /// Steps through a norlaniaIntArray by index, starting before element 0. The native count is
    /// fetched again on every MoveNext.
    /// </summary>
    public class Int32Enumerator : System.Collections.Generic.IEnumerator<int>
        {
        /// <summary>
        /// Same native pointer as the collection that created this enumerator. Nothing here owns or
        /// frees it.
        /// </summary>
        private unsafe norlaniaIntArray* m_native;
        private unsafe Object m_container;

        /// <summary>
        /// False before the first MoveNext, after Reset, and after a first MoveNext on an empty
        /// array. While it is false, the next MoveNext starts over at index 0.
        /// </summary>
        private bool m_currentValid;
        /// <summary>
        /// Index of the current element, unsigned to match the index parameter of getCP.
        /// </summary>
        private uint m_current;

        /// <summary>
        /// Reads the element at m_current. The Current properties in this class read the element
        /// directly rather than through this method.
        /// </summary>
        private unsafe int GetMember()
            {
            return *norlaniaIntArray_getCP (m_native, m_current);
            }

        /// <summary>
        /// Stores the pointer and container. m_currentValid defaults to false, so enumeration
        /// begins before the first element.
        /// </summary>
        internal unsafe Int32Enumerator(norlaniaIntArray* components, Object container)
            {
            m_native = components;
            m_container = container;
            }
         
        /// <summary>
        /// True only when a container object was supplied at construction.
        /// </summary>
        public bool HasParentObject()
            {
            return m_container != null;
            }

        /// <summary>
        /// With count 3, the first call sets index 0 and returns true. The next calls move to 1 and
        /// then 2, returning true. The fourth finds next = 3 &gt;= 3 and returns false with
        /// m_current left at 2.
        /// </summary>
        public virtual unsafe bool MoveNext()            
            {
            if (!m_currentValid)
                {
                // The flag is set first and then overwritten with the emptiness test below. An
                // empty array leaves it false, so each later call repeats this branch and again
                // returns false.
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaIntArray_getCount (m_native)));
                }

            // After the first element, the candidate index is compared with the current count
            // before m_current changes.
            uint next = m_current + 1;
            // At the end, the method returns false without advancing, so m_current stays on the
            // last index and further calls keep returning false.
            if (next >= norlaniaIntArray_getCount (m_native))
                {
                return false;
                }

            m_current = next;
            return true;
            }

        /// <summary>
        /// Only clears the flag. m_current is set back to 0 by the next MoveNext.
        /// </summary>
        public virtual void Reset()            
            {
            m_currentValid = false;
            }

        /// <summary>
        /// Non-generic Current boxes the int. It reads whatever element m_current indexes and does
        /// not consult m_currentValid.
        /// </summary>
        unsafe System.Object System.Collections.IEnumerator.Current
            {
            get { return *norlaniaIntArray_getCP (m_native, m_current);}
            }

        /// <summary>
        /// Typed Current that reads the native element afresh on each access, so a write through
        /// the collection's indexer is seen immediately.
        /// </summary>
        public virtual unsafe int Current
            {
            get { return *norlaniaIntArray_getCP (m_native, m_current); }
            }

        /// <summary>
        /// Empty hook for subclasses. The enumerator holds no resource of its own to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)            
            {
            }

        /// <summary>
        /// Standard Dispose pattern: calls the virtual hook with true and then suppresses
        /// finalization.
        /// </summary>
        public void Dispose()            
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    /// <summary>
    /// Unsigned counterpart of Int32Collection over a norlaniaUint32Array, with the same bounds
    /// check, read-only flag and live native access.
    /// </summary>
    public class UInt32Collection : IEnumerable<UInt32>
        {
        private unsafe norlaniaUint32Array* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        /// <summary>
        /// Same range test as the indexer, throwing ArgumentException outside 0 to count minus one.
        /// </summary>
        private unsafe void ValidateIndex(int index)
            {
            if (index < 0 || index >= norlaniaUint32Array_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
            }

        /// <summary>
        /// Wraps the given pointer without copying. The container is kept only to hold a reference
        /// and to pass on to enumerators.
        /// </summary>
        internal unsafe UInt32Collection(norlaniaUint32Array* peer, Object container, bool isReadOnly)
            {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
            }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// Forwards to RawGetEnumerator so overriding that one method covers both interfaces.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        public virtual unsafe System.Collections.Generic.IEnumerator<UInt32> GetEnumerator()
            {
            // A new UInt32Enumerator per call, sharing this collection's pointer and container.
            return new UInt32Enumerator (m_native, m_container);
            }

        public unsafe int Count
            {
            // The native count is cast to int on every read.
            get { return (int)norlaniaUint32Array_getCount (m_native); }
            }

        public unsafe uint this[int index]
            {
            // The index is int for the caller's convenience. Negatives are caught before the cast
            // to uint used by getCP.
            get { if (index < 0 || index >= norlaniaUint32Array_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                return *norlaniaUint32Array_getCP (m_native, (uint)index); }
            set 
                {
                if (index < 0 || index >= norlaniaUint32Array_getCount (m_native))
                    throw new System.ArgumentException("Invalid index");
                // Same order as the int collection: range first, then the read-only flag, then a
                // direct store into native memory.
                if (m_isReadOnly)
                    throw new System.ArgumentException("Changing readonly data");
                *(norlaniaUint32Array_getCP (m_native, (uint)index)) = value;
                }
        }

        public bool IsReadOnly
            {
            get { return m_isReadOnly; }
            }
        }

    /// <summary>
    /// Index-based walker over a norlaniaUint32Array with the same state machine as
    /// Int32Enumerator.
    /// </summary>
    public class UInt32Enumerator : System.Collections.Generic.IEnumerator<UInt32>
    {
        private unsafe norlaniaUint32Array* m_native;
        private unsafe Object m_container;

        /// <summary>
        /// Distinguishes "not started or reset" from "positioned", since m_current alone cannot
        /// show that.
        /// </summary>
        private bool m_currentValid;
        private uint m_current;

        private unsafe uint GetMember()
        {
            return *norlaniaUint32Array_getCP (m_native, m_current);
        }

        internal unsafe UInt32Enumerator(norlaniaUint32Array* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// Empty array: the first call returns false and clears the flag. Otherwise indices advance
        /// one per call until index + 1 reaches the live count.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaUint32Array_getCount (m_native)));
            }

            // The unsigned index only grows by one, and only while below count, so the addition
            // stays within range.
            uint next = m_current + 1;
            if (next >= norlaniaUint32Array_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        public virtual void Reset()
        {
            // Enumeration restarts from element 0 on the next MoveNext.
            m_currentValid = false;
        }

        /// <summary>
        /// Boxes the uint for the non-generic interface.
        /// </summary>
        unsafe System.Object System.Collections.IEnumerator.Current
        {
            get { return *norlaniaUint32Array_getCP (m_native, m_current); }
        }

        public virtual unsafe uint Current
        {
            get { return *norlaniaUint32Array_getCP (m_native, m_current); }
        }

        /// <summary>
        /// Nothing to release. The native array belongs to the container.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Read-only indexed view of a norlaniaDPoint3dArray. Elements come back as DPoint3d values
    /// built by WrapperHelper from the native element pointer.
    /// </summary>
    public class DPoint3dCollection : IEnumerable<DPoint3d>
    {
        private unsafe norlaniaDPoint3dArray* m_native;
        private unsafe Object m_container;
        /// <summary>
        /// Stored and reported but never enforced here, because the indexer has no setter.
        /// </summary>
        private bool m_isReadOnly;

        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaDPoint3dArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        /// <summary>
        /// Keeps the pointer as given. Nothing here allocates or frees the native array.
        /// </summary>
        internal unsafe DPoint3dCollection(norlaniaDPoint3dArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<DPoint3d> GetEnumerator()
        {
            // Enumerator sharing this collection's pointer, so it reflects the array as it is at
            // each step.
            return new DPoint3dEnumerator(m_native, m_container);
        }

        public unsafe int Count
        {
            // Live native count, cast to int.
            get { return (int)norlaniaDPoint3dArray_getCount (m_native); }
        }

        public unsafe DPoint3d this[int index]
        {
            // The bounds test runs before any pointer arithmetic, so getCP is only reached with 0
            // <= index < count.
            get { if (index < 0 || index >= norlaniaDPoint3dArray_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                // Returns what ConvertDPoint3dToManaged builds from the element pointer. There is
                // no setter, so the native array cannot be changed through this collection.
                return WrapperHelper.ConvertDPoint3dToManaged (norlaniaDPoint3dArray_getCP (m_native, (uint)index)); }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    /// <summary>
    /// Enumerator over a norlaniaDPoint3dArray. Each Current access converts the element at
    /// m_current through GetMember.
    /// </summary>
    public class DPoint3dEnumerator : System.Collections.Generic.IEnumerator<DPoint3d>
    {
        private unsafe norlaniaDPoint3dArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        /// <summary>
        /// Single conversion point shared by both Current properties.
        /// </summary>
        private unsafe DPoint3d GetMember()
        {
            return WrapperHelper.ConvertDPoint3dToManaged (norlaniaDPoint3dArray_getCP (m_native, m_current));
        }

        internal unsafe DPoint3dEnumerator(norlaniaDPoint3dArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// Same sequence as the int enumerator: the first call checks for an empty array, and later
        /// calls advance while index + 1 is below the live count.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                // Count 0 makes this false and leaves the flag cleared, so every later call takes
                // this branch again.
                return (m_currentValid = (m_current != norlaniaDPoint3dArray_getCount (m_native)));
            }

            uint next = m_current + 1;
            // The last element stays current after the end is reached.
            if (next >= norlaniaDPoint3dArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        public virtual void Reset()
        {
            m_currentValid = false;
        }

        /// <summary>
        /// Boxes the converted DPoint3d.
        /// </summary>
        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual DPoint3d Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Read-only view of a norlaniaDPoint2dArray, returning DPoint2d values converted by
    /// WrapperHelper.
    /// </summary>
    public class DPoint2dCollection : IEnumerable<DPoint2d>
    {
        private unsafe norlaniaDPoint2dArray* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        /// <summary>
        /// Same range rule as the indexer, with negatives and values at or above count rejected.
        /// </summary>
        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaDPoint2dArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        internal unsafe DPoint2dCollection(norlaniaDPoint2dArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<DPoint2d> GetEnumerator()
        {
            // New enumerator per call over the shared pointer and container.
            return new DPoint2dEnumerator(m_native, m_container);
        }

        public unsafe int Count
        {
            get { return (int)norlaniaDPoint2dArray_getCount (m_native); }
        }

        public unsafe DPoint2d this[int index]
        {
            get {
                // For example, with count 2, index -1 and index 2 both throw, and 0 and 1 are
                // converted.
                if (index < 0 || index >= norlaniaDPoint2dArray_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                return WrapperHelper.ConvertDPoint2dToManaged (norlaniaDPoint2dArray_getCP (m_native, (uint)index)); }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    /// <summary>
    /// Walks a norlaniaDPoint2dArray. Values are converted on each Current read, not cached.
    /// </summary>
    public class DPoint2dEnumerator : System.Collections.Generic.IEnumerator<DPoint2d>
    {
        private unsafe norlaniaDPoint2dArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        private unsafe DPoint2d GetMember()
        {
            return WrapperHelper.ConvertDPoint2dToManaged (norlaniaDPoint2dArray_getCP (m_native, m_current));
        }

        internal unsafe DPoint2dEnumerator(norlaniaDPoint2dArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// MoveNext rereads the native count on every call.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaDPoint2dArray_getCount (m_native)));
            }

            // Stops without moving once the next index would reach count.
            uint next = m_current + 1;
            if (next >= norlaniaDPoint2dArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        /// <summary>
        /// Clears the started flag. The next MoveNext resets the index to 0.
        /// </summary>
        public virtual void Reset()
        {
            m_currentValid = false;
        }

        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual DPoint2d Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Read-only view of a norlaniaDVector3dArray, with elements converted by
    /// ConvertDVec3dToManaged.
    /// </summary>
    public class DVector3dCollection : IEnumerable<DVector3d>
    {
        private unsafe norlaniaDVector3dArray* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaDVector3dArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        /// <summary>
        /// Pointer, container and flag are stored unchanged. The flag only feeds IsReadOnly, since
        /// there is no setter.
        /// </summary>
        internal unsafe DVector3dCollection(norlaniaDVector3dArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<DVector3d> GetEnumerator()
        {
            return new DVector3dEnumerator(m_native, m_container);
        }

        public unsafe int Count
        {
            get { return (int)norlaniaDVector3dArray_getCount (m_native); }
        }

        public unsafe DVector3d this[int index]
        {
            // Range is checked against the native count at the moment of the call.
            get { if (index < 0 || index >= norlaniaDVector3dArray_getCount (m_native))throw new System.ArgumentException ("Invalid index");
                return WrapperHelper.ConvertDVec3dToManaged (norlaniaDVector3dArray_getCP (m_native, (uint)index)); }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    /// <summary>
    /// Index walker over a norlaniaDVector3dArray with the same started flag and end behaviour as
    /// the other enumerators.
    /// </summary>
    public class DVector3dEnumerator : System.Collections.Generic.IEnumerator<DVector3d>
    {
        private unsafe norlaniaDVector3dArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        private unsafe DVector3d GetMember()
        {
            return WrapperHelper.ConvertDVec3dToManaged (norlaniaDVector3dArray_getCP (m_native, m_current));
        }

        internal unsafe DVector3dEnumerator(norlaniaDVector3dArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// With count 1, the first call returns true at index 0 and the second returns false,
        /// leaving index 0 current.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaDVector3dArray_getCount (m_native)));
            }

            uint next = m_current + 1;
            if (next >= norlaniaDVector3dArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        /// <summary>
        /// After Reset, enumeration begins again at element 0.
        /// </summary>
        public virtual void Reset()
        {
            m_currentValid = false;
        }

        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual DVector3d Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Read-only view of a norlaniaRgbFactorArray, returning RgbFactor values from
    /// ConvertRgbFactorToManaged.
    /// </summary>
    public class RgbFactorCollection : IEnumerable<RgbFactor>
    {
        private unsafe norlaniaRgbFactorArray* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaRgbFactorArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        /// <summary>
        /// The same native array type also backs RgbFactorAsDVector3dCollection, which reinterprets
        /// its elements as vectors.
        /// </summary>
        internal unsafe RgbFactorCollection(norlaniaRgbFactorArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<RgbFactor> GetEnumerator()
        {
            return new RgbFactorEnumerator(m_native, m_container);
        }

        public unsafe int Count
        {
            get { return (int)norlaniaRgbFactorArray_getCount (m_native); }
        }

        public unsafe RgbFactor this[int index]
        {
            get { if (index < 0 || index >= norlaniaRgbFactorArray_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                // Conversion happens per access, so two reads of one index give two separately
                // built values.
                return WrapperHelper.ConvertRgbFactorToManaged (norlaniaRgbFactorArray_getCP (m_native, (uint)index)); }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    /// <summary>
    /// Enumerator returning converted RgbFactor values in index order.
    /// </summary>
    public class RgbFactorEnumerator : System.Collections.Generic.IEnumerator<RgbFactor>
    {
        private unsafe norlaniaRgbFactorArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        private unsafe RgbFactor GetMember()
        {
            return WrapperHelper.ConvertRgbFactorToManaged (norlaniaRgbFactorArray_getCP (m_native, m_current));
        }

        internal unsafe RgbFactorEnumerator(norlaniaRgbFactorArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// The first call reports whether the array has any elements, and later calls advance by
        /// one while in range.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaRgbFactorArray_getCount (m_native)));
            }

            uint next = m_current + 1;
            if (next >= norlaniaRgbFactorArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        public virtual void Reset()
        {
            m_currentValid = false;
        }

        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual RgbFactor Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Second view of a norlaniaRgbFactorArray that returns each colour as a DVector3d, with red,
    /// green and blue in X, Y and Z.
    /// </summary>
    public class RgbFactorAsDVector3dCollection : IEnumerable<DVector3d>
    {
        private unsafe norlaniaRgbFactorArray* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        /// <summary>
        /// Range test matching the indexer, throwing ArgumentException outside 0 to count minus
        /// one.
        /// </summary>
        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaRgbFactorArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        /// <summary>
        /// Can wrap the same native pointer as an RgbFactorCollection, since both read the same
        /// element type.
        /// </summary>
        internal unsafe RgbFactorAsDVector3dCollection(norlaniaRgbFactorArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<DVector3d> GetEnumerator()
        {
            // Enumerator over the same pointer yielding DVector3d values.
            return new RgbFactorAsDVector3dEnumerator (m_native, m_container);
        }

        public unsafe int Count
        {
            get { return (int)norlaniaRgbFactorArray_getCount (m_native); }
        }

        public unsafe DVector3d this[int index]
        {
            get
            {
                // Checked before getCP, so the pointer dereferenced below is in range.
                if (index < 0 || index >= norlaniaRgbFactorArray_getCount (m_native)) 
                    throw new System.ArgumentException ("Invalid index");

                // Built field by field rather than through WrapperHelper.
                DVector3d result = new DVector3d();
                // Pointer into the native element. Its fields are read directly below.
                Bentley.RgbFactor * factor = norlaniaRgbFactorArray_getCP (m_native, (uint)index);

                // Channel-to-axis mapping, for example red 0.5, green 0.25 and blue 1 give the
                // vector (0.5, 0.25, 1).
                result.X = factor->red;
                result.Y = factor->green;
                result.Z = factor->blue;
                return result;
            }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    public partial class RgbFactorAsDVector3dEnumerator : System.Collections.Generic.IEnumerator<DVector3d>
    {
        /// <summary>
        /// Same pointer as the owning RgbFactorAsDVector3dCollection.
        /// </summary>
        private unsafe norlaniaRgbFactorArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        internal unsafe RgbFactorAsDVector3dEnumerator(norlaniaRgbFactorArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// The state machine matches the other enumerators. An empty array yields false on the
        /// first call.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaRgbFactorArray_getCount (m_native)));
            }

            uint next = m_current + 1;
            // The end test uses the live native count.
            if (next >= norlaniaRgbFactorArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        public virtual void Reset()
        {
            m_currentValid = false;
        }

        /// <summary>
        /// Both Current properties go through GetMember for the element at m_current. The
        /// non-generic one boxes the vector.
        /// </summary>
        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual DVector3d Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Read-only view of a norlaniaFloatRgbArray, returning FloatRgb values converted by
    /// WrapperHelper.
    /// </summary>
    public class FloatRgbCollection : IEnumerable<FloatRgb>
    {
        private unsafe norlaniaFloatRgbArray* m_native;
        private unsafe Object m_container;
        private bool m_isReadOnly;

        private unsafe void ValidateIndex(int index)
        {
            if (index < 0 || index >= norlaniaFloatRgbArray_getCount (m_native))
                throw new System.ArgumentException("Invalid index");
        }

        /// <summary>
        /// Stores the arguments as given. The read-only flag is only reported, because there is no
        /// setter.
        /// </summary>
        internal unsafe FloatRgbCollection(norlaniaFloatRgbArray* peer, Object container, bool isReadOnly)
        {
            m_native = peer;
            m_container = container;
            m_isReadOnly = isReadOnly;
        }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }


        public virtual unsafe System.Collections.Generic.IEnumerator<FloatRgb> GetEnumerator()
        {
            // Fresh enumerator each call, sharing this collection's pointer and container.
            return new FloatRgbEnumerator(m_native, m_container);
        }

        public unsafe int Count
        {
            get { return (int)norlaniaFloatRgbArray_getCount (m_native); }
        }

        public unsafe FloatRgb this[int index]
        {
            // Negative or too-large indices throw before any native access.
            get { if (index < 0 || index >= norlaniaFloatRgbArray_getCount (m_native)) throw new System.ArgumentException ("Invalid index");
                // Each read converts the native element anew.
                return WrapperHelper.ConvertFloatRgbToManaged (norlaniaFloatRgbArray_getCP (m_native, (uint)index)); }
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
    }

    /// <summary>
    /// Walks a norlaniaFloatRgbArray, converting each element through GetMember.
    /// </summary>
    public class FloatRgbEnumerator : System.Collections.Generic.IEnumerator<FloatRgb>
    {
        private unsafe norlaniaFloatRgbArray* m_native;
        private unsafe Object m_container;

        private bool m_currentValid;
        private uint m_current;

        private unsafe FloatRgb GetMember()
        {
            return WrapperHelper.ConvertFloatRgbToManaged (norlaniaFloatRgbArray_getCP (m_native, m_current));
        }

        internal unsafe FloatRgbEnumerator(norlaniaFloatRgbArray* components, Object container)
        {
            m_native = components;
            m_container = container;
        }

        public bool HasParentObject()
        {
            return m_container != null;
        }

        /// <summary>
        /// Same sequence as the other enumerators, with the first call testing for an empty array
        /// and later ones advancing while in range.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!m_currentValid)
            {
                m_currentValid = true;
                m_current = 0;
                return (m_currentValid = (m_current != norlaniaFloatRgbArray_getCount (m_native)));
            }

            uint next = m_current + 1;
            // Once at the end, m_current stays on the last element.
            if (next >= norlaniaFloatRgbArray_getCount (m_native))
            {
                return false;
            }

            m_current = next;
            return true;
        }

        public virtual void Reset()
        {
            m_currentValid = false;
        }

        System.Object System.Collections.IEnumerator.Current
        {
            get { return GetMember(); }
        }

        public virtual FloatRgb Current
        {
            get { return GetMember(); }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Converts native-style status codes and null arguments into exceptions so callers can use
    /// them as one-line guards.
    /// </summary>
    public static class StatusHandler
        {
        /// <summary>
        /// Zero passes and returns 0. Any other value, such as 3, throws a plain System.Exception
        /// that carries no message or status value.
        /// </summary>
        public static int HandleStatus(int status)
            {
            if (0 != status)
            {
                throw new System.Exception ();
            }
            return 0;
            }

        /// <summary>
        /// Throws when obj is null, naming argName in the message. For example, argName "points"
        /// gives "Argument 'points' is null".
        /// </summary>
        public static void VerifyNotNull(Object obj, string argName)
            {
            if (null == obj)
                {
                throw new System.Exception("Argument '" + argName + "' is null");
                }
            }
        }
}
