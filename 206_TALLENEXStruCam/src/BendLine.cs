namespace TALLENEX.StruCam
{
	/// <summary>
	/// Summary description for BendLine.
	/// </summary>
	public class BendLine
	{
		//a bend line is a straight line feature that is in the layer that
		//describes transitions where the part is curved but not continuous.
		//the bendangle is a double between -180 and 180 and the Bendradius
		//is the smallest radius of the facs of the bend
		Pair mStartPoint ;
		Pair mEndPoint ;
		double mBendAngle;
		double mBendRadius ;

		/// <summary>
		/// All members start at default values until set; the points are null until assigned.
		/// </summary>
		public BendLine()
		{
		}
		#region accessors
		public Pair StartPoint
		{
			get{return mStartPoint;}
			set{mStartPoint = value;}
		}
		public Pair EndPoint
		{
			get{return mEndPoint;}
			set{mEndPoint = value;}
		}
		public double BendAngle
		{
			get{return mBendAngle;}
			set{mBendAngle = value;}
		}

		public double BendRadius
		{
			get{return mBendRadius;}
			set{mBendRadius = value;}
		}
		#endregion
	}
}
