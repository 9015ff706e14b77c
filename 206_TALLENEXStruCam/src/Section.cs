using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// This class defines the cross section of a piece.
    /// </summary>
    [Serializable()]
    public class Section
    {
        #region Private member variables

        /// <summary>
        /// This collection contains all the parameters related to the cross section.
        /// </summary>
        /// <remarks>The parameters are read from the XML file.</remarks>
        private List<double> mParameters;

        /// <summary>
        /// This object contains the section's shape.
        /// </summary>
        private string mShape;

		/// <summary>
		/// This object contains the section's stock size that is specific to the Unit.
		/// </summary>
		private string mStocksize;
		
		#endregion Private member variables

        #region Constructors

        /// <summary>
        /// Constructor which takes in the shape of the section
        /// </summary>
        /// <param name="sectionShape">shape of the section which must be a valid shape
        /// defined in the XML file</param>
        public Section(string sectionShape)
        {
            Shape = sectionShape; 
            // Parameters start empty. Reading any dimension before they are filled throws
            // ArgumentOutOfRangeException.
            mParameters = new List<double>();
        }
        
        #endregion Constructors

        #region Public properties
        /// <summary>
        ///  Property (get and set) for<see cref="mShape"/>.
        /// </summary>
		public string Shape
		{
			get { return mShape; }
			set { mShape = value; }
		}

		/// <summary>
		///  Property (get and set) for<see cref="mStocksize"/>.
		/// </summary>
		public string StockSize
		{
			get { return mStocksize; }
			set { mStocksize = value; }
		}

        /// <summary>
        ///  Property (get and set) for<see cref="mParameters"/>.
        /// </summary>
        public IList<double> Parameters
        {
            get { return mParameters; }
			// If the assigned list is not a List<double>, its values are copied into a new
			// List<double>.
			set { mParameters = value as List<double> ?? (value != null ? new List<double>(value) : null); }
        }

		public double Depth
		{
			get	{ return mParameters[0]; }
			set { mParameters[0] = value; }
		}

		public double Width
		{
			get	{
				// Plate and flat shapes keep their width in slot 3 rather than slot 1. The shape
				// test ignores case.
				if (mShape.ToLower() == "plt" || mShape.ToLower() == "flt" || mShape.ToLower() == "flat")
				{
					return mParameters[3];
				}
				else 
				{
					if (mShape.ToLower() == "asb")
					{
						// The "asb" shape has two width values. The getter returns the larger one,
						// but the setter writes only slot 1.
						return Math.Max(mParameters[1], mParameters[2]);
					}
					else
					{
						return mParameters[1];
					}
				}
			}
			
			set 
			{
				if (mShape.ToLower() == "plt" || mShape.ToLower() == "flt" || mShape.ToLower() == "flat")
				{
					mParameters[3] = value;
				}
				else
				{
					mParameters[1] = value;
				}
			}
		}

		public double FlangeThickness
		{
			get
			{
				if (mShape.ToLower() == "asb")
				{
					// The "asb" shape stores two flange thicknesses in slots 3 and 4. Reads return
					// the larger, and the setter writes both.
					return Math.Max(mParameters[3], mParameters[4]);
				}
				else
				{
					return mParameters[2];
				}
			}
			set
			{
				if (mShape.ToLower() == "asb")
				{
					mParameters[3] = value;
					mParameters[4] = value;
				}
				else
				{
					mParameters[2] = value;
				}
			}
		}

		public double WebThickness
		{
			get 
			{ 
				if (mShape.ToLower() == "asb")
				{
					return mParameters[5];
				}
				else
				{
					// For plate shapes slot 3 is also Width, so setting WebThickness on a plate
					// changes its width as well.
					return mParameters[3];
				}
			}
			set 
			{ 
				if (mShape.ToLower() == "asb")
				{
					mParameters[5] = value;
				}
				else
				{
					mParameters[3] = value;
				}
			}
		}

		public double RootRadius
		{
			get 
			{ 
				if (mShape.ToLower() == "asb")
				{
					// The "asb" shape keeps two root radii in slots 6 and 7. Reads return the
					// larger, and writes set both.
					return Math.Max(mParameters[6], mParameters[7]);
				}
				else
				{
					return mParameters[4];
				}
			}
			set
			{
				if (mShape.ToLower() == "asb")
				{
					mParameters[6] = value;
					mParameters[7] = value;
				}
				else
				{
					mParameters[4] = value;
				}
			}
		}
        #endregion Public properties
    }

}
