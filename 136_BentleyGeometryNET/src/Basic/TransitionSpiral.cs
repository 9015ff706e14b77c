namespace Bentley.GeometryNET.Basic
    {
    using System;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    /// A TransitionSpiral is a spiral curve, most commonly used as a transition between a straight line and a circular arc.
    /// </summary>
    [Serializable]
    public class TransitionSpiral : ITransitionSpiralConstruction
        {
        /// <summary>
        /// Free-form type name; no check against a known set of spiral types is made here.
        /// </summary>
        string mSpiralType;
        /// <summary>
        /// Coordinate placement of the spiral; null until SetPlacement and kept by reference.
        /// </summary>
        IPlacement mPlacement;
        Angle   mStartBearing;
        /// <summary>
        /// A plain double; the default is 0 until set, and no sign or range rule is enforced here.
        /// </summary>
        double  mStartRadius;
        Angle mEndBearing;
        double  mEndRadius;
        /// <summary>
        /// Fractions select the kept portion of the full spiral; both default to 0, so the start
        /// and end must be set for a nonempty range.
        /// </summary>
        double mActiveStartFraction;
        /// <summary>
        /// No check keeps this at or above the start fraction or within 0..1.
        /// </summary>
        double mActiveEndFraction;
        /// <summary>
        /// Optional separate geometry, stored as given and never derived from the other fields.
        /// </summary>
        IGeometry mGeom;

        /// <summary>
        /// Initialize a new TransitionSpiral.  This can then have the spiral type specified by SetSpiralType, the placement
        /// defined by SetPlacement, start and end bearings and radii set by setter methods and range of defined spiral
        /// retained (inactive start and end portions of the spiral removed.)
        /// </summary>
        public TransitionSpiral (){}

        #region Interface


        /// <summary>
        /// Return the Spiral type.
        /// </summary>
        /// <returns></returns>
        public string GetSpiralType ()
            {
            return mSpiralType;
            }


        /// <summary>
        /// Set the Spiral type
        /// </summary>
        /// <param name="spiralType"></param>
        /// <returns></returns>
        public bool SetSpiralType (string spiralType)
            {
            // A null type is accepted and stored as null.
            mSpiralType = spiralType;
            return true;
            }
        /// <summary>
        /// Return theplacement
        /// </summary>
        /// <returns></returns>
        public IPlacement GetPlacement()
            {
            return mPlacement;
            }

         /// <summary>
        /// Set the placement
        /// </summary>
        public bool SetPlacement (IPlacement placement)
            {
            mPlacement = placement;
            return true;
            }
        /// <summary>
        /// Return the start bearing
        /// </summary>
        /// <returns></returns>
        public Angle GetStartBearing()
            {
            return mStartBearing;
            }


        /// <summary>
        /// Set the start bearing
        /// </summary>
        /// <returns></returns>
        public bool SetStartBearing (Angle startBearing)
            {
            mStartBearing = startBearing;
            return true;
            }
        /// <summary>
        /// return the start radius
        /// </summary>
        /// <returns
        /// ></returns>
        public double GetStartRadius ()
            {
            return mStartRadius;
            }

        /// <summary>
        /// Set the start radius
        /// </summary>
        /// <param name="startRadius"></param>
        /// <returns
        /// ></returns>
        public bool SetStartRadius (double startRadius)
            {
            // Any double is stored, including zero or negative.
            mStartRadius = startRadius;
            return true;
            }

        /// <summary>
        /// return the end bearing
        /// </summary>
        /// <returns
        /// ></returns>
        public Angle GetEndBearing()
            {
            return mEndBearing;
            }

         /// <summary>
        /// Set the end bearing
        /// </summary>
        /// <returns
        /// ></returns>
        public bool SetEndBearing (Angle endBearing)
            {
            mEndBearing = endBearing;
            return true;
            }
        /// <summary>
        /// return the end radius
        /// </summary>
        /// <returns>
        /// </returns>
        public double GetEndRadius()
            {
            return mEndRadius;
            }


         /// <summary>
        /// Set the end radius
        /// </summary>
        /// <returns></returns>
        public bool SetEndRadius(double endRadius)
            {
            mEndRadius = endRadius;
            return true;
            }
         // additional params for ranged subsets

        /// <summary>
        /// return the start fraction for the partial spiral clip
        /// </summary>
        /// <returns></returns>
        public double GetActiveStartFraction()
            {
            return mActiveStartFraction;
            }

       /// <summary>
        /// Set the start fraction for the partial spiral clip
        /// </summary>
        /// <param name="activeStartFraction"></param>
        /// <returns
        /// ></returns>
        public bool SetActiveStartFraction (double activeStartFraction)
            {
            // Stored without clamping; a value such as 1.5 is kept as is.
            mActiveStartFraction = activeStartFraction;
            return true;
            }

        /// <summary>
        /// return the end fraction for the partial spiral clip
        /// </summary> 
        /// <returns></returns>
        public double GetActiveEndFraction()
            {
            return mActiveEndFraction;
            }

        /// <summary>
        /// Sets the end of the kept portion; stored without clamping or ordering against the start
        /// fraction.
        /// </summary>
        public bool SetActiveEndFraction(double activeEndFraction)
                {
                // Stored without clamping or ordering against the start fraction.
                mActiveEndFraction = activeEndFraction;
                return true;
                }

        // a geometry version assuming x is radial (usually permanently.  It's easier to rotate the profile in the frenet frame) and z is up

        /// <summary>
        /// Return a geometry version assuming x is radial (usually permanently.  It's easier to rotate the profile in the frenet frame) and z is up 
        /// </summary>
        /// <returns></returns>
        public IGeometry GetGeometry()
            {
            return mGeom;
            }

        /// <summary>
        /// Set a geometry version assuming x is radial (usually permanently.  It's easier to rotate the profile in the frenet frame) and z is up 
        /// </summary>
        /// <returns></returns>
        public bool SetGeometry(IGeometry geometry)
            {
            mGeom = geometry;
            return true;
            }
        #endregion
        #region IGeometry
        /// <summary>
        /// Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }
        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an ITransitionSpiral
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // Visitor dispatch with this object typed as a transition spiral construction.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
