// Members that 088's classes call, written by hand where the generated form would not do:
// constructors of the item-type containers, the colour of a colour-book entry, the scale enumeration, value forms of
// converters, the light manager's native pointer. Item-type libraries, lights and scales of the CAD host's own
// tables are not kept by the stand-in core: their native calls give plain results.
using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    public partial class CustomPropertyType
        {
        internal unsafe CustomPropertyType (ItemTypeLibrary lib, Bentley.DgnPlatform.CustomPropertyType* native) : base (lib, (Bentley.DgnPlatform.CustomPropertyContainer*)native) { }
        }

    public partial class ItemType
        {
        internal unsafe ItemType (ItemTypeLibrary lib, Bentley.DgnPlatform.ItemType* native) : base (lib, (Bentley.DgnPlatform.CustomPropertyContainer*)native) { }
        }

    /// <summary>A colour as red, green and blue components.</summary>
    public partial struct RgbColorDef
        {
        public byte R, G, B;

        public RgbColorDef (byte red, byte green, byte blue) { R = red; G = green; B = blue; }
        }

    /// <summary>
    /// Enumerates the scale definitions that a ScaleCollection's options admit. The stand-in core keeps no scale table,
    /// so there are none.
    /// </summary>
    public partial class ScaleEnumerator : IEnumerator<ScaleDefinition>
        {
        readonly ScaleIteratorOptions m_options;
        readonly List<ScaleDefinition> m_scales = new List<ScaleDefinition> ();
        int m_index = -1;

        internal ScaleEnumerator (ScaleIteratorOptions options) { m_options = options; }

        public ScaleDefinition Current { get { return m_index >= 0 && m_index < m_scales.Count ? m_scales[m_index] : null; } }
        object System.Collections.IEnumerator.Current { get { return Current; } }
        public bool MoveNext () { return ++m_index < m_scales.Count; }
        public void Reset () { m_index = -1; }
        public void Dispose () { }
        }

    unsafe internal abstract partial class Convert
        {
        internal static DisplayStyleFlags DisplayStyleFlagsToManaged (Bentley.DgnPlatform.DisplayStyleFlags native) { return DisplayStyleFlagsToManaged (&native); }
        internal static string WStringToManaged (sbyte* native) { return null == native ? null : System.Runtime.InteropServices.Marshal.PtrToStringAnsi ((IntPtr)native); }
        }

    public partial class LightManager
        {
        /// <summary>The native light manager (none in the stand-in core: lighting is the renderer's).</summary>
        static unsafe Bentley.DgnPlatform.LightManager* m_ptr;
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class LightElementCollection
        {
        internal unsafe LightElementCollection (Bentley.DgnPlatform.LightElementCollection* native) { m_native = native; }
        }

    public partial class LsMap
        {
        /// <summary>A map over a native one; the container (another object, or a marker) keeps its owner alive.</summary>
        internal unsafe LsMap (Bentley.DgnPlatform.LsMap* native, object container) { m_native = native; m_mapContainer = container; }
        }

    /// <summary>An element's fill colour: the colour value (a colour index, or an RGB value with its flag) stored for an EC property.</summary>
    public struct ElementFillColor
        {
        public int Color;

        public ElementFillColor (int color) { Color = color; }
        }

    /// <summary>The value of an EC property of the element fill colour type: the fill colour's integer colour value.</summary>
    public class ECElementFillColorValue : Bentley.ECObjects.Instance.ECIntegerValue
        {
        public ECElementFillColorValue (Bentley.ECObjects.Schema.IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex) { }
        }
    }
