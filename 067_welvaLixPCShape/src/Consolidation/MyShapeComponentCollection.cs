using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Consolidation
{
    /// <summary>
    /// Class:      MyShapeComponentCollection
    /// 
    /// Purpose:    This collection of the shape comps
    ///             that the project uses.  This class
    ///             is a wrapper for the baseline cgf's
    ///             ShapeComponent collection.
    /// 
    /// Prod Ver:   7.20
    /// Work Item:  Fab #28987
    /// Date:       August 20, 2012
    /// </summary>
    [Guid(MyShapeComponentCollection.GuidDef)]
    public class MyShapeComponentCollection : CollectionBase
    {
        #region Declarations

        public const string GuidDef = "1E778F4B-BB01-4207-9BD0-895A8FD4A6A0";

        #endregion

        #region Public Methods

        /// <summary>
        /// The collection holds MyShapeComponent items. The indexer casts every stored item back to
        /// that type.
        /// </summary>
        public void Add(MyShapeComponent value)
        {
            this.List.Add(value);
        }

        public Boolean Contains(MyShapeComponent value)
        {
            return (this.List.Contains(value));
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            this.List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(MyShapeComponent value)
        {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Returns the first component whose LegName matches exactly, comparing case-sensitively,
        /// or -1 when none matches.
        /// </summary>
        public int IndexOf(string LegName)
        {
            for (int i = 0; i <= this.Count - 1; i++)
            {
                if (this[i].LegName == LegName)
                {
                    return i;
                }
            }
            return -1;
        }

        public void Insert(int index, MyShapeComponent value)
        {
            this.List.Insert(index, value);
        }

        public MyShapeComponent this[int index]
        {
            get
            {
                return (MyShapeComponent) this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }
        public void Remove(MyShapeComponent value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Method:     CompsAreSubstituted
        /// 
        /// Purpose:    This function find out if any of
        ///             the components in the collection are
        ///             substituted
        /// 
        /// Returns:    Boolean
        /// 
        /// Prod Ver:   7.20
        /// Work Item:  Fab #28987
        /// Date:       August 21, 2012
        /// </summary>
        public bool CompsAreSubstituted
        {
            get
            {
                // Any non-empty SubstLegName counts, even one equal to the component's own
                // LegName, unlike IsSubstituted. Witness-level substitutes are not checked here.
                foreach (MyShapeComponent comp in this)
                {
                    if (comp.SubstLegName != string.Empty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Method:         ClearSubstLegNames
        /// 
        /// Purpose:        This function clears all substituted leg names
        /// 
        /// Prod Ver:       7.20
        /// Work Item:      Fab #28987
        /// Date:           August 21, 2012
        /// </summary>
        public void ClearSubstLegNames()
        {
            // Clears the substitutes at both levels that CompIsEqual may have set: the component
            // leg name and each witness.
            foreach (MyShapeComponent comp in this)
            {
                comp.SubstLegName = string.Empty;

                foreach (LegWitness witness in comp.Witnesses)
                {
                    witness.SubstLegName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Method:     ClearEquations
        /// 
        /// Purpose:    This function clears all comps' equations
        /// 
        /// Prod Ver:   7.20
        /// Work Item:  Fab #28987
        /// Date:       August 21, 2012
        /// </summary>
        public void ClearEquations()
        {
            // Each component is left with the single empty equation slot, not with an empty array.
            foreach (MyShapeComponent comp in this)
            {
                comp.ClearEquations();
            }
        }

        /// <summary>
        /// Method:         ClearWitnesses
        /// 
        /// Purpose:        This function clears all comps' witnesses
        /// 
        /// Prod Ver:       7.20
        /// Work Item:      Fab #28987
        /// Date:           August 21, 2012
        /// </summary>
        public void ClearWitnesses()
        {
            foreach (MyShapeComponent comp in this)
            {
                comp.Witnesses.Clear();
            }
        }

        #endregion
    }
}
