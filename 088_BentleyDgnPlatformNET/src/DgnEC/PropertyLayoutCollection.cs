/*
 * Defines keys and entries for looking up EC properties: PropertyCacheKey joins an enabler value,
 * a class name and an access string and hashes them once, PropertyCacheKeyComparer lets those keys
 * serve in hashed collections, and PropertyCacheEntry pairs a property with its value accessor.
 * PropertyLayoutCollection separately holds a GC handle to a byte buffer, read by GetLayoutBuffer
 * and released by FreeLayoutBuffer.
 */
using System;
using System.Collections.Generic ;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal class PropertyLayoutCollection
        {
        public System.Runtime.InteropServices.GCHandle m_gcHandleOfLayoutBuffer;
        public byte[]       GetLayoutBuffer ()
            {
            // Returns null when the handle was never allocated or has already been freed.
            return m_gcHandleOfLayoutBuffer.IsAllocated ? (byte[]) m_gcHandleOfLayoutBuffer.Target : null;
            }
        public void         FreeLayoutBuffer ()
            {
            // The IsAllocated check makes repeated calls harmless, since GCHandle.Free throws on a
            // handle that is not allocated.
            if (this.m_gcHandleOfLayoutBuffer.IsAllocated)
                m_gcHandleOfLayoutBuffer.Free();
            }
        }

    internal class PropertyCacheEntry
        {
        public IECProperty Property; public ECValueAccessor Accessor;
        public PropertyCacheEntry (IECProperty mProperty, ECValueAccessor accessor) { Property = mProperty; Accessor = accessor; }
        }

    internal class PropertyCacheKey
        {
        public long m_enabler;
        public string m_className;
        public string m_accessString;
        public int m_hashValue;
        public PropertyCacheKey (long enabler, string className, string managedAccessString, string structPrefix)
            {
            m_enabler       = enabler;
            m_className     = className;
            if (!String.IsNullOrEmpty(structPrefix))
                m_accessString  = m_accessString + structPrefix + "." + managedAccessString;
            else
                m_accessString  = managedAccessString;

            // Both 32-bit halves of the enabler are folded in, so enablers differing only in their
            // high bits still hash differently.
            m_hashValue     = m_accessString.GetHashCode() ^ m_className.GetHashCode() ^ (int)(m_enabler >> 32) ^ (int) m_enabler;
            }
        }

    internal class PropertyCacheKeyComparer : IEqualityComparer<PropertyCacheKey>
        {
        [return: MarshalAs (UnmanagedType.U1)] 
        public virtual bool Equals (PropertyCacheKey a, PropertyCacheKey b)
            {
            // Checks the same three fields used in the hash, using ordinal string comparison, so
            // equal keys always share a hash.
            if (a.m_enabler != b.m_enabler)
                return false;

            if (!a.m_className.Equals (b.m_className))
                return false;

            return a.m_accessString.Equals(b.m_accessString);
            }

        public virtual int  GetHashCode (PropertyCacheKey key)
            {
            return key.m_hashValue;
            }
        }
    } // End DgnPlatformNET.DgnEC namespace
