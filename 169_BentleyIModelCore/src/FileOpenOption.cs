namespace Bentley.IModel.Core
{
    /// <summary>
    /// Defines the behavior of Open, when reading an IModelFile.
    /// </summary>
    public enum FileOpenOption
    {
        /// <summary>
        /// File is opened read-only.
        /// </summary>
        READONLY = 1,

        /// <summary>
        /// Override boundary data using the elements in the file.
        /// </summary>
        AUGMENT = 2
    }
}
