namespace Bentley.ModelingFramework.MicrostationTools
{
    using Bentley.DgnPlatformNET;
    using Bentley.GeometryNET;
    using Bentley.MicroStation.Manipulators;
    using System.Collections.Generic;

    /// <summary>
    /// Manipulator built on BaseManipulator that carries a drag point index, an AccuDraw origin, a
    /// display colour index and an optional ranked list of direction lock vectors; every
    /// constructor ends with a null AccuDraw context.
    /// </summary>
    public class ThreeDManipulator : BaseManipulator
    {
        private int             m_dragIndex;        // Identifies which drag point on the object is moving.
        private DragEndType     m_endType;          // Identifies a drag point or a locate pick.
        /// <summary>
        /// Reassigned on every read of LockVec, so it only holds the last value that getter
        /// returned.
        /// </summary>
        private DVector3d       m_vec;              // The direction lock vector currently in use.
        /// <summary>
        /// Copied element by element from the caller's list, so later changes to the caller's list
        /// do not reach the manipulator.
        /// </summary>
        private List<DVector3d> m_lockVectorList;   // A list of all valid lock directions ordered from best to worst. This is provided by the developer when initializing the manipulator.
        /// <summary>
        /// -1 means no vector selected yet; LockVec returns a zero vector for any index outside the
        /// list.
        /// </summary>
        private int             m_lockVectorIndex;  // The index of the vector currently in use so we can check user input to see if they changed it. 
        private bool            m_hasDirectionLockVectors;              // True if the developer gave us an ordered list of vectors to lock to in priority.
        /// <summary>
        /// When false, the constructors also set the colour index to 3.
        /// </summary>
        private bool            m_isUseDefinedColor;                            // Decides if we use the provided color scheme vs the default white sprite colors?
        private int             m_colorIndex;                           // This is the color to dsplay when not in manipModeInOut MODE.

        private AccudrawContext m_accudrawContext;
        private DPoint3d        m_accudrawOrigin;

        // This is the outline for the UI of the manipulator
        private DPoint3d[] m_shapePointArray;

        /// <summary>
        /// Returns the vector from accuDrawOrigin to the center of the controller
        /// </summary>
        internal DVector3d VectorFromAccudrawOriginToManipulatorOrigin
        {
            // Normalized direction from the AccuDraw origin to ManipulatorOrigin, so only the
            // direction survives and the distance is lost; for example (0,0,0) to (3,4,0) gives
            // (0.6,0.8,0).
            get
            {
                DVector3d vectorToManipulatorOrigin = new DVector3d(m_accudrawOrigin, ManipulatorOrigin);
                vectorToManipulatorOrigin.NormalizeInPlace();
                return vectorToManipulatorOrigin;
            }
        }

