/*
 * Stores the description of a spiral transition: a type string, start and end points, start and
 * end bearings, start and end curvatures, and an optional attached geometry. Each value has a
 * getter and a setter. Every setter stores its argument without checks and returns true, so values
 * can be set in any order and none is derived from another. DispatchToDDHandler passes the object
 * to a handler as an ISpiral.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// A spiral transition curve between a tangent and arc.
/// </summary>
    [Serializable]
     public class Spiral : NullGeometry, ISpiralConstruction
        {
        /// <summary>
        /// Free-form text, stored and returned as given, with no check against any set of kinds; it
        /// is null until SetSpiralType is called.
        /// </summary>
        private string mSpiralType;
        private DPoint3d mStartPoint;
        private Angle mStartBearing;
        /// <summary>
        /// Kept independently of mEndCurvature; nothing here derives either curvature from the
        /// other or from the points and bearings.
        /// </summary>
        private double mStartCurvature;
        
        private DPoint3d mEndPoint;
        private Angle mEndBearing;
        private double mEndCurvature;
        
        /// <summary>
        /// Null until SetGeometry is called, and nothing in this class keeps it consistent with the
        /// start and end values.
        /// </summary>
        private IGeometry mGeom;

        /// <summary>
        /// Constructor
        /// </summary>
        public Spiral()
        {
        }

        /// <inheritdoc />
        public string GetSpiralType()  
            { 
            return mSpiralType;
            }
        /// <inheritdoc />    
        public bool SetSpiralType( string spiralType)  
            { 
            this.mSpiralType = spiralType;
            return true;
            }

        /// <inheritdoc />
        public DPoint3d GetStartPoint()  
            { 
            return mStartPoint;
            }
        /// <inheritdoc />
        public bool SetStartPoint( DPoint3d startPoint)  
            { 
            this.mStartPoint = startPoint;
            return true;
            }

        /// <inheritdoc />
        public Angle GetStartBearing()  
            { 
            return mStartBearing;
            }
        /// <inheritdoc />
        public bool SetStartBearing( Angle startBearing)  
            { 
            this.mStartBearing = startBearing;
            return true;
            }

        /// <inheritdoc />
        public double GetStartCurvature()  
            { 
            return mStartCurvature;
            }
        /// <inheritdoc />
        public bool SetStartCurvature( double startCurvature)  
            { 
            this.mStartCurvature = startCurvature;
            return true;
            }

        /// <inheritdoc />
        public DPoint3d GetEndPoint()  
            { 
            return mEndPoint;
            }
        /// <inheritdoc />
        public bool SetEndPoint( DPoint3d endPoint)  
            { 
            this.mEndPoint = endPoint;
            return true;
            }

        /// <inheritdoc />
        public Angle GetEndBearing()  
            { 
            return mEndBearing;
            }
        /// <inheritdoc />
        public bool SetEndBearing( Angle endBearing)  
            { 
            this.mEndBearing = endBearing;
            return true;
            }

        /// <inheritdoc />
        public double GetEndCurvature()  
            { 
            return mEndCurvature;
            }
        /// <inheritdoc />
        public bool SetEndCurvature( double endCurvature)  
            { 
            this.mEndCurvature = endCurvature;
            return true;
            }

        /// <inheritdoc />
        public IGeometry GetGeometry()  
            { 
            return mGeom;
            }
        /// <inheritdoc />
        public bool SetGeometry( IGeometry geometry)  
            { 
            this.mGeom = geometry;
            return true;
            }

        /// <inheritdoc />
        public bool ValidateConstruction()  
            {
            
            return true;
            }
    
        /// <inheritdoc />
        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the handler's ISpiral overload at compile time, so the handler
            // receives the spiral through that interface.
            handler.DDHandle((ISpiral)this);
            }
        }
}
