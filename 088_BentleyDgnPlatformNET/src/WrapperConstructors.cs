// The constructors that 088's own classes call: each wraps the native object it is
// given and keeps the managed owner that it is handed as its container.
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public partial class DisplayPath { internal unsafe DisplayPath (Bentley.DgnPlatform.DisplayPath* native) { m_native = native; } }
    public partial class ACSManager { internal unsafe ACSManager (Bentley.DgnPlatform.IACSManager* native) { } }
    public partial class DimStylePropMask { internal unsafe DimStylePropMask (Bentley.DgnPlatform.DimStylePropMask* native) { m_native = native; } }
    public partial class DgnDocumentManager { internal unsafe DgnDocumentManager (Bentley.DgnPlatform.DgnDocumentManager* native) : this () { } }
    public partial class LsComponent { internal unsafe LsComponent (Bentley.DgnPlatform.LsComponent* native, object container) { m_native = native; m_container = container; } }
    public partial class LsCompoundComponent { internal unsafe LsCompoundComponent (Bentley.DgnPlatform.LsCompoundComponent* native, object container) : base ((Bentley.DgnPlatform.LsComponent*)native, container) { m_peer = native; } }
    public partial class LsInternalComponent { internal unsafe LsInternalComponent (Bentley.DgnPlatform.LsInternalComponent* native, object container) : base ((Bentley.DgnPlatform.LsComponent*)native, container) { m_peer = native; } }
    public partial class LsPointComponent { internal unsafe LsPointComponent (Bentley.DgnPlatform.LsPointComponent* native, object container) : base ((Bentley.DgnPlatform.LsComponent*)native, container) { m_peer = native; } }
    public partial class LsStrokePatternComponent { internal unsafe LsStrokePatternComponent (Bentley.DgnPlatform.LsStrokePatternComponent* native, object container) : base ((Bentley.DgnPlatform.LsComponent*)native, container) { m_peer = native; } }
    public partial class LsSymbolComponent { internal unsafe LsSymbolComponent (Bentley.DgnPlatform.LsSymbolComponent* native, object container) : base ((Bentley.DgnPlatform.LsComponent*)native, container) { m_peer = native; } }
    public partial class LsSymbolGraphicsCreator { internal unsafe LsSymbolGraphicsCreator (Bentley.DgnPlatform.LsSymbolGraphicsCreator* native) { m_native = native; } }
    public partial class IndentationData
        {
        internal unsafe IndentationData (Bentley.DgnPlatform.IndentationData* native) { m_native = native; }
        internal unsafe IndentationData (Bentley.DgnPlatform.IndentationData* native, ParagraphProperties container) { m_native = native; m_container = container; }
        }
    public partial class ViewGroup { internal unsafe ViewGroup (Bentley.DgnPlatform.ViewGroup* native) { m_native = native; } }
    public partial class ViewInfo { internal unsafe ViewInfo (Bentley.DgnPlatform.ViewInfo* native, object container) { m_native = native; m_container = container; } }
    public partial class ViewPortInfo { internal unsafe ViewPortInfo (Bentley.DgnPlatform.ViewPortInfo* native, object container) { m_native = native; m_container = container; } }
    public partial class MultilineStylePropMask { internal unsafe MultilineStylePropMask (Bentley.DgnPlatform.MultilineStylePropMask* native) { m_native = native; } }
    public partial class VueSettings { internal unsafe VueSettings (Bentley.DgnPlatform.VueSettings* native) { m_native = native; } }
    public partial class ElementAgenda { internal unsafe ElementAgenda (Bentley.DgnPlatform.ElementAgenda* native) { m_native = native; } }
    public partial class NamedBoundaryEnumerator { internal unsafe NamedBoundaryEnumerator (Bentley.DgnPlatform.NamedBoundaryCollection* native) { m_native = native; } }
    public partial class NamedBoundaryGroupEnumerator { internal unsafe NamedBoundaryGroupEnumerator (Bentley.DgnPlatform.NamedBoundaryGroupCollection* native) { m_native = native; } }
    public partial class NamedGroupEnumerator { internal unsafe NamedGroupEnumerator (Bentley.DgnPlatform.NamedGroupCollection* native) { m_native = native; } }
    public partial class NamedViewEnumerator { internal unsafe NamedViewEnumerator (Bentley.DgnPlatform.NamedViewCollection* native, DgnFile container) { m_native = native; m_container = container; } }
    public partial class RasterClipEnumerator { internal unsafe RasterClipEnumerator (Bentley.DgnPlatform.RasterClipCollection* native, RasterClipProperties container) { m_native = native; m_container = container; } }
    public partial class ViewGroupEnumerator { internal unsafe ViewGroupEnumerator (Bentley.DgnPlatform.ViewGroupCollection* native, DgnFile container) { m_native = native; m_container = container; } }
    public partial class SurfaceParticleGenerator { internal unsafe SurfaceParticleGenerator (Bentley.DgnPlatform.SurfaceParticleGenerator* native, TextureReplicator container) { m_native = native; m_container = container; } }

    /// <summary>A formatter's or parser's clone gets its own native block holding a copy of the original's settings.</summary>
    public partial class VolumeFormatter { internal unsafe VolumeFormatter (VolumeFormatter other) { m_native = (Bentley.DgnPlatform.VolumeFormatter*)NativeClone.Of (other.m_native); } }
    public partial class PointParser { internal unsafe PointParser (PointParser other) { m_native = (Bentley.DgnPlatform.PointParser*)NativeClone.Of (other.m_native); } }

    static unsafe class NativeClone
        {
        /// <summary>A new native block whose property bag is a copy of the source's.</summary>
        internal static void* Of (void* source)
            {
            void* p = (void*)Marshal.AllocHGlobal (16);
            Bentley.DgnPlatform.Store.NativeBag.Copy (p, source);
            return p;
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal partial class StructInstanceLocator
        {
        internal StructInstanceLocator (string accessString, uint arrayIndex, DgnNativeBackedECDInstance parent)
            {
            m_accessString = accessString;
            m_arrayIndex = arrayIndex;
            m_parentInstance = parent;
            m_baseLocator = null == parent ? null : parent.Locator;
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class MultilineSymbology { internal unsafe MultilineSymbology (Bentley.DgnPlatform.MultilineSymbology* native) { m_native = native; } }
    public partial class EdfCharStream { internal unsafe EdfCharStream (Bentley.DgnPlatform.CharStream* peer, object container) : base (peer, container) { } }
    public partial class LineBreak { internal unsafe LineBreak (Bentley.DgnPlatform.WhiteSpace* peer, object container) : base (peer, container) { } }
    public partial class GradientSymbology
        {
        /// <summary>A copy of the native gradient (its 136 bytes), so the managed value does not track later changes.</summary>
        internal unsafe GradientSymbology (Bentley.DgnPlatform.GradientSymb* native)
            {
            m_native = new byte[136];
            if (null != native)
                Marshal.Copy ((IntPtr)native, m_native, 0, m_native.Length);
            }
        }
    }
