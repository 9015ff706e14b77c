namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A <see cref="IStrokeCollector"/> that converts strokes to geometry accumulated in an <see cref="ILineString"/>.
    /// </summary>

    public class StrokeToGeometry : NullStrokeCollector
        {
        /// <summary>
        /// Nothing in this class assigns this, so PeekGeometry returns the line string unless a
        /// subclass sets the group.
        /// </summary>
        IGroup mGroup;
        ILineStringConstruction mCurrLineString;
        AbstractFactory mFactory;
        /// <summary>
        /// Constructor for empty geometry collector.
        /// </summary>
        public StrokeToGeometry ()
            {
            // The default factory will be used for LineString construction.
            mFactory = Factory.DefaultFactory;
            }
        /// <summary>
        /// Constructor for empty geometry collector with non-default <see cref="AbstractFactory"/> for construction of LineString instances.
        /// </summary>
        public StrokeToGeometry (AbstractFactory factory)
            {
            mFactory = factory;
            if (mFactory == null)
                mFactory = Factory.DefaultFactory;
            }
        /// <summary>
        /// If accumulating geometry, return the geometry object this instance has accumulated.
        /// </summary>
        public IGeometry PeekGeometry ()
            {
            // A group takes precedence over the current line string; the result is null if no
            // point has been added.
            if (mGroup != null)
                return mGroup;
            return mCurrLineString;
            }
        /// <summary>
        /// Reset accumulations to empty
        /// </summary>
        public override void Clear ()
            {
            base.Clear ();
            mGroup = null;
            mCurrLineString = null;
            }
        /// <summary>
        /// Add a stroke point.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="fraction"></param>
        public override void AddPoint (DPoint3d xyz, double fraction)
            {

            // The line string is created lazily, so before the first point no geometry exists.
            if (mCurrLineString == null)
                mCurrLineString = mFactory.NewLineString ();

            mCurrLineString.AddPoint (xyz);
            }
        }   //  End class StrokeToGeometry
}
