using System.Globalization;
using System.Resources;

#pragma warning disable 1591

namespace Bentley.ECObjects.Schema.Localization
    {
    #region GetResourceSet delegate definition
    /// <summary>
    /// Handler delegate type for getting the ResourceSet for a CultureInfo
    /// </summary>
    public delegate ResourceSet GetResourceSet (CultureInfo culture, bool createIfNotExists, bool tryParents);
    #endregion GetResourceSet delegate definition
    }
