using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// The custom-criterion renderers that loaded extensions provide (shared implementations of
    /// ICustomCriterionRenderer in the extension directory).
    /// </summary>
    public static class CustomCriterionRenderers
        {
        /// <summary>The renderers offered for queries on the connection.</summary>
        public static ICustomCriterionRenderer[] GetRenderers (RepositoryConnection connection)
            {
            return (ICustomCriterionRenderer[])ExtensionDirectory.GetSharedImplementationsOf(typeof(ICustomCriterionRenderer));
            }

        /// <summary>The renderer of the criterion with the given name, or null.</summary>
        public static ICustomCriterionRenderer FindRendererByCriterionName (string criterionName)
            {
            foreach (ICustomCriterionRenderer renderer in GetRenderers(null))
                if (renderer.CriterionName == criterionName)
                    return renderer;
            return null;
            }
        }
    }
