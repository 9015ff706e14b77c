using System.Collections.Generic;


namespace BREP_Conversion
{
    /// <summary>
    /// The LorviVia_BREP_Face object defines a bounded region of a surface.
    /// </summary>
    public class LorviVia_BREP_Face
    {
        /// <summary>
        /// Loops are kept in insertion order. Loops() returns this list itself, so changes made by
        /// callers alter the face.
        /// </summary>
        private List<LorviVia_BREP_Loop> loops;
        private LorviVia_BREP_Surface surface;

        /// <summary>
        /// LorviVia_BREP_Face constructor.
        /// </summary>
        /// <param name="surface">a Surface object</param>
        /// <param name="loops">a List of Loops.</param>
        public LorviVia_BREP_Face(LorviVia_BREP_Surface surface, List<LorviVia_BREP_Loop> loops)
        {
            this.surface = surface;
            // The caller's list reference is kept, not copied; a null list makes AddLoop throw.
            this.loops = loops;
        }

        /// <summary>
        /// LorviVia_BREP_Face default constructor.
        /// </summary>
        public LorviVia_BREP_Face()
        {
            // A default face has no surface, so GetSurface returns null until SetSurface is
            // called.
            loops = new List<LorviVia_BREP_Loop>();
        }

        /// <summary>
        /// This function Adds a loop to a List of loops.
        /// </summary>
        /// <param name="newloop">The new loop to add to the list of loops</param>
        public void AddLoop(LorviVia_BREP_Loop newloop)
        {
            this.loops.Add(newloop);
         }

        /// <summary>
        ///  This function returns all of the loops associated with a Face.
        /// </summary>
        /// <returns>loops</returns>
        public List<LorviVia_BREP_Loop> Loops()
        {
            return this.loops;
        }


        /// <summary>
        /// Sets the surface on which a Face is defined.
        /// </summary>
        /// <param name="surface">the surface of the face</param>
        public void SetSurface(LorviVia_BREP_Surface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Gets the surface on which a Face is defined.
        /// </summary>
        /// <returns>the surface of the face</returns>
        public LorviVia_BREP_Surface GetSurface()
        {
            return this.surface;
        }
    }

}