        /// <summary>
        /// Full constructor. Lock vectors are taken only when the list is non-null and non-empty;
        /// an empty list leaves HasDirectionLockVectors false and the list null.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, int userTpye, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vectors, int colorIndex, string userDescription) : base(manipulatorOrigin)
        {
            // passEx becomes true only after the last assignment, so an exception at any earlier
            // step makes the finally block dispose the partly built object before the exception
            // propagates.
            var passEx = false;
            try { 
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                // -1 is outside every valid list index, so the first index chosen through AccuDraw
                // always differs from it and gets applied.
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                // UserDescription is never left null; a null argument keeps the empty string.
                this.UserDescription = "";
                if ( null != userDescription)
                {
                    this.UserDescription = userDescription;
                }
                
                // I don't want to use a user type I know that means nothing, because this would conflict with the toolkit
                // easier to fix here right now since we are not defining our own manipulator types.
                this.UserType = userTpye;

                if (null != vectors && vectors.Count > 0)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vectors.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var vector = e.Current;
                        this.m_lockVectorList.Add(vector);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Same as the full constructor with colour index 3. Unlike the full constructor, an empty
        /// non-null list still sets HasDirectionLockVectors to true, which leaves LockVec returning
        /// a zero vector.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, int userTpye, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vectors, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }
                
                // I don't want to use a user type I know that means nothing, because this would conflict with the toolkit
                // easier to fix here right now since we are not defining our own manipulator types.
                this.UserType = userTpye;

                // Only null is rejected here, so an empty list counts as having lock vectors.
                if (null != vectors)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vectors.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var vector = e.Current;
                        this.m_lockVectorList.Add(vector);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// No lock vectors: m_hasDirectionLockVectors stays false and m_lockVectorList stays null,
        /// so LockVec returns a zero vector.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, int userType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, string userDescription, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }
                
                // I don't want to use a user type I know that means nothing, because this would conflict with the toolkit
                // easier to fix here right now since we are not defining our own manipulator types.
                this.UserType = userType;

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// No lock vectors, colour index 3 and user-defined colour still true.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType,int userID, int userType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }
                
                // I don't want to use a user type I know that means nothing, because this would conflict with the toolkit
                // easier to fix here right now since we are not defining our own manipulator types.
                this.UserType = userType;

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// UserType is never set here, so it keeps whatever BaseManipulator gives it.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vectors, int colorIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                // A non-null empty list still sets HasDirectionLockVectors to true.
                if (null != vectors)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vectors.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var vector = e.Current;
                        this.m_lockVectorList.Add(vector);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// The description is always empty in this overload.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vectors, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != vectors)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vectors.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var vector = e.Current;
                        this.m_lockVectorList.Add(vector);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Colour index is fixed at 3 while m_isUseDefinedColor stays true.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vectors, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                // provide the sprite the colors white and gray only.
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                if (null != vectors)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vectors.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var vector = e.Current;
                        this.m_lockVectorList.Add(vector);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// m_lockVectorIndex is not set to -1 here and keeps the int default of 0, but with no list
        /// LockVec still returns a zero vector.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// These overloads without a colour argument set m_isUseDefinedColor to false and fall back
        /// to colour index 3.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                // provide the sprite the colors white and gray only.
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DragEndType dragType, int userID, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                // provide the sprite the colors white and gray only.
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserID = userID;
                this.UserDescription = "";

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// UserID and UserType are never set here, so both keep the BaseManipulator values.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, 
            int dragIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                // provide the sprite the colors white and gray only.
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserDescription = "";
                if(null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// DragType is set but UserID, UserType and the description are not; the list is copied
        /// even when it is empty.
        /// </summary>
        public ThreeDManipulator(DragEndType dragType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vector, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserDescription = "";
                if (null != vector)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vector.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var each = e.Current;
                        this.m_lockVectorList.Add(each);
                    }
                }
                
                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DragEndType dragType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = true;
                
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserDescription = "";
                if (null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DragEndType dragType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.m_endType = dragType;
                this.UserDescription = "";

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DragEndType dragType, DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                
                this.m_colorIndex = 3;
                this.m_endType = dragType;
                this.UserDescription = "";

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// DragType is never set, so m_endType keeps the enum default.
        /// </summary>
        public ThreeDManipulator(DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, List<DVector3d> vector) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = false;
                this.m_colorIndex = 3;
                this.UserDescription = "";
                if (null != vector)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vector.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var each = e.Current;
                        this.m_lockVectorList.Add(each);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Keeps the caller's colour index and user-defined colour, with no drag type.
        /// </summary>
        public ThreeDManipulator(DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex, List<DVector3d> vector) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                this.m_lockVectorIndex = -1; // set to impossible value to force accudraw to match the current lock vector
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.UserDescription = "";
                if ( null != vector)
                {
                    this.m_hasDirectionLockVectors = true;
                    this.m_lockVectorList = new List<DVector3d>();
                    var e = vector.GetEnumerator();
                    while (e.MoveNext())
                    {
                        var each = e.Current;
                        this.m_lockVectorList.Add(each);
                    }
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, int colorIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = true;
                this.m_colorIndex = colorIndex;
                this.UserDescription = "";

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public ThreeDManipulator(DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex, string userDescription) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                // This is the no lock state so none just the manipulator origin
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                this.m_colorIndex = 3;
                this.UserDescription = "";
                if(null != userDescription)
                {
                    this.UserDescription = userDescription;
                }

                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Minimal overload: no drag type, no lock vectors, colour index 3.
        /// </summary>
        public ThreeDManipulator(DPoint3d accuDrawOrigin, DPoint3d manipulatorOrigin, int dragIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_accudrawOrigin = accuDrawOrigin;
                this.m_dragIndex = dragIndex;

                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                this.m_colorIndex = 3;
                this.UserDescription = "";
                
                this.m_accudrawContext = null;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        /// <summary>
        /// This is used when the developer wants to define their own shape for the manipulator.
        /// </summary>
        /// <param name="shapePoints">The outline of the manipulator.</param>
        /// <param name="color">the display color</param>
        public ThreeDManipulator(DragEndType dragType, DPoint3d[] shapePoints, DPoint3d manipulatorOrigin, int color, int dragIndex) : base(manipulatorOrigin)
        {
            var passEx = false;
            try
            {
                this.m_dragIndex = dragIndex;
                this.m_accudrawOrigin = manipulatorOrigin;
                // A custom shape manipulator is not selectable.
                this.AllowSelect = false;
                this.SelectState = BaseManipulator.ControlsSelectState.CONTROL_SELECT_Never;
                this.m_hasDirectionLockVectors = false;
                this.m_isUseDefinedColor = false;
                this.m_colorIndex = color;
                this.m_endType = dragType;
                this.UserDescription = "";
                this.m_accudrawContext = null;
                this.m_shapePointArray = shapePoints;
                passEx = true;
            }
            finally
            {
                if (!passEx)
                {
                    this.Dispose(true);
                }
            }
        }

        public DragEndType DragType
        {
            get { return this.m_endType; }
            set { this.m_endType = value; }
        }

        public int DispColorIndex
        {
            get { return this.m_colorIndex; }
            set { this.m_colorIndex = value; }
        }

        public int LockVectorIndex
        {
            get { return this.m_lockVectorIndex; }
            set { this.m_lockVectorIndex = value; }
        }

        /// <summary>
        /// Returns the list entry at m_lockVectorIndex, or (0,0,0) when there is no list or the
        /// index is outside 0..Count-1, so callers must treat a zero vector as no lock.
        /// </summary>
        public DVector3d LockVec
        {
            get
            {
                this.m_vec = new DVector3d(0, 0, 0);

                var vectorList = this.m_lockVectorList;
                if (null != vectorList)
                {
                    var index = this.m_lockVectorIndex;
                    if (index < vectorList.Count && index >= 0)
                    {
                        var vector = this.m_lockVectorList[index];
                        this.m_vec = vector;
                    }
                }
                return this.m_vec;
            }
        }

        public bool HasDirectionLockVectors
        {
            get { return this.m_hasDirectionLockVectors; }
        }

        /// <summary>
        /// DPoint3d is a struct, so the caller gets a copy of the origin.
        /// </summary>
        public DPoint3d ManagedAccudrawOrigin
        {
            get
            {
                DPoint3d origin = new DPoint3d();
                origin = this.m_accudrawOrigin;
                return origin;
            }
        }

        /// <summary>
        /// Every instance reports the THREED_SPRITE kind, whatever shape points it holds.
        /// </summary>
        public override ManipulatorKind ManipulatorType()
        {
            return ManipulatorKind.THREED_SPRITE;
        }
    }
}
