using Bentley.PowerPlatform;

// The host natives of Module1 that name this add-in's own native types (the kernel's Viewport) or the host's
// feature gate; the rest come from the CAD host stand-in (Bentley.Ustn.ClashDetectionNativeModule).
internal unsafe partial class Module1
{
    /// <summary>The selected viewport (fn, fv): the stand-in host has no views.</summary>
    internal static Viewport* fn() { return null; }
    internal static Viewport* fv() { return null; }

    /// <summary>A viewport's view number (fm, fu).</summary>
    internal static int fm(Viewport* viewport) { return null == viewport ? -1 : 0; }
    internal static int fu(Viewport* viewport) { return null == viewport ? -1 : 0; }

    /// <summary>Asks the host's feature gate about a feature by its number (non-zero: allowed).</summary>
    internal static int featureAspect_isAllowed(int aspect)
    {
        return FeatureAspects.IsAllowed((AspectID)aspect) ? 1 : 0;
    }
}
