// Stands in for the DWG toolkit, an outside engine (its runtime classes, database objects, strings and resbuf
// chains) and the CAD host's DWG bridge types over it (Bentley.RealDwg): plain value types with the toolkit's
// 32-bit layouts and the toolkit calls the civil DWG export add-in (125) makes. No DWG is read or written.
using System;
using System.Runtime.InteropServices;

/// <summary>A toolkit object: the runtime class it is of.</summary>
public unsafe partial struct AcRxObject { public AcRxClass* isA; }
public partial struct AcRxClass { internal int handle; }
public partial struct AcRxDictionary { internal int handle; }
/// <summary>A database object: the head of its xdata chain.</summary>
public unsafe partial struct AcDbObject { public resbuf* xData; }
public partial struct AcDbDatabase { internal int handle; }
public partial struct AcString { internal int handle; }

/// <summary>A result buffer: next link at 0, group code at 4, value (a string pointer for string codes) at 8.</summary>
[StructLayout (LayoutKind.Sequential, Size = 24)]
public partial struct resbuf { internal int next; }

namespace Acad
    {
    public enum ErrorStatus { eOk = 0 }
    }

namespace Bentley.RealDwg
    {
    public enum RealDwgStatus { RealDwgSuccess = 0 }

    public partial struct ConvertContext { internal int handle; }
    public partial struct ConvertFromDgnContext { internal int handle; }

    [StructLayout (LayoutKind.Sequential, Size = 24)]
    public partial struct RealDwgResBuf { internal int next; }

    public static partial class RealDwgXDataUtil
        {
        [StructLayout (LayoutKind.Sequential, Size = 28)]
        public partial struct FindMSDataTraverseArg { internal int resType; }
        }

    /// <summary>The toolkit calls of an add-in's module functions (its Module1 derives from this module).</summary>
    public unsafe class RealDwgNativeModule : Bentley.Ustn.UstnNativeModule
        {
        protected RealDwgNativeModule () { }

        public static resbuf* acutNewRb (int type)
            {
            resbuf* rb = (resbuf*)Marshal.AllocHGlobal (sizeof (resbuf));
            for (int i = 0; i < sizeof (resbuf); i++)
                ((byte*)rb)[i] = 0;
            *(short*)((byte*)rb + 4) = (short)type;
            return rb;
            }

        static readonly AcRxClass* s_classDesc = (AcRxClass*)Marshal.AllocHGlobal (sizeof (AcRxClass));
        static readonly AcRxClass* s_dictionaryDesc = (AcRxClass*)Marshal.AllocHGlobal (sizeof (AcRxClass));
        static readonly char* s_empty = (char*)Marshal.StringToHGlobalUni ("");

        /// <summary>The runtime class of runtime classes (AcRxClass::desc).</summary>
        public static AcRxClass* GetRxClassDesc () { return s_classDesc; }

        /// <summary>The runtime class of dictionaries (AcRxDictionary::desc).</summary>
        public static AcRxClass* GetRxDictionaryDesc () { return s_dictionaryDesc; }

        /// <summary>The DWG database a conversion writes: the stand-in converts nothing, so there is none.</summary>
        public static AcDbDatabase* GetDatabase (Bentley.RealDwg.ConvertContext* context) { return null; }

        /// <summary>The characters of a toolkit string: the stand-in's strings are empty.</summary>
        public static char* GetAcStringChars (AcString* s) { return s_empty; }

        /// <summary>Frees a chain (its string values with it).</summary>
        public static int acutRelRb (resbuf* rb)
            {
            while (null != rb)
                {
                resbuf* next = (resbuf*)(IntPtr)rb->next;
                short type = *(short*)((byte*)rb + 4);
                if (type >= 1000 && type <= 1003)
                    Marshal.FreeHGlobal (*(IntPtr*)((byte*)rb + 8));
                Marshal.FreeHGlobal ((IntPtr)rb);
                rb = next;
                }
            return 0;
            }

        /// <summary>Replaces *slot with a copy of text.</summary>
        public static Acad.ErrorStatus acutUpdString (char* text, char** slot)
            {
            if (null != *slot)
                Marshal.FreeHGlobal ((IntPtr)(*slot));
            *slot = null == text ? null : (char*)Marshal.StringToHGlobalUni (new string (text));
            return Acad.ErrorStatus.eOk;
            }
        }
    }
