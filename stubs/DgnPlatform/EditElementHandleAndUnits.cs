// Stands in for the CAD platform's native edit element handle as 200's element builders (MSElementHelper) fill it:
// a handle on an element of a model, laid out as ElementHandle so that the handle converts to its managed element.
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EditElementHandle
        {
        internal PersistentElementRef* m_ref;

        /// <summary>Puts the handle on that element.</summary>
        public void SetElementRef (PersistentElementRef* elementRef) { m_ref = elementRef; }

        /// <summary>The element the handle is on, or null.</summary>
        public PersistentElementRef* GetElementRef () { return m_ref; }
        }
    }

public unsafe partial class DgnPlatformNativeModule
    {
    /// <summary>Design-file units per metre of a model: the stand-in's design files keep no unit settings and are in metres.</summary>
    public static double DgnModel_GetUorPerMeter (Bentley.DgnPlatform.DgnModel* m) { return null == Bentley.DgnPlatform.NativeStore.Model (m) ? 0 : 1.0; }
    }
