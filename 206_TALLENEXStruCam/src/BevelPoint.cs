/*
 * Holds a position together with two bevel pairs and an edge-type hint. Each constructor sets more
 * of these, and anything not passed keeps its initial value.
 */
namespace TALLENEX.StruCam
{
	/// <summary>
	/// Summary description for BevelPoint.
	/// </summary>
	//These are the points where the bevels are intersected
	//with the edges of the faceplan profiles
	public class BevelPoint
	{
		Pair mPos;
		/// <summary>
		/// Left at the enum's default value unless the four-argument constructor or the setter
		/// assigns it.
		/// </summary>
		ProfilePoint.EdgeType mHintEdgeType ;
		/// <summary>
		/// Field initializers run before the constructor bodies, so each instance starts with its
		/// own (0,0) pairs. The three- and four-argument constructors then overwrite them.
		/// </summary>
		Pair mFirstBevel = new Pair(0,0);
		Pair mSecondBevel = new Pair(0,0);
		public BevelPoint(Pair pos)
		{
			this.Pos = pos;
		}
        public BevelPoint(Pair pos,Pair firstBevel, Pair secondBevel)
		{
			this.Pos = pos;
			this.FirstBevel = firstBevel;
			this.SecondBevel = secondBevel;
		}
        public BevelPoint(Pair pos, Pair firstBevel, Pair secondBevel, ProfilePoint.EdgeType hintEdgeType)
		{
			this.Pos = pos;
			this.FirstBevel = firstBevel;
			this.SecondBevel = secondBevel;
			this.HintEdgeType = hintEdgeType;
		}
		#region	Accessors
		public Pair Pos
		{
			get{return mPos;}
			set{mPos = value;}
		}
        public Pair FirstBevel
		{
			get{return mFirstBevel;}
			set{mFirstBevel = value;}
		}
        public Pair SecondBevel
		{
			get{return mSecondBevel;}
			set{mSecondBevel = value;}
		}
        public ProfilePoint.EdgeType HintEdgeType
		{
			get{return mHintEdgeType;}
			set{mHintEdgeType = value;}
		}
		#endregion
	}
}
