namespace Bentley.Structural.Ism.ApiImp
{
    using Bentley.Structural.Ism.Api_3_0;
    using Bentley.Structural.Ism.Api_5_0;

    /// <summary>
    /// This is the base class that provides the basic implementation for 2D abstract geometry types.
    /// </summary>
    public abstract class IsmGeometric2D : IsmGeometric, Api_3_0.IIsmGeometric2D, Api_4_0.IIsmGeometric2D, Api_5_0.IIsmGeometric2D
    {
        #region IIsmGeometric2D interface

        /// <summary>
        /// Each concrete type computes its own box; this base stores nothing, so derived classes
        /// own all state.
        /// </summary>
        public abstract IsmBoundingBox2D BoundingBox { get; }

        #endregion IIsmGeometric2D interface

        protected IsmGeometric2D()
        {
        }

        /// <summary>
        /// Always 2, so callers holding only the IsmGeometric base can tell planar geometry from
        /// solid geometry without a type test.
        /// </summary>
        public override int Dimensions
        {
            get
            {
                return 2;
            }
        }
    }
}
