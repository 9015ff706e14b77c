// More of DgnToolBarProvider: the shorter forms of GetParametersWithImage that the markup toolbar (MarkupToolBarProvider)
// calls, without a footer tool tip.
using System.Drawing;
using System.Resources;
using Bentley.Collections;

namespace Bentley.DgnNavigator
    {
    public partial class DgnToolBarProvider
        {
        internal static IExtendedParameters GetParametersWithImage (IExtendedParameters extendedParameters, string imageId, ResourceManager resourceManager)
            {
            return GetParametersWithImage (extendedParameters, imageId, resourceManager, null, null);
            }

        internal static IExtendedParameters GetParametersWithImage (IExtendedParameters extendedParameters, string imageId, Image image, ResourceManager resourceManager)
            {
            return GetParametersWithImage (extendedParameters, imageId, image, resourceManager, null, null);
            }
        }
    }
