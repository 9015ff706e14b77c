namespace Bentley.IModel.Core
{
    /// <summary>
    /// Defines what type of views in an IModel.
    /// </summary>
    internal enum ViewType
    {
        /// <summary>
        /// 2d View
        /// </summary>
        DGN = 1,

        /// <summary>
        /// 3d View
        /// </summary>
        IMODEL = 2,

        /// <summary>
        /// Standard Predefined View
        /// </summary>
        StandardView = 3
    }
}
