namespace TALLENEX.StruCam
{
    using System;
    using TALLENEX.StruCam.Utility;

    /// <summary>
    /// The class holds data on the holes that are processed on a part
    /// </summary>
    [Serializable]
    public class Hole : IComparable<Hole>
    {
        /// <summary>
        /// The same diameter tolerance
        /// </summary>
        public const double SAMEDIAMETERTOLERANCE = 0.0001;

        /// <summary>
        /// The hole diameter
        /// </summary>
        private double mDiameter;

        /// <summary>
        /// The hole direction of the web
        /// </summary>
        private ProfileDirection mHoleDirection;

        /// <summary>
        /// The x coordinate of the hole
        /// </summary>
        private double mX;

        /// <summary>
        /// The y coordinate of the hole
        /// </summary>
        private double mY;

        /// <summary>
        /// The type of tool used to process the hole
        /// </summary>
        private ToolType mToolType;

        /// <summary>
        /// The hole reference from the DSTV file
        /// </summary>
        private HoleReference mHoleReference;

        /// <summary>
        /// The slot id that the hole belongs to (for slots that have a long chord distance)
        /// </summary>
        private int mSlotID;

        /// <summary>
        /// True = is a slot
        /// </summary>
        private bool mIsSlot;

        /// <summary>
        /// True = virtual hole
        /// </summary>
        private bool mIsVirtual;

        /// <summary>
        /// The slot angle
        /// </summary>
        private double mSlotAngle;

        /// <summary>
        /// The subchord distance of a slot
        /// </summary>
        private double mSlotHeight;

        /// <summary>
        /// The subchord distance of a slot
        /// </summary>
        private double mSlotLength;

        /// <summary>
        /// The hole code from the DSTV file
        /// </summary>
        private char mHoleCode;

        /// <summary>
        /// True if this is an active hole
        /// </summary>
        private bool mActiveHole;

        /// <summary>
        /// The parent piece of this hole
        /// </summary>
        private readonly Piece mPiece;

        /// <summary>
        /// The dimension reference
        /// </summary>
        private Nullable<DimensionReference> mDimReference;

        /// <summary>
        /// The head diameter of a countersunk
        /// </summary>
        private Nullable<double> mHeadDiameter;

        /// <summary>
        /// The depth of the countersunk hole
        /// </summary>
        private Nullable<double> mDepth;

        /// <summary>
        /// The countersunk angle of the hole diameter
        /// </summary>
        private double mCounterSunkAngle;

        /// <summary>
        /// The original face of the hole
        /// </summary>
        private Face mFace;

        /// <summary>
        /// Initializes a new instance of the <see cref="Hole" /> class.
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>
        public Hole(Piece currentPiece)
        {
            // The parent piece is fixed for the life of the hole. View, WorldFace and
            // WorldHoleFaceCode read its current top and front view faces directly, so a hole
            // built with a null piece throws when those are read.
            mPiece = currentPiece;

            // A new hole starts as a plain, real hole. The slot conversions in HolesList set these
            // flags later.
            IsVirtual = false;
            IsSlot = false;
        }

        /// <summary>
        /// Gets or sets the diameter of the hole
        /// </summary>
        /// <value>The diameter.</value>
        public double Diameter
        {
            get
            {
                return mDiameter;
            }

            set
            {
                mDiameter = value;
            }
        }

        /// <summary>
        /// Gets the parent piece that is assigned to this hole
        /// </summary>
        /// <value>The parent piece.</value>
        public Piece ParentPiece
        {
            get
            {
                return mPiece;
            }
        }

