namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TALLENEX.StruCam.Utility;

    /// <summary>
    /// The Holes List class contains a list Hole objects that are associated with
    /// a piece.
    /// </summary>
    [Serializable]
    public class HolesList : List<Hole>
    {
        /// <summary>
        /// The Max tolerance for sorting hole features in DSTV files
        /// </summary>
        private const double TOLD2 = 0.01;

        /// <summary>
        /// The parent piece this holes list belongs to
        /// </summary>
        private readonly Piece mPiece;

        /// <summary>
        /// Initializes a new instance of the <see cref="HolesList" /> class.
        /// </summary>
        /// <param name="currentPiece">The current piece.</param>
        public HolesList(Piece currentPiece)
        {
            // This piece is given to every hole that ConvertSlotsToSingleHole creates.
            mPiece = currentPiece;
        }

        /// <summary>
        /// Gets the number of slots in this holes list
        /// </summary>
        /// <value>The get number of slots.</value>
        public int GetNumberOfSlots
        {
            get
            {
                int count = 0;

                foreach (Hole hole in this)
                {
                    if (hole.IsSlot)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the get number of pop marks.
        /// </summary>
        /// <value>The get number of pop marks.</value>
        public int GetNumberOfPopMarks
        {
            get
            {
                var count = 0;

                foreach (var hole in this)
                {
                    if (hole.IsPopMark)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Determines whether [has pop marks].
        /// </summary>
        /// <returns><c>true</c> if [has pop marks]; otherwise, <c>false</c>.</returns>
        public bool HasPopMarks()
        {
            foreach (Hole hole in this)
            {
                if (hole.IsPopMark)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the face and hole defaults.
        /// </summary>
        /// <param name="strHoleTypes">The string hole types.</param>
        /// <param name="strFaceTypes">The string face types.</param>
        private static void SetFaceAndHoleDefaults(ref string strHoleTypes, ref string strFaceTypes)
        {
            // Null or empty lists fall back to every hole code and every face. Only membership is
            // tested by IndexOf, so the letter order does not matter.
            if (string.IsNullOrEmpty(strHoleTypes))
            {
                strHoleTypes = "RCS";
            }

            if (string.IsNullOrEmpty(strFaceTypes))
            {
                strFaceTypes = "TBFR";
            }
        }

        /// <summary>
        /// Converts the slots to single holes.
        /// </summary>
        public void ConvertSlotsToSingleHole()
        {
            // New holes are gathered first and added after the loop, because adding to a List
            // inside its own foreach throws InvalidOperationException.
            var newHoles = new List<Hole>();

            foreach (var hole in this)
            {
                if (hole.IsSlot)
                {
                    var newHole = new Hole(mPiece);

                    // This is the midpoint between the slot start and its far end. With X = 100
                    // and SlotX = 140, the new hole sits at 120.
                    var x = (0.5 * hole.X) + (0.5 * hole.SlotX);
                    var y = (0.5 * hole.Y) + (0.5 * hole.SlotY);

                    newHole.X = x;
                    newHole.Y = y;
                    newHole.Diameter = hole.Diameter;
                    newHole.HoleCode = hole.HoleCode;
                    newHole.Face = hole.Face;
                    newHole.ToolType = hole.ToolType;

                    // The slot stays in the list, still flagged as a slot, and is marked virtual.
                    // RemoveVirtualHoles can then drop it and leave only the centre hole.
                    hole.IsVirtual = true;

                    newHoles.Add(newHole);
                }
            }

            foreach (var newHole in newHoles)
            {
                Add(newHole);
            }
        }

        /// <summary>
        /// Converts the slots to two holes.
        /// </summary>
        public void ConvertSlotsToTwoHoles()
        {
            var newHoles = new List<Hole>();

            // Set the virtual flags
            foreach (var hole in this)
            {
                // Only slots are marked virtual, and each gets a real hole at either end.
                if (hole.IsSlot && !hole.IsVirtual)
                {
                    hole.IsVirtual = true;
                    newHoles.Add(new Hole(mPiece) { X = hole.X, Y = hole.Y, Diameter = hole.Diameter, HoleCode = hole.HoleCode, Face = hole.Face, ToolType = hole.ToolType });
                    newHoles.Add(new Hole(mPiece) { X = hole.SlotX, Y = hole.SlotY, Diameter = hole.Diameter, HoleCode = hole.HoleCode, Face = hole.Face, ToolType = hole.ToolType });
                }
            }

            AddRange(newHoles);
        }

        /// <summary>
        /// Removes the slots.
        /// </summary>
        public void RemoveSlots()
        {
            // The loop runs backwards so that RemoveAt does not shift holes that have not been
            // checked yet.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].IsSlot)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes the pop marks.
        /// </summary>
        public void RemovePopMarks()
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].ToolType == ToolType.PopMark)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes any holes that are identified as virtual
        /// </summary>
        public void RemoveVirtualHoles()
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].IsVirtual)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes the mark.
        /// </summary>
        public void RemoveMark()
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].ToolType == ToolType.Stamp)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Gets the position of the mark from the mid point of the profile
        /// </summary>
        /// <param name="markPosition">Position of the mark.</param>
        /// <returns><c>true</c> if the mark is found;<c>otherwise</c> <c>false</c>.</returns>
        public bool GetMarkPosition(out double markPosition)
        {
            // Only the first stamp found is used, and its local X is returned rather than WorldX.
            bool retVal = false;
            markPosition = 0.0d;

            foreach (var hole in this)
            {
                if (hole.ToolType == ToolType.Stamp)
                {
                    markPosition = hole.X;
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Adds the virtual holes
        /// </summary>
        public void AddVirtualHoles()
        {
            // These queries are evaluated each time they are enumerated. Holes are added only
            // after all loops finish, so each pass sees the same set.
            var virtualHoles = from holes in this
                               where holes.IsVirtual == true
                               select holes;

            var slotHoles = from holes in this
                            where holes.IsSlot == true
                            select holes;

            var holesToAdd = new List<Hole>();

            var numSlot = slotHoles.Count();

            if (numSlot > 0)
            {
                foreach (var slotHole in slotHoles)
                {
                    var slotAngleInRads = (Math.PI / 180) * slotHole.SlotAngle;

                    // The far end uses only SlotLength, unlike SlotX, which falls back to
                    // SlotHeight. With a length of 0, the virtual hole lands on the slot start.
                    var virtualX = slotHole.X + (slotHole.SlotLength * Math.Cos(slotAngleInRads));
                    var virtualY = slotHole.Y + (slotHole.SlotLength * Math.Sin(slotAngleInRads));

                    var virtualFace = slotHole.Face;

                    var virtualExists = false;

                    // Holes created earlier in this call are not yet in the list, so two slots
                    // ending at the same point each add a virtual hole.
                    foreach (var virtHole in virtualHoles)
                    {
                        if (virtHole.Face == virtualFace)
                        {
                            // A virtual hole on the same face within 0.01 in both X and Y counts
                            // as existing, so a repeated call adds no duplicates.
                            if (Checks.TolEQ(virtualX, virtHole.X, TOLD2) && Checks.TolEQ(virtualY, virtHole.Y, TOLD2))
                            {
                                virtualExists = true;
                            }
                        }
                    }

                    if (!virtualExists)
                    {
                        var h = new Hole(slotHole.ParentPiece)
                        {
                            X = virtualX,
                            Y = virtualY,
                            Face = virtualFace,
                            IsVirtual = true,
                            SlotId = slotHole.SlotId,
                            ToolType = slotHole.ToolType,
                            Diameter = slotHole.Diameter
                        };

                        holesToAdd.Add(h);
                    }
                }
            }

            if (holesToAdd.Count > 0)
            {
                AddRange(holesToAdd);
            }
        }

        /// <summary>
        /// Gets the number of holes, without stamps
        /// </summary>
        /// <returns>The number of holes.</returns>
        public int GetNumberOfHoles()
        {
            // Stamps are excluded, while pop marks, slots and virtual holes are all counted.
            var val = from holes in this
                      where holes.IsStamp == false
                      select holes;

            return val.Count();
        }
    }
}
