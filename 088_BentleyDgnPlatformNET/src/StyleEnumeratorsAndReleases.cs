// Members of 088's own classes that their other members call: releases of the
// stand-in's native blocks, the text style enumeration over the design file's named "TextStyle" table, unit
// comparison by scale, and the copy of a raster transparent colour from its native definition.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatformNET
    {
    public partial class RasterClip
        {
        unsafe void DtorNoFree () { m_marshaller = null; }
        unsafe void NativeDispose () { NativeBag.Forget (m_native); m_native = null; m_marshaller = null; }
        }
    public partial class RasterClipProperties
        {
        unsafe void DtorNoFree () { m_marshaller = null; }
        unsafe void NativeDispose () { NativeBag.Forget (m_native); m_native = null; m_marshaller = null; }
        }
    public partial class TextPartId
        {
        unsafe void DtorNoFree () { m_marshaller = null; }
        unsafe void NativeDispose () { NativeBag.Forget (m_native); m_native = null; m_marshaller = null; }
        }
    public partial class TextString
        {
        unsafe void DisposeCore () { m_marshaller = null; }
        unsafe void FinalizeCore () { m_native = null; m_marshaller = null; }
        }
    public partial class DistanceFormatter { internal unsafe DistanceFormatter (Bentley.DgnPlatform.DistanceFormatter* native) { m_native = native; } }
    public partial class DistanceParser { internal unsafe DistanceParser (Bentley.DgnPlatform.DistanceParser* native) { m_native = native; } }

    public partial class UnitDefinition
        {
        /// <summary>Compares the scales (numerator / denominator) of two units: negative when this unit is the bigger one.</summary>
        internal int CompareByScale (UnitDefinition other)
            {
            double mine = m_numerator * other.m_denominator, theirs = other.m_numerator * m_denominator;
            return mine < theirs ? -1 : mine > theirs ? 1 : 0;
            }
        }

    /// <summary>Enumerates the text styles of a design file by name (its named "TextStyle" table).</summary>
    public partial class TextStyleEnumerator
        {
        List<string> m_names;
        int m_index = -1;

        bool MoveNextInternal ()
            {
            if (null == m_names)
                m_names = NamedStyleData.Names (DesignFileOf (m_designFile), Bentley.DgnPlatform.TextStyleNatives.Table);
            return ++m_index < m_names.Count;
            }
        unsafe DgnTextStyle GetMember ()
            {
            DesignFileData file = DesignFileOf (m_designFile);
            if (null == m_names || m_index < 0 || m_index >= m_names.Count || null == file)
                return null;
            return new DgnTextStyle ((Bentley.DgnPlatform.DgnTextStyle*)NamedStyleData.Open (file, Bentley.DgnPlatform.TextStyleNatives.Table, m_names[m_index]));
            }
        void FreeUnmanaged () { m_names = null; m_index = -1; }
        internal static unsafe DesignFileData DesignFileOf (DgnFile file) { return Bentley.DgnPlatform.NativeStore.File (DgnFile.GetNativeDgnFileP (file, true)); }
        }

    /// <summary>Enumerates the multiline styles of a design file by name (its named "MultilineStyle" table).</summary>
    public partial class MultilineStyleEnumerator
        {
        List<string> m_names;
        int m_index = -1;

        bool MoveNextInternal ()
            {
            if (null == m_names)
                m_names = NamedStyleData.Names (TextStyleEnumerator.DesignFileOf (m_designFile), Bentley.DgnPlatform.MultilineStyleNatives.Table);
            return ++m_index < m_names.Count;
            }
        unsafe MultilineStyle GetMember ()
            {
            DesignFileData file = TextStyleEnumerator.DesignFileOf (m_designFile);
            if (null == m_names || m_index < 0 || m_index >= m_names.Count || null == file)
                return null;
            return new MultilineStyle ((Bentley.DgnPlatform.MultilineStyle*)NamedStyleData.Open (file, Bentley.DgnPlatform.MultilineStyleNatives.Table, m_names[m_index]));
            }
        void FreeUnmanaged () { m_names = null; m_index = -1; }
        }

    public partial class RasterRgbTransparentColorDef
        {
        /// <summary>The transparent colour's settings, copied from its native definition.</summary>
        internal Dictionary<string, object> Settings = new Dictionary<string, object> ();
        internal unsafe void Initialize (void* native)
            {
            Settings = null == native ? new Dictionary<string, object> () : new Dictionary<string, object> (NativeBag.Of (native));
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    partial class WipInstanceHolder
        {
        /// <summary>Holds the native working instance for a managed instance of the enabler's class (none in the stand-in: its EC instances are kept as XML on elements).</summary>
        internal WipInstanceHolder (DgnECInstanceEnabler enabler, Bentley.ECObjects.Instance.IECInstance instance) { m_instanceBufferHandles = new List<GCHandle> (); }

        /// <summary>Frees the handles that keep the instance's buffers pinned.</summary>
        void UnpinBuffers () { Unpin (m_instanceBufferHandles); }

        internal static void Unpin (List<GCHandle> handles)
            {
            if (null == handles)
                return;
            foreach (GCHandle h in handles)
                if (h.IsAllocated)
                    h.Free ();
            handles.Clear ();
            }
        }
    }

/// <summary>The other version of the holder (global namespace): frees its pinned buffers the same way.</summary>
partial class WipInstanceHolder
    {
    void UnpinBuffers () { Bentley.DgnPlatformNET.DgnEC.WipInstanceHolder.Unpin (m_instanceBufferHandles); }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class LxoProcedure
        {
        /// <summary>Wraps a map layer's procedure (none in the stand-in, which does no procedural texturing).</summary>
        internal static unsafe LxoProcedure Create (Bentley.DgnPlatform.LxoProcedure* native, MaterialMapLayer container) { return null == native ? null : new LxoProcedure (native, container); }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class ParameterDefinitions
        {
        internal unsafe ParameterDefinitions (Bentley.DgnPlatform.IParameterDefinitions* native) { m_native = native; }

        /// <summary>The parameter definitions (none in the stand-in, which has no parametric solver).</summary>
        public IList<ParameterDefinition> GetParameterDefinitions (bool localOnly) { return new List<ParameterDefinition> (); }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class AnnotationHandler
        {
        /// <summary>A parametric cell is not annotation in the stand-in: no handler.</summary>
        internal static AnnotationHandler GetAsAnnotationHandler (ParametricCellElement element) { return null; }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal partial class DgnECDTransformation { internal DgnECDTransformation (string accessString) : base (accessString) { } }

    internal sealed partial class ECHelper
        {
        /// <summary>The native schema of that name in the file (none in the stand-in: its schemas are managed only).</summary>
        internal static unsafe void* LookupNativeSchema (DgnFile dgnFile, Bentley.ECObjects.Schema.IECSchema schema) { return null; }
        }
    }
