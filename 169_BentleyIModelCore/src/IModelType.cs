namespace Bentley.IModel.Core
{
    /// <summary>
    /// Defines what dimension of elements are in an IModel
    /// </summary>
    public enum IModelType
    {
        /// <summary>
        /// 2-dimensional, engineering model.
        /// </summary>
        IMODEL2D = 2,

        /// <summary>
        /// 3-dimensional, engineering model.
        /// </summary>
        IMODEL3D = 3
    }
}
