/// <summary>
/// Module-level functions of the assembly: the native ones are the CAD host's (stubs/Bentley.MicroStation's MarkupNativeModule).
/// </summary>
internal partial class Module1 : Bentley.MicroStation.MarkupNativeModule
{
	/// <summary>Set while the add-in activates a model itself, so its model-change handler skips that change.</summary>
	internal static bool g_isActivatingModel;

	/// <summary>Set when the markup view needs its raster view info captured.</summary>
	internal static bool g_needsMarkupRasterViewInfo;

	/// <summary>Set while the add-in creates the markup view group.</summary>
	internal static bool g_creatingMarkupViewGroup;

	/// <summary>Whether the active file was read-only when it was opened.</summary>
	internal static bool g_isActiveFileOriginallyReadonly;

	/// <summary>The add-in's resource file (its message and value lists).</summary>
	internal static uint g_rscHandle;
}