        /// <summary>
        /// Gets or sets the hole direction
        /// </summary>
        /// <value>The hole direction.</value>
        public ProfileDirection HoleDirection
        {
            get
            {
                return mHoleDirection;
            }

            set
            {
                mHoleDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        /// <value>The x.</value>
        public double X
        {
            get
            {
                return mX;
            }

            set
            {
                mX = value;
            }
        }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>The y.</value>
        public double Y
        {
            get
            {
                return mY;
            }

            set
            {
                mY = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the tool.
        /// </summary>
        /// <value>The type of the tool.</value>
        public ToolType ToolType
        {
            get
            {
                return mToolType;
            }

            set
            {
                mToolType = value;
            }
        }

        /// <summary>
        /// Gets or sets the hole ref.
        /// </summary>
        /// <value>The hole ref.</value>
        public HoleReference HoleRef
        {
            get
            {
                return mHoleReference;
            }

            set
            {
                mHoleReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the hole code.
        /// </summary>
        /// <value>The hole code.</value>
        public char HoleCode
        {
            get
            {
                return mHoleCode;
            }

            set
            {
                mHoleCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the web face that the hole is on
        /// </summary>
        /// <value>The face.</value>
        public Face Face
        {
            get
            {
                return mFace;
            }

            set
            {
                mFace = value;
            }
        }

        /// <summary>
        /// Gets or sets the slot id.
        /// </summary>
        /// <value>The slot id.</value>
        public int SlotId
        {
            get
            {
                return mSlotID;
            }

            set
            {
                mSlotID = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the slot
        /// </summary>
        /// <value>The length of the slot.</value>
        public double SlotLength
        {
            get
            {
                return mSlotLength;
            }

            set
            {
                mSlotLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the slot
        /// </summary>
        /// <value>The height of the slot.</value>
        public double SlotHeight
        {
            get
            {
                return mSlotHeight;
            }

            set
            {
                mSlotHeight = value;
            }
        }

        /// <summary>
        /// Gets the total length of the slot, taking into account the diameter of the drill
        /// </summary>
        /// <value>The length of the total slot.</value>
        public double TotalSlotLength
        {
            get
            {
                var totalSlotLength = SlotLength;

                // Only a slot cut with the line tool gets the diameter added. SlotX/SlotY place
                // the far end at SlotLength from the start point, so the cut reaches one radius
                // past each end. For example, a length of 40 with a diameter of 20 gives 60.
                if (IsSlot && ToolType == ToolType.Line)
                {
                    totalSlotLength = SlotLength + Diameter;
                }

                return totalSlotLength;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this hole is a slot.
        /// </summary>
        /// <value><c>true</c> if this instance is a slot; otherwise, <c>false</c>.</value>
        public bool IsSlot
        {
            get
            {
                return mIsSlot;
            }

            set
            {
                mIsSlot = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a virtual hole
        /// </summary>
        /// <value><c>true</c> if this instance is a virtual hole; otherwise, <c>false</c>.</value>
        public bool IsVirtual
        {
            get
            {
                return mIsVirtual;
            }

            set
            {
                mIsVirtual = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle from vertical
        /// </summary>
        /// <value>The slot angle.</value>
        public double SlotAngle
        {
            get
            {
                return mSlotAngle;
            }

            set
            {
                mSlotAngle = value;
            }
        }

        /// <summary>
        /// Gets the slot x.
        /// </summary>
        /// <value>The slot x.</value>
        public double SlotX
        {
            get
            {
                double slotX = 0;

                // if a slot length is specified
                if (SlotLength > 0)
                {
                    // With a length, the angle is in degrees from the X axis. For X = 100, length
                    // 50 and angle 60, SlotX = 100 + 50 * 0.5 = 125.
                    slotX = X + (SlotLength * Math.Cos((SlotAngle * Math.PI) / 180));
                }
                else
                {
                    // Without a length, the height is used and the angle is taken from the Y axis,
                    // hence sine here and cosine in SlotY. A height of 30 at angle 0 leaves SlotX
                    // equal to X.
                    slotX = X + (SlotHeight * Math.Sin((SlotAngle * Math.PI) / 180));
                }

                return slotX;
            }
        }

        /// <summary>
        /// Gets the slot y.
        /// </summary>
        /// <value>The slot y.</value>
        public double SlotY
        {
            get
            {
                double slotY = 0;

                // if a slot length is specified
                if (SlotLength > 0)
                {
                    // Uses the same angle convention as SlotX. For Y = 20, length 50 and angle 60,
                    // SlotY = 20 + 50 * 0.866 ≈ 63.3.
                    slotY = Y + (SlotLength * Math.Sin((SlotAngle * Math.PI) / 180));
                }
                else
                {
                    // A height at angle 90 moves only X, because cos 90 is 0 and SlotY stays at Y.
                    slotY = Y + (SlotHeight * Math.Cos((SlotAngle * Math.PI) / 180));
                }

                return slotY;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this hole is a pop mark.
        /// </summary>
        /// <value><c>true</c> if this instance is pop mark; otherwise, <c>false</c>.</value>
        public bool IsPopMark
        {
            get
            {
                if (ToolType == ToolType.PopMark)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is an active hole.
        /// </summary>
        /// <value><c>true</c> if <see cref="ActivateHole" /> instance is operating hole; otherwise, <c>false</c>.</value>
        public bool ActivateHole
        {
            get
            {
                return mActiveHole;
            }
            
            set
            {
                mActiveHole = value;
            }
        }

        /// <summary>
        /// Gets the face on the profile.
        /// </summary>
        /// <value>The face.</value>
        public string View
        {
            get
            {
                // The view letter is computed on each read from the piece's current view faces, so
                // it changes when those change.
                return Utility.Utility.FaceToView(Utility.Utility.GetViewFace(Face), mPiece.CurrentTopViewFace, mPiece.CurrentFrontViewFace);
            }
        }

        /// <summary>
        /// Gets or sets the counter sunk angle.
        /// </summary>
        /// <value>The counter sunk angle.</value>
        public double CounterSunkAngle
        {
            get
            {
                return mCounterSunkAngle;
            }

            set
            {
                mCounterSunkAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the dimension reference.
        /// </summary>
        /// <value>The dimension reference.</value>
        public Nullable<DimensionReference> DimReference
        {
            get
            {
                return mDimReference;
            }

            set
            {
                mDimReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the head diameter.
        /// </summary>
        /// <value>The head diameter.</value>
        public Nullable<double> HeadDiameter
        {
            get
            {
                return mHeadDiameter;
            }

            set
            {
                mHeadDiameter = value;
            }
        }

        /// <summary>
        /// Gets or sets the depth.
        /// </summary>
        /// <value>The depth.</value>
        public Nullable<double> Depth
        {
            get
            {
                return mDepth;
            }

            set
            {
                mDepth = value;
            }
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: 
        /// Less than zero:<paramref name="other" /> is less than the current hole, greater than zero:
        /// <paramref name="other" /> is the same or greater than the current hole, zero:
        /// This instance is equal to <paramref name="other" />.</returns>
        public int CompareTo(Hole other)
        {
            // A null is rejected with an exception rather than sorted first, so a list that holds
            // a null hole cannot be sorted with this comparison.
            if (other == null)
            {
                throw new ArgumentException("Hole Object Required");
            }

            // Every case not set below stays -1. The result is 0 only when X, face, diameter and Y
            // all match within their tolerances.
            int returnValue = -1;

            // Holes are ordered by world X, then face order, then diameter, then world Y. X values
            // within 1.0 count as the same position, so 100.0 and 100.9 go on to the face test.
            // The tolerance does not chain: 100 matches 100.8 and 100.8 matches 101.6, but 100
            // does not match 101.6.
            if (Math.Abs(WorldX - other.WorldX) < 1.0f)
            {
                if (WorldFace == other.WorldFace)
                {
                    // Diameters within 0.1 count as equal here, which is much looser than
                    // SAMEDIAMETERTOLERANCE.
                    if (Math.Abs(Diameter - other.Diameter) < 0.1)
                    {
                        if (Math.Abs(WorldY - other.WorldY) < 1.0f)
                        {
                            returnValue = 0;
                        }
                        else if (WorldY > other.WorldY)
                        {
                            returnValue = 1;
                        }
                    }
                    else if (Diameter > other.Diameter)
                    {
                        returnValue = 1;
                    }
                }
                else
                {
                    // At the same X, faces sort as web, rear web, top flange, bottom flange, then
                    // any other face, following HoleOrderIndex.
                    if (HoleOrderIndex(WorldFace) > HoleOrderIndex(other.WorldFace))
                    {
                        returnValue = 1;
                    }
                }
            }
            else if (WorldX > other.WorldX)
            {
                returnValue = 1;
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether [is valid] [the specified b included slots].
        /// </summary>
        /// <param name="bIncludedSlots">if set to <c>true</c> [b included slots].</param>
        /// <returns><c>true</c> if the hole is valid; otherwise, <c>false</c>.</returns>
        public bool Valid(bool bIncludedSlots)
        {
            // This overload supplies the hole codes R, S, C and the faces T, B, F, R.
            var strHoles = "RSC";
            var strFaces = "TBFR";

            return Valid(bIncludedSlots, strHoles, strFaces);
        }

        /// <summary>
        /// Determines whether [is valid] [the specified b included slots].
        /// </summary>
        /// <param name="bIncludedSlots">if set to <c>true</c> [b included slots].</param>
        /// <param name="strHoles">The string holes.</param>
        /// <returns><c>true</c> if the hole is valid; otherwise, <c>false</c>.</returns>
        public bool Valid(bool bIncludedSlots, string strHoles)
        {
            var strFaces = "TBFR";

            return Valid(bIncludedSlots, strHoles, strFaces);
        }

        /// <summary>
        /// Determines whether [is valid] [the specified b included slots].
        /// </summary>
        /// <param name="bIncludedSlots">if set to <c>true</c> [b included slots].</param>
        /// <param name="strHoles">The string holes.</param>
        /// <param name="strFaces">The string faces.</param>
        /// <returns><c>true</c> if the hole is valid; otherwise, <c>false</c>.</returns>
        public bool Valid(bool bIncludedSlots, string strHoles, string strFaces)
        {
            var isValid = true;

            // A slot or virtual hole is valid only when slots are included. The hole code and
            // face must also be in the supplied lists.
            if (!bIncludedSlots && (IsSlot || IsVirtual))
            {
                return false;
            }

            isValid = IsToolValid(HoleCode, strHoles) && IsFaceValid(Face, strFaces);

            return isValid;
        }

        /// <summary>
        /// Determines whether [is face valid] [the specified current hole face].
        /// </summary>
        /// <param name="currentHoleFace">The current hole face.</param>
        /// <param name="validFaceCodes">The valid face codes.</param>
        /// <returns><c>true</c> if [is face valid] [the specified current hole face]; otherwise, <c>false</c>.</returns>
        public static bool IsFaceValid(Face currentHoleFace, string validFaceCodes)
        {
            var reply = false;

            // Codes are T = top flange, B = bottom flange, F = web and R = rear web. The match is
            // case-sensitive, and any other face returns false.
            switch (currentHoleFace)
            {
                case Face.TopFlange:
                    if (validFaceCodes.IndexOf('T') >= 0)
                    {
                        reply = true;
                    }

                    break;
                case Face.BottomFlange:
                    if (validFaceCodes.IndexOf('B') >= 0)
                    {
                        reply = true;
                    }

                    break;
                case Face.Web:
                    if (validFaceCodes.IndexOf('F') >= 0)
                    {
                        reply = true;
                    }

                    break;
                case Face.RearWeb:
                    if (validFaceCodes.IndexOf('R') >= 0)
                    {
                        reply = true;
                    }

                    break;
            }

            return reply;
        }

        /// <summary>
        /// Determines whether [is tool valid] [the specified tool code].
        /// </summary>
        /// <param name="toolCode">The tool code.</param>
        /// <param name="strHoles">The string holes.</param>
        /// <returns><c>true</c> if [is tool valid] [the specified tool code]; otherwise, <c>false</c>.</returns>
        public static bool IsToolValid(char toolCode, string strHoles)
        {
            var reply = false;

            // An empty code list accepts no tool, and a null list throws.
            if (strHoles.IndexOf(toolCode) > -1)
            {
                reply = true;
            }

            return reply;
        }

        /// <summary>
        /// Hole Order Index.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <returns>the order index.</returns>
        private static int HoleOrderIndex(Face face)
        {
            int retVal;

            // This is the face order used by CompareTo. A lower index sorts first at the same X.
            if (face == Face.Web)
            {
                retVal = 0;
            }
            else if (face == Face.RearWeb)
            {
                retVal = 1;
            }
            else if (face == Face.TopFlange)
            {
                retVal = 2;
            }
            else if (face == Face.BottomFlange)
            {
                retVal = 3;
            }
            else
            {
                // Undefined and any other face sort after all four named faces.
                retVal = 4;
            }

            return retVal;
        }

        /// <summary>
        /// Gets a value that represents the horizontal coordinate of this instance.
        /// </summary>
        /// <value>The horizontal coordinate of this instance.</value>
        public double WorldX
        {
            get
            {
                // Sorting uses these world values, not the local X, so the same local X can sort
                // differently on pieces with different transforms.
                return Utility.Utility.TransformToWorldX(X, mPiece);
            }
        }

        /// <summary>
        /// Gets the world Y.
        /// </summary>
        /// <value>The world Y.</value>
        public double WorldY
        {
            get
            {
                // The result depends on the face as well as the piece, so changing Face alone can
                // move WorldY.
                return Utility.Utility.TransformToWorldY(Y, mPiece, Face);
            }
        }

        /// <summary>
        /// Gets the world slot angle.
        /// </summary>
        /// <value>The world slot angle.</value>
        public double WorldSlotAngle
        {
            get
            {
                return Utility.Utility.TransToWorldAngle(SlotAngle, Face, mPiece);
            }
        }

        /// <summary>
        /// Gets the world hole face code.
        /// </summary>
        /// <value>The world hole face code.</value>
        public Face WorldHoleFaceCode
        {
            get
            {
                // The face is mapped to a view letter relative to the piece's current top and
                // front view faces.
                var currentWebFace = Utility.Utility.GetViewFace(Face);
                var currentViewFace = Utility.Utility.FaceToView(currentWebFace, mPiece.CurrentTopViewFace, mPiece.CurrentFrontViewFace);
                // Undefined is returned for any view letter other than T, B, F or R.
                var worldFace = Face.Undefined;

                // for web holes
                if (currentViewFace == "T")
                {
                    worldFace = Face.Web;
                }
                else if (currentViewFace == "B")
                {
                    // From view B, only countersunk holes go to the rear web. WorldFace puts every
                    // B hole there.
                    if (ToolType != ToolType.Countersunk)
                    {
                        worldFace = Face.Web;
                    }
                    else
                    {
                        worldFace = Face.RearWeb;
                    }
                }

                // for flange holes
                else if (currentViewFace == "F")
                {
                    worldFace = Face.TopFlange;
                }
                else if (currentViewFace == "R")
                {
                    worldFace = Face.BottomFlange;
                }

                return worldFace;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this hole is a stamp.
        /// </summary>
        /// <value><c>true</c> if this instance is a stamp; otherwise, <c>false</c>.</value>
        public bool IsStamp
        {
            get
            {
                if (ToolType == ToolType.Stamp)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the world face.
        /// </summary>
        /// <value>The world face.</value>
        public Face WorldFace
        {
            get
            {
                var currentWebFace = Utility.Utility.GetViewFace(Face);
                var currentViewFace = Utility.Utility.FaceToView(currentWebFace, mPiece.CurrentTopViewFace, mPiece.CurrentFrontViewFace);
                // Defaults to Web, so an unrecognised view letter sorts as a web hole, whereas
                // WorldHoleFaceCode gives Undefined.
                var worldFace = Face.Web;

                if (currentViewFace == "T")
                {
                    worldFace = Face.Web;
                }
                else if (currentViewFace == "B")
                {
                    // Every hole seen from B is placed on the rear web here, countersunk or not.
                    worldFace = Face.RearWeb;
                }
                else if (currentViewFace == "F")
                {
                    worldFace = Face.TopFlange;
                }
                else if (currentViewFace == "R")
                {
                    worldFace = Face.BottomFlange;
                }

                return worldFace;
            }
        }
    }
}
