using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{  
    /// <summary>
    /// Concrete implementation class which models a parallel equally-spaced collection of rebar (rebar set) arranged in a circle, with one bar on each end
    /// </summary>
    public class IsmCircleParallelRebar : IsmParallelRebar, 
 Api_3_0.IIsmCircleParallelRebar, Api_4_0.IIsmCircleParallelRebar, Api_5_0.IIsmCircleParallelRebar 
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCircleParallelRebar ()
            {
            s_propertyHolderInfo = new IsmPropertyHolderInfo (Bentley.Structural.Ism.Api_5_0.IsmObjectType.CircleParallelRebar, "IsmCircleParallelRebar");
            InitializePropertyHolderInfo (s_propertyHolderInfo);
            }

        /// <summary>
        /// Create the instance Profile of out-of-box classes and properties, this function needs to be called explicitly 
        /// before using any out-of-box members; static constructor is designed to do this automatically.
        /// </summary>
        public static void InitializeClass () 
            {
            }

        // To be called by derived classes during their own PropertyHolderInfo initialization
        protected static new void InitializePropertyHolderInfo (IsmPropertyHolderInfo info) 
        {
        // Base properties are registered first, so this class's properties are added after the
        // inherited ones.
        IsmParallelRebar.InitializePropertyHolderInfo (info);

        // Both properties are exposed from API V2 through V5 and can be edited.
        info.AddEcIntProperty    ("BarCount", Api.V2, Api.V5, PropertyEditability.Editable);
        info.AddEcDoubleProperty ("Diameter", Api.V2, Api.V5, PropertyEditability.Editable, "L");

        }
        /// <summary>
        /// Constructor with additional properties used to build IsmObject
        /// </summary>
        /// <param name="ecInstance">IECInstance containing initial properties values</param>
        /// <param name="ismModel">Optional IsmModel if to be given in the Constructor</param>
        // This constructor gets called by CreateIsmObjectByECInstance where an API user would want to
        // wrap an existing IECInstance with the C# class.  It must be public or the framework won't be
        // able to create it.  So, if necessary, create objects by calling this constructor without an IECInstance,
        // or set ecInstance to null in the call
        public IsmCircleParallelRebar (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
            {
            }
        /// <summary>
        /// PropertyHolder: Retrieve IsmPropertyHolderInfo for this object, which contains type and property metadata
        /// </summary>
        /// <returns> IsmPropertyHolderInfo for this object </returns>
        protected override IsmPropertyHolderInfo PropertyHolderInfo ()
            {
            // Shared by all instances. It is filled once by the static constructor.
            return s_propertyHolderInfo;
            }

        /// <summary>
        /// Perform various checks and sanitization to help ensure standards compliancy, any unsatisfied checks
        /// should be reported as exceptions to checkResults.
        /// Specific derived classes complying to certain standards should implement their own with a fall back of
        /// calling the base implementation of StandardsCheck to ensure compliancy.  For example, a derived class
        /// like CSISapRebarPier would implement a standardized CSI SAP acceptable StandardsCheck and issue errors
        /// on such things as not having an underlying CSSPlanarSurface nor CDGeomRegion as its RebarRegion as they
        /// are not acceptable to SAP.
        /// </summary>
        /// <param name="checkResults">A container to which standards check errors may be save</param>
        public override void StandardsCheck (IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck (checkResults);
            // API length units per millimetre. The Diameter range below is 100 mm to 5000 mm,
            // converted into API units.
            double minsPerDiameterValue = IsmUnitConverter.MillimetersToApi (1.0);

            checkResults.CheckNonNull ("BarCount.Required",                                this,                     BarCount,     "BarCount must be set.");
			// Only tested when the count is set, so a missing count reports just the Required
			// error and not this one as well.
			if (BarCount != null && BarCount < 4)
				{
				checkResults.AddError ("BarCount.MinimumOfFour",                           this,                    "At least 4 bars should be used for circular bar layouts");
				}

            checkResults.CheckNonNull    ("Diameter.Required",                            this,                                 Diameter, "Diameter must be set.");
            checkResults.CheckRange      ("Diameter.Range",                               this,                                 Diameter, 100.0 * minsPerDiameterValue, 5000.0 * minsPerDiameterValue, "Diameter is outside of expected range (warning only)");
			}

		/// <summary>
		/// There is no orientation clone for this rebar type...
		/// </summary>
		protected override void AdjustForFlippedRAxisSAxis ()
            {
			// With no count there are no bars to remap, so hook angles are left untouched.
			if (BarCount == null)
				return;

			int numBars         = BarCount.Value;
			// Reverses the bar order around the circle, pivoting on bar numBars / 2. Adding
			// numBars keeps the left operand non-negative, since C# % keeps the sign of the
			// dividend. For 4 bars: 0→2, 1→1, 2→0, 3→3.
			int firstBarIndex   = numBars / 2;
			int[] indicesMapper = new int[numBars];

            for  (int  curBarIndex = 0; curBarIndex < numBars; ++curBarIndex)
                {
				int  originalIndex             = curBarIndex;
                int  revisedRadendBarIndex     = (firstBarIndex - originalIndex + numBars) % numBars;

                // The mapper is indexed by the new bar index and holds the old index, so hook
                // angles can be pulled from each bar's previous position.
                indicesMapper [revisedRadendBarIndex] = originalIndex;
                }
			AdjustHookAnglesForRevisedBarIndices (indicesMapper);
			}

		/// <summary>
		/// There is no orientation clone for this rebar type...
		/// </summary>
		protected override void AdjustForFlippedSAxisTAxis ()
            {
			if (BarCount == null)
				return;

			int numBars         = BarCount.Value;
			int firstBarIndex   = numBars / 2;
			int[] indicesMapper = new int[numBars];

            for  (int  curBarIndex = 0; curBarIndex < numBars; ++curBarIndex)
                {
				int  originalIndex                 = curBarIndex;
                // Rotates the bars half a turn instead of reversing them. For 4 bars: 0→2, 1→3,
                // 2→0, 3→1. For 5 bars: 0→2, 3→0, 4→1.
                int  revisedRevstartBarIndex       = (firstBarIndex + originalIndex) % numBars;

                indicesMapper [revisedRevstartBarIndex] = originalIndex;
                }
			AdjustHookAnglesForRevisedBarIndices (indicesMapper);
			}

		/// <summary>
		/// Get all the expected hook directions for hooked bars, since this creates ordered bars, they each have an expected outward hook position.
		/// </summary>
		/// <returns> List of hook directions for each hooked bar in the set, where the direction indicates the hook is bent away to the right or left from the profile's T-axis.</returns>
		protected override List<double> OutWardHookDirectionsInRadians ()
			{
			if (BarCount == null)
				{
				IsmExceptionHelper.ThrowInternalError ("Can't calc hook directions when BarCount is null.");
				// Reached only if ThrowInternalError returns. Callers then get null instead of a
				// direction list.
				return null;
				}
			// One direction per bar, in the same bar order that CircleLayout uses for positions.
			return IsmRebarGeometryBuilder.CircleHookDirections (BarCount.Value);
			}

		/// <summary>
		/// The IsmPoint2D list of bar locations for each bar in the set to use for the individual things like shape, bar lock, template...
		/// </summary>
		/// <returns>The set of point locations defining where each bar is in the rebar's profile.</returns>
		protected override List<IsmPoint2D> GetBarPositions ()
            {
            List<IsmPoint2D> barPositions = null;
			// Each property is read once. The result stays null unless both count and diameter are
			// set.
			int?      barCount = BarCount;
			double?   diameter = Diameter;
			
            if (barCount != null && diameter != null)
                barPositions = IsmRebarGeometryBuilder.CircleLayout (barCount.Value, diameter.Value);

            return barPositions;
            }

        /// <summary>
        /// Determine if we can copy any values from the shadow object (which is identical other than settings for user or standards).
        /// </summary>
        /// <param name="tolerance">The allowable difference between many of the underlying values in the case that exact matching is not required such as in the
        /// case of user defined rebar in a project and exact matching cannot be expected.  This value should thus indicate how big of a differences should be
        /// allowed where the values are fuzzy compared, for example the tolerance values would be 1/16 in (.00159 meters) to allow up to a 1/16 inch
        /// difference between distance values.</param>
        /// <returns>True if the shadow object was consulted upon</returns>
        public override bool CopyShadowDimensions (double tolerance)
            {
            IsmCircleParallelRebar shadowBar = ShadowObject() as IsmCircleParallelRebar;       
            if (shadowBar == null)
                return false;

            // Snaps this diameter to the shadow's when they differ by no more than tolerance. That
            // keeps a user value that is slightly off matched to the standard one.
            if (IsmMath.DoubleEquals (Diameter, shadowBar.Diameter, 0.0, tolerance))
                {
                Diameter = shadowBar.Diameter;
                return true;
                }

            // Also reached when no shadow of this type exists. False means nothing was copied.
            return false;
            }

        /// <summary>
        /// Get the number of bars in the set
        /// </summary>
        /// <returns>int value or null if unset</returns>
        public override int? GetBarCount ()
            {
            return BarCount;
            }

        #region Properties

        /// <summary>
        /// Number of bars placed around the circle
        /// </summary>
        public int?  BarCount
            {
            get { return (int?)GetProperty("BarCount"); }
            set { SetProperty("BarCount", value); }
            }

        /// <summary>
        /// Diameter of the circle on which the bars are placed
        /// </summary>
        public double?  Diameter
            {
            get { return (double?)GetProperty("Diameter"); }
            set { SetProperty("Diameter", value); }
            }

        #endregion
        #region Api_3_0 - IIsmCircleParallelRebar properties

        /// <summary>
        /// Every API version's property forwards to the same stored value, so a set through any
        /// interface is seen by all of them.
        /// </summary>
        int?  Api_3_0.IIsmCircleParallelRebar.BarCount
            {
            get { return BarCount; }
            set { BarCount = value; }
            }

        double?  Api_3_0.IIsmCircleParallelRebar.Diameter
            {
            get { return Diameter; }
            set { Diameter = value; }
            }

        #endregion

        #region Api_4_0 - IIsmCircleParallelRebar properties

        int?  Api_4_0.IIsmCircleParallelRebar.BarCount
            {
            get { return BarCount; }
            set { BarCount = value; }
            }

        double?  Api_4_0.IIsmCircleParallelRebar.Diameter
            {
            get { return Diameter; }
            set { Diameter = value; }
            }

        #endregion

        #region Api_5_0 - IIsmCircleParallelRebar properties

        int?  Api_5_0.IIsmCircleParallelRebar.BarCount
            {
            get { return BarCount; }
            set { BarCount = value; }
            }

        double?  Api_5_0.IIsmCircleParallelRebar.Diameter
            {
            get { return Diameter; }
            set { Diameter = value; }
            }

        #endregion
        }
    }
