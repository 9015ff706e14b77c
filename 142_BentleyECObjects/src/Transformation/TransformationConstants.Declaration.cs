namespace Bentley.ECObjects.Transformation
    {
#pragma warning disable 0169
#pragma warning disable 0414
    /// <summary>
    /// The SCHEMA_ constants name members of the mapping schema classes, while the other fields are
    /// element and attribute names used in mapping files.
    /// </summary>
    internal static partial class TransformationConstants
        {

        }
#pragma warning restore 0169
#pragma warning restore 0414
    }
