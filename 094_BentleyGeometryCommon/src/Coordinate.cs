using System;
using System.ComponentModel;


namespace Bentley.Geometry.Common
{
	/// <summary>
	/// A Coordinate is a single point given by its coordinates.
	/// </summary>
	[Serializable]
	public class Coordinate : NullGeometry, ICoordinate
	{
		#region ----- constructors -----
		/// <summary>
		/// Constructor with supplied coordinates
		/// </summary>
		/// <param name="xyz"></param>
		public Coordinate( [Description("Point coordinates.")] DPoint3d xyz)
		{
			// The point is fixed at construction; no setter exists.
			this.mXYZ=xyz;
		}
        #endregion		

        #region ICoordinate implementation
        /// <summary>ICoordinate method</summary>
		public void GetCoordinate(
			[Description("Point coordinates.") ]
			out DPoint3d xyz
			)
		{
			xyz = this.mXYZ;
		}
        #endregion
		#region ----- private data -----		
		private DPoint3d mXYZ;
        #endregion
	}//Coordinate

    /// <summary>
    /// Passes every call through to the wrapped coordinate, so later changes to that object show
    /// through.
    /// </summary>
    public class CoordinateProxy : GeometryProxy<ICoordinate>, ICoordinate {
        #region ----- constructors -----
		public CoordinateProxy( ICoordinate client): base( client ) {}
		#endregion        
        /// <summary>
        /// A null client makes this call throw.
        /// </summary>
        public void GetCoordinate([Description("Point coordinates.")] out DPoint3d xyz) { Client.GetCoordinate(out xyz); }
    };//CoordinateProxy
}
