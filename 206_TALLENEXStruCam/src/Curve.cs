/*
 * Abstract base for chainable curve segments that carries two bevel pairs, both starting at (0,0).
 * Subclasses provide the endpoints and Reverse, which CompositeCurve uses.
 */
namespace TALLENEX.StruCam
{
	/// <summary>
	/// Summary description for Curve.
	/// </summary>
	public abstract class Curve
	{
		protected Pair mFirstBevel = new Pair(0,0);
		protected Pair mSecondBevel = new Pair(0,0);

		public Curve()
		{
		}

		public abstract Pair GetStartPoint {get;}
		public abstract Pair GetEndPoint {get;}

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


		public abstract void Reverse();
	}
}
