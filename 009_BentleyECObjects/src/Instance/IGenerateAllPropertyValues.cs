namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Implemented by objects that can generate all of their property values.
    /// </summary>
    public interface IGenerateAllPropertyValues
        {
        /// <summary>
        /// Generates all property values.
        /// </summary>
        void GenerateAllPropertyValues ();
        }
    }
